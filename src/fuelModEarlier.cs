/*
 * Fuel-and-engine mod for the game's script host. On each one-second tick it tracks the fuel,
 * engine, hazard and headlight state of the vehicle the player sits in, and burns fuel according
 * to speed and engine damage. It also handles refuelling at stations loaded from four
 * semicolon-separated data files. Each vehicle's state lives in a carData record in fSaves,
 * matched by vehicle: the tick copies the matching record into fields such as fuelAmt and
 * toggleEngine, and key handlers and services write their changes back to the record for the next
 * tick to pick up. DrawPerFrame draws the gauges from those fields every frame. Phone numbers
 * summon a tow truck or a mobile tanker that the tick then advances, and console commands add
 * stations at the player's position.
 */
using System;
using GTA;
using GTA.Native;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Font = GTA.Font;
using KeyEventArgs = GTA.KeyEventArgs;

namespace velbeRa
{
    /// <summary>
    /// Three handlers share the fields below: fuelTick on the Interval set in the constructor,
    /// KeyDownHandler on each key press, and DrawPerFrame on each frame.
    /// </summary>
    public class fuelMod : Script
    {
        //variables
        string dataPath = GTA.Game.InstallFolder + "/scripts/fuelModData/";
        private bool displaySpeedo;
        private bool displayFuelGauge;
        private bool displayEngDam;
        private bool toggleMod;
        private bool toggleHazardLights;
        /// <summary>
        /// Both start false and are written onto the current vehicle at the top of every tick, so a
        /// change made only on the vehicle itself is undone within a second.
        /// </summary>
        private bool toggleEngine;
        /// <summary>
        /// Reloaded from the current vehicle's record on every tick; the lights key uses it to
        /// choose which light state to force.
        /// </summary>
        bool lightsToggle = false;
        bool showInfo = false;
        /// <summary>
        /// Game time in milliseconds when a message was posted; DrawPerFrame shows displayTextLine1
        /// and displayTextLine2 until 5000 ms after this.
        /// </summary>
        int drawingTick = 0;
        /// <summary>
        /// Counts car database lines parsed so far; the count is displayed if a line fails to
        /// parse.
        /// </summary>
        int counter;

        //more variables
        IniFile fIni;
        List<fuelStation> fStations;
        /// <summary>
        /// One carData per vehicle the player has driven, holding fuel, engine, hazard, headlight
        /// and engine health values that survive leaving and re-entering.
        /// </summary>
        List<carData> fSaves;
        List<carInfo> carDB;
        /// <summary>
        /// mobileCalled, tankAdded and atMobileStation together step the tanker through cruising,
        /// stopped beside the player, and leaving; emergCalled and nooseAdded do the same for the
        /// tow truck.
        /// </summary>
        bool mobileCalled = false;
        bool atMobileStation = false;
        bool tankAdded = false;
        bool emergCalled = false;
        bool nooseAdded = false;
        /// <summary>
        /// Only the first vehicle that gets a new record receives savedFuel; every later one gets a
        /// random amount.
        /// </summary>
        bool firstRun = false;

        /// <summary>
        /// A copy of the current record's Fuel, refreshed at the start of each tick, so it lags by
        /// one tick after useFuel or a service changes the record.
        /// </summary>
        float fuelAmt;
        float fuelRatio;
        float vehSpeed;
        float engineHealth;
        /// <summary>
        /// Overwritten on every in-vehicle tick, from the car database entry for the vehicle's
        /// model or from the INI when the model is not listed.
        /// </summary>
        float maxTank;

        bool b1 = false;
        bool b2 = false;
        bool arr = false;

        Vehicle playerVeh;
        Vehicle lastVeh;

        //mobile tanker
        Vehicle petTank;
        Ped tankDriver;
        Vector3 randomPos;
        TaskSequence petTasks;

        //emergency service
        Vehicle nooseVeh;
        Ped nooseDriver;
        Vector3 nooseRandom;
        TaskSequence emergTasks;

        //displaystuff
        Font myFont;
        Font displayFont;
        string displayTextLine1;
        string displayTextLine2;
        /// <summary>
        /// Each gauge has a bar origin and bar height plus a label origin and font height, all in
        /// screen fractions read from the INI.
        /// </summary>
        float fgX;
        float fgY;
        float fgH;
        float fFontX;
        float fFontY;
        float fFontH;
        float sgX;
        float sgY;
        float sgH;
        float sFontX;
        float sFontY;
        float sFontH;
        float egX;
        float egY;
        float egH;
        float eFontX;
        float eFontY;
        float eFontH;

        //settings
        int ronPrice;
        int terrPrice;
        int globalPrice;
        int mobilePrice;
        int stealStars;
        float refuelAmt;
        /// <summary>
        /// Fuel given to the first vehicle without a record, and the value the load key restores.
        /// </summary>
        float savedFuel;
        float fuelDrain;
        /// <summary>
        /// Fuel-use multipliers that calcFuelRatio applies for moderate and heavy engine damage.
        /// </summary>
        float engdammult1;
        float engdammult2;

        //controls
        Keys hazardToggle;
        Keys masterToggle;
        Keys dispEngDam;
        Keys dispSpeedo;
        Keys dispFuelGauge;
        Keys refuelKey, engineToggle, lightsToggleKey, kSaveFuel, kLoadFuel;

        carData theFs;
        fuelStation theFStation;
        /// <summary>
        /// Reads all settings, loads the stations and the car database, and binds the phone
        /// numbers, console commands and event handlers before the first tick.
        /// </summary>
        public fuelMod()
        {
            // One tick per second, so each calcFuelRatio result is fuel used per second of
            // driving.
            Interval = 1000;
            Tick += new EventHandler(fuelTick);
            fStations = new List<fuelStation>();
            fSaves = new List<carData>();
            carDB = new List<carInfo>();

            // Each setting is read by key and section, with the last argument used when the entry
            // is absent.
            ronPrice = Settings.GetValueInteger("RONPRICE", "FUELPRICE", 100);//for RON 91 fuel
            terrPrice = Settings.GetValueInteger("TERRPRICE", "FUELPRICE", 150); //for terrain fuel
            globalPrice = Settings.GetValueInteger("GLOBEPRICE", "FUELPRICE", 200);//for global fuel
            mobilePrice = Settings.GetValueInteger("MOBILEPRICE", "FUELPRICE", 500);//mobile price
            stealStars = Settings.GetValueInteger("STEALSTARS", "OTHERSETTINGS", 2);
            savedFuel = Settings.GetValueFloat("FUEL", "SAVEDSTUFF", 150.0f);
            refuelAmt = Settings.GetValueFloat("REFUELAMT", "OTHERSETTINGS", 10.0f);
            fuelDrain = Settings.GetValueFloat("FUELDRAIN", "OTHERSETTINGS", 0.05f);
            engdammult1 = Settings.GetValueFloat("ENGDAMMULT1", "OTHERSETTINGS", 1.5f);
            engdammult2 = Settings.GetValueFloat("ENGDAMMULT2", "OTHERSETTINGS", 3.0f);
            maxTank = Settings.GetValueFloat("MAXTANK", "OTHERSETTINGS", 1000.0f);

            //controls
            hazardToggle = Settings.GetValueKey("HAZARDTOGGLE", "KEYS", Keys.H);
            // KeyDownHandler tests every binding separately, so a key bound to two actions runs
            // both of them on one press.
            masterToggle = Settings.GetValueKey("MASTERTOGGLE", "KEYS", Keys.Q);
            refuelKey = Settings.GetValueKey("REFUELKEY", "KEYS", Keys.R);
            engineToggle = Settings.GetValueKey("ENGINETOGGLE", "KEYS", Keys.J);
            lightsToggleKey = Settings.GetValueKey("TOGGLELIGHTS", "KEYS", Keys.X);
            dispEngDam = Settings.GetValueKey("ENGINEDAMTOGGLE", "KEYS", Keys.E);
            dispFuelGauge = Settings.GetValueKey("FUELGAUGETOGGLE", "KEYS", Keys.J);
            dispSpeedo = Settings.GetValueKey("SPEEDOTOGGLE", "KEYS", Keys.S);
            kSaveFuel = Settings.GetValueKey("SAVEFUEL", "KEYS", Keys.Q);
            kLoadFuel = Settings.GetValueKey("LOADFUEL", "KEYS", Keys.W);

            //display stuffs
            fgX = Settings.GetValueFloat("X", "FUELGAUGE", 0.8f);
            fgY = Settings.GetValueFloat("Y", "FUELGAUGE", 0.74f);
            fgH = Settings.GetValueFloat("HEIGHT", "FUELGAUGE", 0.03f);
            fFontX = Settings.GetValueFloat("FontX", "FUELGAUGE", 0.02f);
            fFontY = Settings.GetValueFloat("FontY", "FUELGAUGE", 0.94f);
            fFontH = Settings.GetValueFloat("FontH", "FUELGAUGE", 0.25f);
            sgX = Settings.GetValueFloat("X", "SPEEDO", 0.05f);
            sgY = Settings.GetValueFloat("Y", "SPEEDO", 0.73f);
            sgH = Settings.GetValueFloat("HEIGHT", "SPEEDO", 0.01f);
            sFontX = Settings.GetValueFloat("FontX", "SPEEDO", 0.03f);
            sFontY = Settings.GetValueFloat("FontY", "SPEEDO", 0.725f);
            sFontH = Settings.GetValueFloat("FontH", "SPEEDO", 0.3f);
            egX = Settings.GetValueFloat("X", "ENGINEGAUGE", 0.8f);
            egY = Settings.GetValueFloat("Y", "ENGINEGAUGE", 0.7f);
            egH = Settings.GetValueFloat("HEIGHT", "ENGINEGAUGE", 0.01f);
            eFontX = Settings.GetValueFloat("FontX", "ENGINEGAUGE", 0.02f);
            eFontY = Settings.GetValueFloat("FontY", "ENGINEGAUGE", 0.94f);
            eFontH = Settings.GetValueFloat("FontH", "ENGINEGAUGE", 0.25f);
            //update the bool stuff
            displaySpeedo = Boolean.Parse(Settings.GetValueString("SHOWSPEEDO", "DEFAULTS", "true"));
            displayFuelGauge = Boolean.Parse(Settings.GetValueString("SHOWFUELGAUGE", "DEFAULTS", "true"));
            displayEngDam = Boolean.Parse(Settings.GetValueString("SHOWENGDAM", "DEFAULTS", "true"));
            toggleMod = Boolean.Parse(Settings.GetValueString("MODSTART", "DEFAULTS", "true"));

            //garage
            loadHeliStations();
            loadBoatStations();
            loadUserStations();
            loadCarStations();
            loadCarDB();

            //nuff said
            BindPhoneNumber("TOW 555 0100", new PhoneDialDelegate(EmergCallHandler));
            BindPhoneNumber("MOB 555 0100", new PhoneDialDelegate(mobileRefuelHandler));

            //these are the commands, if it ain't working, check the console
            BindConsoleCommand("ReloadDisplay", new ConsoleCommandDelegate(ReloadDisplay));
            BindConsoleCommand("addstation", new ConsoleCommandDelegate(addUserStation));
            BindConsoleCommand("addstationBoat", new ConsoleCommandDelegate(addBoatStation));
            BindConsoleCommand("addstationHeli", new ConsoleCommandDelegate(addHeliStation));

            //event handlers
            KeyDown += KeyDownHandler;
            PerFrameDrawing += DrawPerFrame;

            // Only used by the save-fuel key to write the current fuel back under SAVEDSTUFF.
            fIni = new IniFile("scripts/velbeRa.net.ini");
            drawingTick = 0;
            displayTextLine1 = "";
            displayTextLine2 = "";
            myFont = new Font();
            myFont.Color = Color.White;
            myFont.Height = 0.25f;
            displayFont = new Font();
            displayFont.Color = Color.White;
            displayFont.Height = 0.4f;
        }



        /// <summary>
        /// Applies the engine and hazard flags, then, when the mod is on and the player is in a
        /// vehicle, loads the vehicle's limits and record, creates a record if needed, burns fuel
        /// and advances both services. The refuel key is checked on every tick while the mod is on,
        /// in or out of a vehicle.
        /// </summary>
        public void fuelTick(object sender, EventArgs e)
        {
            // This runs before the record is read below, so on the first tick in a newly entered
            // vehicle the previous vehicle's engine and hazard flags are applied; the record's own
            // flags take over on the following tick.
            if (Player.Character.CurrentVehicle != null)
            {
                if (toggleEngine)
                {
                    Player.Character.CurrentVehicle.EngineRunning = true;
                }
                else
                {
                    Player.Character.CurrentVehicle.EngineRunning = false;
                }
                if (toggleHazardLights)
                    Player.Character.CurrentVehicle.HazardLightsOn = true;
                else
                    Player.Character.CurrentVehicle.HazardLightsOn = false;
            }

            // With the mod off, only the engine and hazard enforcement above still runs.
            if (toggleMod)
            {
                if (Player.Character.CurrentVehicle != null)
                {
                    playerVeh = Player.Character.CurrentVehicle;

                    // Matched as text, so the first field of a carDB.pet line must equal
                    // Model.Hash.ToString() exactly; if several lines match, the first one is
                    // used.
                    List<carInfo> vehicleDBInfo = carDB.FindAll(ci => ci.Hash == Player.Character.CurrentVehicle.Model.Hash.ToString());
                    if (vehicleDBInfo.Count != 0)
                    {
                        maxTank = vehicleDBInfo[0].Tank;
                        fuelDrain = vehicleDBInfo[0].Drain;
                    }
                    else
                    {
                        maxTank = Settings.GetValueFloat("MAXTANK", "OTHERSETTINGS", 1000.0f);
                        fuelDrain = Settings.GetValueFloat("FUELDRAIN", "OTHERSETTINGS", 0.05f);
                    }

                    lastVeh = Player.Character.CurrentVehicle;

                    // Copies the matching record into the shared fields; if more than one record
                    // holds this vehicle, the last one wins.
                    foreach (carData fs in fSaves)
                    {
                       
                        if (fs.Car == Player.Character.CurrentVehicle)
                        {
                            fuelAmt = fs.Fuel;
                            toggleHazardLights = fs.hLights;
                            toggleEngine = fs.Engine;
                            engineHealth = fs.EngineHP;
                            lightsToggle = fs.headLights;
                        }
                    }

                    List<carData> vehicleData = fSaves.FindAll(fs => fs.Car == Player.Character.CurrentVehicle);

                    // No record yet: one is created from the current field values. fuelAmt is not
                    // taken from it until the next tick, so this tick burns against the previous
                    // value.
                    if (vehicleData.Count == 0)
                    {
                        Random rnd = new Random(Environment.TickCount);
                        carData fst;
                        if (firstRun == false)
                        {
                            fst = new carData(Player.Character.CurrentVehicle, savedFuel);
                            firstRun = true;
                        }
                        else
                        {
                            // rnd.Next(100, (int)maxTank) yields 100 up to maxTank minus 1, e.g.
                            // 100 to 999 for a tank of 1000; a maxTank of exactly 100 gives 100,
                            // and one below 100 makes Next throw.
                            fst = new carData(Player.Character.CurrentVehicle, rnd.Next(100, (int)maxTank));
                        }
                        fst.Engine = toggleEngine;
                        fst.hLights = toggleHazardLights;
                        fst.EngineHP = engineHealth;
                        fst.headLights = lightsToggle;

                        fSaves.Add(fst);

                    }

                    //sets up the fuel gauge
                    vehSpeed = Player.Character.CurrentVehicle.Speed;
                    engineHealth = Player.Character.CurrentVehicle.EngineHealth;
                    vehSpeed *= 2.23f;
                    Math.Round(vehSpeed, 0);    // i know its doing nothing at the moment
                    // Both services are advanced only here, so a summoned tow truck or tanker
                    // makes no progress while the player is on foot or the mod is off.
                    useFuel();
                    EmergCall();
                    mobileRefuel();

                }
                // isKeyPressed is polled once per tick, so the key must be down when the tick
                // fires, and each tick it stays down adds one more portion of fuel.
                if (isKeyPressed(refuelKey))
                {
                    refuelCar();
                }

            }
        }
        /// <summary>
        /// Draws the timed message and three bar gauges from the fields that the tick last set; the
        /// fuel gauge is drawn even on foot and then shows the last vehicle's fuelAmt.
        /// </summary>
        public void DrawPerFrame(object sender, GraphicsEventArgs e)
        {
            if (showInfo)
            {
                // Example: a message posted at GameTime 20000 is drawn through 25000; the first
                // frame after that clears showInfo.
                if (Game.GameTime <= drawingTick + 5000)
                {
                    e.Graphics.DrawText(0.2f, 0.75f, displayTextLine1, displayFont);
                    displayFont.Color = Color.White;
                    e.Graphics.DrawText(0.2f, 0.8f, displayTextLine2, displayFont);
                }
                else
                {
                    showInfo = false;
                }
            }
            if (displayFuelGauge)
            {
                myFont.Height = fFontH;
                e.Graphics.DrawText(fFontX, fFontY, "F", myFont);
            }
            if (displayFuelGauge)
            {
                // The black frame is maxTank / 4900 wide and the fill is fuelAmt / 5300 wide; with
                // maxTank 1000 that is 0.204 against a full fill of about 0.189.
                e.Graphics.DrawRectangle(new RectangleF(fgX - 0.005f, fgY - 0.005f, (maxTank / 4900.0f), (fgH + 0.01f)), GTA.Color.Black);
                if (fuelAmt <= 0f)
                {
                    myFont.Height = fFontH;
                    e.Graphics.DrawText(fFontX, fFontY, "F  Out of fuel", myFont);
                    e.Graphics.DrawRectangle(new RectangleF(fgX, fgY, (fuelAmt / 5300f), fgH), GTA.Color.CherryRed);
                }
                else
                {
                    // Fill colour bands: above 100 and below 300 is yellow, below 100 is red, and
                    // anything else is green, including exactly 100 and any value of 300 or more.
                    if (fuelAmt < 300 && fuelAmt > 100)
                    {
                        e.Graphics.DrawRectangle(new RectangleF(fgX, fgY, (fuelAmt / 5300f), fgH), GTA.Color.LammyYellow);
                    }
                    else
                    {
                        if (fuelAmt < 100)
                        {
                            e.Graphics.DrawRectangle(new RectangleF(fgX, fgY, (fuelAmt / 5300f), fgH), GTA.Color.CherryRed);
                        }
                        else
                        {
                            e.Graphics.DrawRectangle(new RectangleF(fgX, fgY, (fuelAmt / 5300f), fgH), GTA.Color.AgateGreen);
                        }
                    }
                }

            }

            if (Player.Character.CurrentVehicle != null)
            {
                if (displaySpeedo)
                {
                    myFont.Height = sFontH;
                    e.Graphics.DrawText(sFontX, sFontY, "S", myFont);
                }
                if (displayEngDam)
                {
                    if (!toggleEngine)
                    {
                        //turn off the text
                        myFont.Height = eFontH;
                        e.Graphics.DrawText(eFontX, eFontY, "E Engine Off", myFont);
                    }
                    else
                    {
                        if (engineHealth <= 0)
                        {
                            myFont.Height = eFontH;
                            e.Graphics.DrawText(eFontX, eFontY, "E FIRE RISK", myFont);
                        }
                        else
                        {
                            myFont.Height = eFontH;
                            e.Graphics.DrawText(eFontX, eFontY, "E", myFont);
                        }
                    }

                }
                //speedo display
                if (displaySpeedo)
                {
                    // The frame width here also comes from maxTank, while the fill is the raw
                    // Speed / 600, e.g. speed 30 draws 0.05 wide in green.
                    e.Graphics.DrawRectangle(new RectangleF(sgX - 0.005f, sgY - 0.005f, (maxTank / 4900.0f), (sgH + 0.01f)), GTA.Color.Black);
                    // Fills only for speed strictly between 0 and 40 (green), strictly between 40
                    // and 70 (yellow), or above 70 (red); speeds of exactly 0, 40 or 70 draw just
                    // the frame.
                    if ((Player.Character.CurrentVehicle.Speed > 0) && (Player.Character.CurrentVehicle.Speed < 40))
                        e.Graphics.DrawRectangle(new RectangleF(sgX, sgY, Player.Character.CurrentVehicle.Speed / 600f, sgH), GTA.Color.AgateGreen);
                    if ((Player.Character.CurrentVehicle.Speed > 40) && (Player.Character.CurrentVehicle.Speed < 70))
                        e.Graphics.DrawRectangle(new RectangleF(sgX, sgY, Player.Character.CurrentVehicle.Speed / 600f, sgH), GTA.Color.LammyYellow);
                    if (Player.Character.CurrentVehicle.Speed > 70)
                        e.Graphics.DrawRectangle(new RectangleF(sgX, sgY, Player.Character.CurrentVehicle.Speed / 600f, sgH), GTA.Color.ClassicRed);
                }

                // Engine damage display
                if (displayEngDam)
                {
                    e.Graphics.DrawRectangle(new RectangleF(egX - 0.005f, egY - 0.005f, (maxTank / 4900f), (egH + 0.01f)), GTA.Color.Black);
                    // Health above 800 is green, strictly between 400 and 800 yellow, below 400
                    // red; exactly 800 or 400 draws no fill. For example, health 1000 fills 1000 /
                    // 5300, about 0.189.
                    if (engineHealth > 800)
                        e.Graphics.DrawRectangle(new RectangleF(egX, egY, (engineHealth / 5300f), egH), GTA.Color.AgateGreen);
                    if ((engineHealth < 800) && (engineHealth > 400))
                        e.Graphics.DrawRectangle(new RectangleF(egX, egY, (engineHealth / 5300f), egH), GTA.Color.LammyYellow);
                    if (engineHealth < 400)
                        e.Graphics.DrawRectangle(new RectangleF(egX, egY, (engineHealth / 5300f), egH), GTA.Color.CherryRed);

                }
            }
        }
        //event handler that handles keyboard commands
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            if (masterToggle == e.KeyWithModifiers)
            {
                toggleMod = !toggleMod;
                Game.DisplayText("Mod is set to: " + toggleMod.ToString());
            }
            if (dispSpeedo == e.KeyWithModifiers)
            {
                displaySpeedo = !displaySpeedo;
                Game.DisplayText("Speedo display is: " + displaySpeedo.ToString());
            }
            if (dispEngDam == e.KeyWithModifiers)
            {
                displayEngDam = !displayEngDam;
                Game.DisplayText("Engine damage display is: " + displayEngDam.ToString());
            }
            if (dispFuelGauge == e.KeyWithModifiers)
            {
                displayFuelGauge = !displayFuelGauge;
                Game.DisplayText("Fuel gauge display is: " + displayFuelGauge.ToString());
            }

            if (Player.Character.CurrentVehicle != null)
            {
                if (lightsToggleKey == e.KeyWithModifiers)
                {
                    // Sends light state 1 when the record says the lights are on and 4 otherwise,
                    // then flips the record. The field itself is only refreshed on the next tick,
                    // so two presses within one tick send the same state twice.
                    if (lightsToggle)
                    {
                        ToggleLights(Player.Character.CurrentVehicle, 1);
                        foreach (carData fs in fSaves)
                        {
                            if (Player.Character.CurrentVehicle == fs.Car)
                            {
                                fs.headLights = false;
                            }
                        }
                    }
                    else
                    {
                        ToggleLights(Player.Character.CurrentVehicle, 4);
                        foreach (carData fs in fSaves)
                        {
                            if (Player.Character.CurrentVehicle == fs.Car)
                            {
                                fs.headLights = true;
                            }
                        }
                    }
                }
                if (hazardToggle == e.KeyWithModifiers)
                {
                    // The field, the vehicle and the record all change here, so the next tick's
                    // enforcement keeps the new hazard state.
                    toggleHazardLights = !toggleHazardLights;
                    Player.Character.CurrentVehicle.HazardLightsOn = toggleHazardLights;
                    foreach (carData fs in fSaves)
                    {
                        if (Player.Character.CurrentVehicle == fs.Car)
                        {
                            fs.hLights = toggleHazardLights;
                        }
                    }
                }
                if (Keys.T == e.Key)
                {
                    Player.Character.CurrentVehicle.Repair();
                }
                if (kSaveFuel == e.KeyWithModifiers)
                {
                    // Writes fuelAmt under SAVEDSTUFF/FUEL, the same key and section that the load
                    // key and the constructor read.
                    fIni.IniWriteValue("SAVEDSTUFF", "FUEL", fuelAmt.ToString());
                }
                if (kLoadFuel == e.KeyWithModifiers)
                {
                    // Sets both the field and the current record, so the loaded amount holds on
                    // the next tick instead of being overwritten from the record.
                    float loadedFuel = Settings.GetValueFloat("FUEL", "SAVEDSTUFF", 150.0f);
                    fuelAmt = loadedFuel;
                    foreach (carData fs in fSaves)
                    {
                        if (Player.Character.CurrentVehicle == fs.Car)
                        {
                            fs.Fuel = loadedFuel;
                        }
                    }
                }
                if (engineToggle == e.KeyWithModifiers)
                {
                    // The vehicle changes at once, and the record keeps the new state for when the
                    // player gets back in.
                    toggleEngine = !toggleEngine;
                    Player.Character.CurrentVehicle.EngineRunning = toggleEngine;
                    foreach (carData fs in fSaves)
                    {
                        if (Player.Character.CurrentVehicle == fs.Car)
                        {
                            fs.Engine = toggleEngine;
                        }
                    }
                }
            }
        }
        //this methods adds a new fuel station.
        public void addFuelStation(Vector3 vAPos, int iAPrice, float fARadius, string sAName, int iABtype)
        {
            Blip fuelblip = Blip.AddBlip(vAPos);
            switch (iABtype)
            {
                case 0:
                    fuelblip.Icon = BlipIcon.Building_Repair; //This is for the gas station icon, I think it's awesome
                    break;
                case 1:
                    fuelblip.Icon = BlipIcon.Misc_Garage;//this is so i can do the user defined carport stuffs later
                    break;
                case 2:
                    fuelblip.Icon = BlipIcon.Building_Gun_Shop;//this is for the stealing gas & fuel stations    
                    break;
            }
            fuelblip.Name = sAName;
            fuelblip.ShowOnlyWhenNear = true;
            // The constructor takes radius before price, the reverse of this method's parameters.
            fuelStation fs = new fuelStation(vAPos, fARadius, iAPrice, sAName);
            fStations.Add(fs);
        }
        //list management removal
        public void removeFuelStation(string name)
        {
            foreach (fuelStation fs in fStations)
            {
                if (fs.mName == name)
                {
                    theFStation = fs;
                }
            }
            fStations.Remove(theFStation);
        }
        //reloads the display so i don't need to restart the fucking game to check everything out
        void ReloadDisplay(ParameterCollection Parameter)
        {
            fgX = Settings.GetValueFloat("X", "FUELGAUGE", 0.8f);
            fgY = Settings.GetValueFloat("Y", "FUELGAUGE", 0.74f);
            fgH = Settings.GetValueFloat("HEIGHT", "FUELGAUGE", 0.03f);
            fFontX = Settings.GetValueFloat("FontX", "FUELGAUGE", 0.02f);
            fFontY = Settings.GetValueFloat("FontY", "FUELGAUGE", 0.94f);
            fFontH = Settings.GetValueFloat("FontH", "FUELGAUGE", 0.25f);
            sgX = Settings.GetValueFloat("X", "SPEEDO", 0.05f);
            sgY = Settings.GetValueFloat("Y", "SPEEDO", 0.73f);
            sgH = Settings.GetValueFloat("HEIGHT", "SPEEDO", 0.01f);
            sFontX = Settings.GetValueFloat("FontX", "SPEEDO", 0.03f);
            sFontY = Settings.GetValueFloat("FontY", "SPEEDO", 0.725f);
            sFontH = Settings.GetValueFloat("FontH", "SPEEDO", 0.3f);
            egX = Settings.GetValueFloat("X", "ENGINEGAUGE", 0.8f);
            egY = Settings.GetValueFloat("Y", "ENGINEGAUGE", 0.7f);
            egH = Settings.GetValueFloat("HEIGHT", "ENGINEGAUGE", 0.01f);
            eFontX = Settings.GetValueFloat("FontX", "ENGINEGAUGE", 0.02f);
            eFontY = Settings.GetValueFloat("FontY", "ENGINEGAUGE", 0.94f);
            eFontH = Settings.GetValueFloat("FontH", "ENGINEGAUGE", 0.25f);
            Game.DisplayText("Reloaded display");
        }

        //service truck section
        #region 
        public void EmergCallHandler()
        {
            nooseRandom = Player.Character.Position.Around(20f);
            nooseVeh = World.CreateVehicle(new Model("NOOSE"), World.GetNextPositionOnStreet(nooseRandom));
            nooseVeh.AttachBlip();
            nooseVeh.CanBeDamaged = false;
            nooseDriver = World.CreatePed(nooseRandom.Around(2f), Gender.Female);
            emergTasks = new TaskSequence();
            emergTasks.AddTask.WarpIntoVehicle(nooseVeh, VehicleSeat.Driver);
            emergTasks.AddTask.DriveTo(nooseVeh, Player.Character.Position.Around(5f), 30f, true, true);
            nooseDriver.Task.PerformSequence(emergTasks);
            emergCalled = true;
            drawingTick = Game.GameTime;
            displayTextLine1 = "Emergency assistant dispatched";
            showInfo = true;
        }
        /// <summary>
        /// Called from the tick only while the player is in a vehicle. Within 10 units the van
        /// stops once; nooseAdded then blocks any repeat, whether or not the player paid.
        /// </summary>
        public void EmergCall()
        {
            if (emergCalled)
            {
                if (Player.Character.Position.DistanceTo(nooseVeh.Position) < 10)
                {
                    if (nooseAdded == false)
                    {
                        nooseDriver.Task.ClearAllImmediately();
                        nooseVeh.HazardLightsOn = true;
                        ToggleLights(nooseVeh, 4);
                        // Needs strictly more than 1000, so exactly 1000 money fails. On payment
                        // the record gets fuel 100 and Engine true; the field toggleEngine only
                        // takes that up on the next tick.
                        if (Player.Money > 1000)
                        {
                            foreach (carData fs in fSaves)
                            {
                                if (Player.Character.CurrentVehicle == fs.Car)
                                {
                                    fs.Fuel = 100;
                                }
                            }
                            Player.Money -= 1000;
                            Player.Character.CurrentVehicle.EngineRunning = true;
                            foreach (carData fs in fSaves)
                            {
                                if (Player.Character.CurrentVehicle == fs.Car)
                                {
                                    fs.Engine = true;
                                }
                            }
                        }
                        else
                        {
                            Game.DisplayText("no money");
                        }
                        nooseAdded = true;
                    }
                }
                if (nooseAdded == true)
                {
                    // Once served, moving more than 20 units away releases both van and driver and
                    // clears the flags, so the number can be dialled again. Between 10 and 20
                    // units nothing happens.
                    if (Player.Character.Position.DistanceTo(nooseVeh.Position) > 20)
                    {
                        nooseVeh.NoLongerNeeded();
                        nooseDriver.NoLongerNeeded();
                        nooseAdded = false;
                        emergCalled = false;
                    }
                }
            }
        }
        #endregion

        //mobile refuelling section
        #region 
        public void mobileRefuelHandler()
        {
            randomPos = Player.Character.Position.Around(70f);
            petTank = World.CreateVehicle(new Model("PACKER"), World.GetNextPositionOnStreet(randomPos));
            ToggleExtra(petTank, 1, true);
            ToggleExtra(petTank, 3, false);
            ToggleExtra(petTank, 5, false);
            petTank.AttachBlip();
            petTank.CanBeDamaged = false;
            tankDriver = World.CreatePed(randomPos.Around(1), Gender.Male);
            petTasks = new TaskSequence();
            petTasks.AddTask.WarpIntoVehicle(petTank, VehicleSeat.Driver);
            petTasks.AddTask.CruiseWithVehicle(petTank, 20f, true);
            tankDriver.Task.PerformSequence(petTasks);
            mobileCalled = true;
            drawingTick = Game.GameTime;
            displayTextLine1 = "Mobile refueling service is now cruising around the city, pull along side to stop the tanker";
            showInfo = true;
        }
        public void mobileRefuel()
        {
            if (mobileCalled)
            {
                // Within 10 units the tanker becomes a station named Mobile at the driver's
                // position, with price mobilePrice and radius 10, and the driver stops; tankAdded
                // keeps this from repeating.
                if (Player.Character.Position.DistanceTo(petTank.Position) < 10)
                {
                    if (tankAdded == false)
                    {
                        addFuelStation(tankDriver.Position, mobilePrice, 10f, "Mobile", 0);
                        petTank.HazardLightsOn = true;
                        atMobileStation = true;
                        tankDriver.Task.ClearAllImmediately();
                        tankAdded = true;
                    }
                }
                if (atMobileStation == true)
                {
                    // Beyond 20 units, each tick removes the Mobile station, sounds the horn and
                    // restarts the cruise sequence. Beyond 40 units the tanker and driver are also
                    // released and every flag is reset, allowing another call.
                    if (Player.Character.Position.DistanceTo(petTank.Position) > 20)
                    {
                        removeFuelStation("Mobile");
                        petTank.SoundHorn(50);
                        tankDriver.Task.PerformSequence(petTasks);
                        if (Player.Character.Position.DistanceTo(petTank.Position) > 40)
                        { 
                            petTank.NoLongerNeeded();
                            tankDriver.NoLongerNeeded();
                            atMobileStation = false;
                            mobileCalled = false;
                            tankAdded = false;
                        }
                    }
                }
            }
        }
        #endregion
        //fuel stuff
        #region 
        public void cleanFuelArray()
        {
            foreach (carData fs in fSaves)
            {
                if (!fs.Car.Exists())
                {
                    theFs = fs;
                }
            }
            fSaves.Remove(theFs);
        }
        public float calcFuelRatio()
        {
            // Also overwrites vehSpeed with the product. Example: Speed 20 gives vehSpeed 44.6,
            // times drain 0.05 gives 2.23, and health 500 multiplies that by 1.5 to 3.345 per
            // tick.
            fuelRatio = vehSpeed = vehSpeed * fuelDrain;
            // Health strictly between 300 and 700 uses engdammult1 and below 300 uses engdammult2;
            // exactly 300 and anything from 700 up burn at the base rate.
            if ((engineHealth > 300) && (engineHealth < 700))
                fuelRatio = fuelRatio * engdammult1;
            if (engineHealth < 300)
                fuelRatio = fuelRatio * engdammult2;
            return fuelRatio;
        }
        /// <summary>
        /// Tests the tick-start copy fuelAmt but subtracts from the record, so the record can go
        /// below zero by one tick's burn, e.g. 1 minus 2.23 gives -1.23.
        /// </summary>
        public void useFuel()
        {
            if (fuelAmt > 0)
            {
                // this method uses fuel
                float fr = calcFuelRatio();
                foreach (carData fs in fSaves)
                {
                    if (Player.Character.CurrentVehicle == fs.Car)
                    {
                        fs.Fuel = fs.Fuel - fr;
                    }
                }
            }
            else
            {
                // Out of fuel: the engine is forced off and the hazards on, in the fields, on the
                // vehicle and in the record, so the tick's enforcement keeps them that way.
                toggleEngine = false;
                toggleHazardLights = true;
                Player.Character.CurrentVehicle.EngineRunning = false;
                Player.Character.CurrentVehicle.HazardLightsOn = true;
                foreach (carData fs in fSaves)
                {
                    if (Player.Character.CurrentVehicle == fs.Car)
                    {
                        fs.Engine = false;
                        fs.hLights = true;
                    }
                }
            }
        }
        /// <summary>
        /// For each station whose isAtStation accepts the player's position, refuels the record of
        /// lastVeh while the player is on foot. maxTank still holds the value from the last tick
        /// spent in a vehicle.
        /// </summary>
        public void refuelCar()
        {
            //this method determines if you are at a fuel station, and what price it is
            foreach (fuelStation fs in fStations)
            {
                if (fs.isAtStation(Player.Character.Position))
                {
                    if (!Player.Character.isInVehicle())
                    {
                        // Price 999 means the wanted level is set to stealStars and no money is
                        // taken, though the money check below still requires more than 999.
                        if (fs.mPrice == 999)
                        {
                            Game.DisplayText("Stealing");
                            Player.WantedLevel = stealStars;
                            Player.Character.WantedByPolice = true;
                        }
                        else
                        {
                            Game.DisplayText("Refueling");
                        }

                        foreach (carData fs2 in fSaves)
                        {
                            if (fs2.Car == lastVeh)
                            {
                                if (toggleEngine == false)
                                {
                                    if (Player.Money > fs.mPrice)
                                    {
                                        // The check runs before adding, so the tank can end up
                                        // above maxTank by less than refuelAmt, e.g. 995 plus 10
                                        // gives 1005 for a tank of 1000.
                                        if (fs2.Fuel < maxTank)
                                        {
                                            if (fs.mPrice != 999)
                                                Player.Money -= fs.mPrice;
                                            Game.DisplayText("Refueling: " + fs2.Fuel.ToString());
                                            fs2.Fuel = fs2.Fuel + refuelAmt;
                                            fuelAmt = fs2.Fuel;
                                        }
                                        else
                                        {
                                            Game.DisplayText("Full tank");
                                        }
                                    }
                                    else
                                    {
                                        Game.DisplayText("No money");
                                    }
                                }
                                else
                                {
                                    Game.DisplayText("engine must be off");
                                }

                            }
                            else
                            {
                                // Every other record only has its fuel shown; nothing is changed
                                // for those vehicles.
                                Game.DisplayText("Refueling: " + fs2.Fuel.ToString());
                            }
                        }

                    }
                    else
                    {
                        Game.DisplayText("You need to be out side the car");
                    }

                }

            }
        }
        #endregion

        //misc
        #region 
        public bool isInArea(Vector3 playerPos, Vector3 position, float radius)
        {
            //This method determines if the player is near the fuel station
            float x = playerPos.X - position.X;
            float y = playerPos.Y - position.Y;
            float z = playerPos.Z - position.Z;
            if (((Math.Abs(x) < radius) && (Math.Abs(y) < radius)) && (Math.Abs(z) < radius))
                return true;
            else
                return false;
        }
        public void DrawInfo(GraphicsEventArgs e)
        {
            e.Graphics.DrawCurvedWindow(new RectangleF(0.3f, 0.7f, 0.5f, 0.1f), 100);
            e.Graphics.DrawText(0.35f, 0.75f, "Info");
        }
        //Debug kinda stuff
        public void logInfo(string info)
        {
            System.IO.StreamReader readOut = new System.IO.StreamReader("belritix.txt");
            string temp = readOut.ReadToEnd();
            readOut.Close();
            System.IO.StreamWriter writeOut = new System.IO.StreamWriter("belritix.txt");
            writeOut.Write(temp);
            writeOut.WriteLine(info);
            writeOut.Close();
        }
        private void ToggleExtra(Vehicle vehicle, int ExtraID, bool TurnOn)
        {
            // The native turns an extra off, so TurnOn is negated: true turns the extra on.
            Function.Call("TURN_OFF_VEHICLE_EXTRA", vehicle, ExtraID, !TurnOn);
        }
        /// <summary>
        /// The state number is passed to the native unchanged; the script uses 1 and 4.
        /// </summary>
        private void ToggleLights(Vehicle vehicle, int state)
        {
            Function.Call("FORCE_CAR_LIGHTS", vehicle, state);
        }
        /// <summary>
        /// Lines have the form hash;name;drain;tank; with a closing semicolon, e.g.
        /// 123;Car;0.05;800; gives drain 0.05 and tank 800. Any line containing # anywhere is
        /// skipped, as are blank lines.
        /// </summary>
        private void loadCarDB()
        {
            try
            {
                System.IO.StreamReader carFile = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/carDB.pet");
                while (!carFile.EndOfStream)
                {
                    string line = carFile.ReadLine();
                    if (!line.Contains("#") && line.Trim() != "")
                    {
                        int indexNo = line.IndexOf(";", 0);
                        int nameLoc = line.IndexOf(";", indexNo + 1);
                        int drainLoc = line.IndexOf(";", nameLoc + 1);
                        int tankLoc = line.IndexOf(";", drainLoc + 1);

                        string hash;
                        hash = (line.Substring(0, indexNo));
                        string vName;
                        vName = (line.Substring(indexNo + 1, nameLoc - 1 - indexNo));
                        string vDrain;
                        vDrain = (line.Substring(nameLoc + 1, drainLoc - 1 - nameLoc));
                        string tankAmt;
                        tankAmt = (line.Substring(drainLoc + 1, tankLoc - 1 - drainLoc));

                        // A FormatException from either Parse stops reading at that line; lines
                        // already added stay, and the count of good lines is shown. Other errors,
                        // such as a missing file or a missing semicolon, leave the method
                        // uncaught.
                        carDB.Add(new carInfo(hash, vName, float.Parse(vDrain), Int32.Parse(tankAmt)));
                        counter++;
                    }

                }
                carFile.Close();
            }
            catch (System.FormatException)
            {
                Game.DisplayText(counter.ToString());
            }
        }
        /// <summary>
        /// Lines have the form x;y;z;price;radius;name; and each needs six semicolons, e.g.
        /// 10;20;5;150;8;Corner; adds a station named Corner with price 150 and radius 8.
        /// </summary>
        private void loadUserStations()
        {
            System.IO.StreamReader userStation = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/userStations.pet");
            while (!userStation.EndOfStream)
            {
                string line = userStation.ReadLine();
                if (!line.Contains("#") && line.Trim() != "")
                {
                    int indexNo = line.IndexOf(";", 0);
                    int y = line.IndexOf(";", indexNo + 1);
                    int z = line.IndexOf(";", y + 1);
                    int s = line.IndexOf(";", z + 1);
                    int f = line.IndexOf(";", s + 1);
                    int e = line.IndexOf(";", f + 1);
                    string x;
                    x = (line.Substring(0, indexNo));
                    string yy;
                    yy = (line.Substring(indexNo + 1, y - 1 - indexNo));
                    string zz;
                    zz = (line.Substring(y + 1, z - 1 - y));
                    string ss;
                    ss = (line.Substring(z + 1, s - 1 - z));
                    string ff;
                    ff = (line.Substring(s + 1, f - 1 - s));
                    string ee;
                    ee = (line.Substring(f + 1, e - 1 - f));
                    addFuelStation(new Vector3(float.Parse(x), float.Parse(yy), float.Parse(zz)), Int32.Parse(ss), float.Parse(ff), ee, 2);
                }

            }
            userStation.Close();
        }
        private void loadCarStations()
        {
            // Same line format as the user stations file, added with blip type 0.
            System.IO.StreamReader carStation = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/carFuelStations.pet");
            while (!carStation.EndOfStream)
            {
                string line = carStation.ReadLine();
                if (!line.Contains("#") && line.Trim() != "")
                {
                    int indexNo = line.IndexOf(";", 0);
                    int y = line.IndexOf(";", indexNo + 1);
                    int z = line.IndexOf(";", y + 1);
                    int s = line.IndexOf(";", z + 1);
                    int f = line.IndexOf(";", s + 1);
                    int e = line.IndexOf(";", f + 1);
                    string x;
                    x = (line.Substring(0, indexNo));
                    string yy;
                    yy = (line.Substring(indexNo + 1, y - 1 - indexNo));
                    string zz;
                    zz = (line.Substring(y + 1, z - 1 - y));
                    string ss;
                    ss = (line.Substring(z + 1, s - 1 - z));
                    string ff;
                    ff = (line.Substring(s + 1, f - 1 - s));
                    string ee;
                    ee = (line.Substring(f + 1, e - 1 - f));
                    addFuelStation(new Vector3(float.Parse(x), float.Parse(yy), float.Parse(zz)), Int32.Parse(ss), float.Parse(ff), ee, 0);
                }

            }
            carStation.Close();
        }
        private void loadBoatStations()
        {
            // Same format, blip type 0.
            System.IO.StreamReader boatStation = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/boatFuelStations.pet");
            while (!boatStation.EndOfStream)
            {
                string line = boatStation.ReadLine();
                if (!line.Contains("#") && line.Trim() != "")
                {
                    int indexNo = line.IndexOf(";", 0);
                    int y = line.IndexOf(";", indexNo + 1);
                    int z = line.IndexOf(";", y + 1);
                    int s = line.IndexOf(";", z + 1);
                    int f = line.IndexOf(";", s + 1);
                    int e = line.IndexOf(";", f + 1);
                    string x;
                    x = (line.Substring(0, indexNo));
                    string yy;
                    yy = (line.Substring(indexNo + 1, y - 1 - indexNo));
                    string zz;
                    zz = (line.Substring(y + 1, z - 1 - y));
                    string ss;
                    ss = (line.Substring(z + 1, s - 1 - z));
                    string ff;
                    ff = (line.Substring(s + 1, f - 1 - s));
                    string ee;
                    ee = (line.Substring(f + 1, e - 1 - f));
                    addFuelStation(new Vector3(float.Parse(x), float.Parse(yy), float.Parse(zz)), Int32.Parse(ss), float.Parse(ff), ee, 0);
                }

            }
            boatStation.Close();
        }
        private void loadHeliStations()
        {
            // Same format, blip type 0.
            System.IO.StreamReader heliStation = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/heliFuelStations.pet");
            while (!heliStation.EndOfStream)
            {
                string line = heliStation.ReadLine();
                if (!line.Contains("#") && line.Trim() != "")
                {
                    int indexNo = line.IndexOf(";", 0);
                    int y = line.IndexOf(";", indexNo + 1);
                    int z = line.IndexOf(";", y + 1);
                    int s = line.IndexOf(";", z + 1);
                    int f = line.IndexOf(";", s + 1);
                    int e = line.IndexOf(";", f + 1);
                    string x;
                    x = (line.Substring(0, indexNo));
                    string yy;
                    yy = (line.Substring(indexNo + 1, y - 1 - indexNo));
                    string zz;
                    zz = (line.Substring(y + 1, z - 1 - y));
                    string ss;
                    ss = (line.Substring(z + 1, s - 1 - z));
                    string ff;
                    ff = (line.Substring(s + 1, f - 1 - s));
                    string ee;
                    ee = (line.Substring(f + 1, e - 1 - f));
                    addFuelStation(new Vector3(float.Parse(x), float.Parse(yy), float.Parse(zz)), Int32.Parse(ss), float.Parse(ff), ee, 0);
                }
            }
            heliStation.Close();
        }
        /// <summary>
        /// Adds a station at the player's position from the console's price, range and name, then
        /// rewrites userStations.pet as its old text plus a line in the format loadUserStations
        /// reads, so the station returns on the next load.
        /// </summary>
        private void addUserStation(ParameterCollection p)
        {
            Vector3 sPos = Player.Character.Position;
            int sPrice = p.ToInteger(0);
            float sRange = p.ToFloat(1);
            string sName = p.ToString(2);
            addFuelStation(sPos, sPrice, sRange, sName, 2);
            System.IO.StreamReader writeFile = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/userStations.pet");
            String temp = writeFile.ReadToEnd();
            writeFile.Close();
            System.IO.StreamWriter stationFile = new System.IO.StreamWriter(GTA.Game.InstallFolder + "/scripts/fuelModData/userStations.pet");
            stationFile.Write(temp);
            stationFile.WriteLine(sPos.X + ";" + sPos.Y + ";" + sPos.Z + ";" + sPrice + ";" + sRange + ";" + sName + ";");
            stationFile.Close();
        }
        /// <summary>
        /// Same steps as addUserStation, but uses blip type 0 and the boat stations file.
        /// </summary>
        private void addBoatStation(ParameterCollection p)
        {
            Vector3 sPos = Player.Character.Position;
            int sPrice = p.ToInteger(0);
            float sRange = p.ToFloat(1);
            string sName = p.ToString(2);
            addFuelStation(sPos, sPrice, sRange, sName, 0);
            System.IO.StreamReader writeFile = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/boatFuelStations.pet");
            String temp = writeFile.ReadToEnd();
            writeFile.Close();
            System.IO.StreamWriter stationFile = new System.IO.StreamWriter(GTA.Game.InstallFolder + "/scripts/fuelModData/boatFuelStations.pet");
            stationFile.Write(temp);
            stationFile.WriteLine(sPos.X + ";" + sPos.Y + ";" + sPos.Z + ";" + sPrice + ";" + sRange + ";" + sName + ";");
            stationFile.Close();
        }
        /// <summary>
        /// Same steps, using blip type 0 and the heli stations file.
        /// </summary>
        private void addHeliStation(ParameterCollection p)
        {
            Vector3 sPos = Player.Character.Position;
            int sPrice = p.ToInteger(0);
            float sRange = p.ToFloat(1);
            string sName = p.ToString(2);
            addFuelStation(sPos, sPrice, sRange, sName, 0);
            System.IO.StreamReader writeFile = new System.IO.StreamReader(GTA.Game.InstallFolder + "/scripts/fuelModData/heliFuelStations.pet");
            String temp = writeFile.ReadToEnd();
            writeFile.Close();
            System.IO.StreamWriter stationFile = new System.IO.StreamWriter(GTA.Game.InstallFolder + "/scripts/fuelModData/heliFuelStations.pet");
            stationFile.Write(temp);
            stationFile.WriteLine(sPos.X + ";" + sPos.Y + ";" + sPos.Z + ";" + sPrice + ";" + sRange + ";" + sName + ";");
            stationFile.Close();
        }
        #endregion
    }
}
