/*
 * Tracks fuel for each vehicle the player drives, drains it once a second from speed, RPM and
 * engine health, and lets the player buy fuel at pumps read from XML data files. The once-a-second
 * fuelTick copies the current vehicle's carData record into shared fields such as fuelAmt,
 * engineHealth and the engine and hazard flags. DrawPerFrame reads those fields every frame to
 * draw the needles and warning lights placed by the chosen gauge skin. Key presses flip the same
 * flags and write them back to the record. Phone calls spawn a tanker or a rescue vehicle, and
 * fuelTick checks how close they are. Console commands add stations, pumps and car models to the
 * XML files, so the constructor has to load the gauge skin before it can build any texture.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using GTA;
using GTA.Native;
using System.Media;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

namespace velbeRa
{
    /// <summary>
    /// Script whose state lives in instance fields shared by the tick, key and drawing handlers;
    /// the constructor wires all three, and none of them keeps its own copy of a vehicle's fuel.
    /// </summary>
    public class fuelMod : Script
    {
        //Gauges
        bool displaySpeedo;
        /// <summary>
        /// Together with displaySpeedo, these flags decide which gauge parts DrawPerFrame draws.
        /// They start from the DEFAULTS settings section and flip on their own keys.
        /// </summary>
        bool displayFuel;
        bool displayRpm;
        bool displayStatus;

        /// <summary>
        /// Master switch. When it is false, fuelTick still makes the engine and hazards match each
        /// vehicle's record, but it skips fuel drain, the two call polls and refueling.
        /// </summary>
        bool toggleMod;
        /// <summary>
        /// Working copies of the current vehicle's carData hLights and Engine values. fuelTick
        /// reloads them each second, and KeyDownHandler writes changes back to the record.
        /// </summary>
        bool toggleHazardLights;
        bool toggleEngine;

        int counter;

        Vehicle sVeh;
        /// <summary>
        /// valx receives the last drain amount worked out by useFuel.
        /// </summary>
        float valx, valy;

        Texture speedoBack;
        Texture speedNeedle;
        Texture fuelNeedle;
        Texture RPMDot;
        Texture RPMBack;
        Texture FuelBack;
        Texture fuelWarn;
        Texture rpmNeedle;
        Texture hazardWarn;
        Texture engDamn;
        Texture battWarn;
        Texture engDamnStart;

        /// <summary>
        /// Skin name compared with the Name attribute of each gauge element in gauges.xml.
        /// </summary>
        string currentGauge;
        /// <summary>
        /// Layout, needle pivots and multipliers of the chosen skin. It stays null when no
        /// gauges.xml entry matches currentGauge, and the texture loading in the constructor reads
        /// its gPath.
        /// </summary>
        Gauge cGauge;

        IniFile fIni;
        /// <summary>
        /// Stations loaded from fuelStations.xml, plus the temporary station that mobileRefuel adds
        /// while a tanker is parked.
        /// </summary>
        List<fuelStation> fStations;
        List<fuelPump> fPumps;
        /// <summary>
        /// One record per vehicle the player has sat in, found again by comparing the vehicle. It
        /// holds fuel, engine, hazard and engine health values.
        /// </summary>
        List<carData> fSaves;
        /// <summary>
        /// Per-model tank size, drain and fuel type, looked up by the model hash written as a
        /// decimal string.
        /// </summary>
        List<carInfo> carDB;
        /// <summary>
        /// Saved vehicle states. When a vehicle is first seen, fuelTick restores its fuel, damage,
        /// hazards and engine from a matching entry here.
        /// </summary>
        List<carStore> pStorage; 
        List<string> carsToSpawn;

        List<Gauge> lGauges;

        /// <summary>
        /// Fuel of the current vehicle, copied from its record each tick. DrawPerFrame uses it for
        /// the needle and the low-fuel light, and refuelCar updates it directly.
        /// </summary>
        float fuelAmt;
        float fuelRatio;
        float vehSpeed;
        /// <summary>
        /// Engine health read from the vehicle each tick. calcFuelRatio uses it for the drain
        /// multipliers and DrawPerFrame for the damage lights.
        /// </summary>
        float engineHealth;
        /// <summary>
        /// Starts from the MAXTANK setting. Each time the current model is found in carDB, its Tank
        /// value overwrites this, so unknown models keep the value of the last known one.
        /// </summary>
        float maxTank;
        bool sLights = false;

        int ronPrice;
        int terrPrice;
        int globalPrice;
        int mobilePrice;
        int stealStars;
        /// <summary>
        /// Fuel units added for each refuel pass, and each pass is charged the station price once.
        /// </summary>
        float refuelAmt;
        /// <summary>
        /// Starts from the FUELDRAIN setting and is overwritten by the model's Drain from carDB.
        /// calcFuelRatio uses it only in its out-of-vehicle branch.
        /// </summary>
        float fuelDrain;
        /// <summary>
        /// Drain multipliers for a damaged engine. The first applies between health 300 and 700;
        /// below 300 both are multiplied together.
        /// </summary>
        float engdammult1;
        float engdammult2;

        Vehicle lastVeh;
        /// <summary>
        /// Updated only while the player is seated, so after leaving a vehicle it still points to
        /// that vehicle.
        /// </summary>
        Vehicle playerVeh;

        Keys hazardToggle;
        Keys masterToggle;
        Keys dispRpm;
        Keys dispStatus;
        Keys dispSpeedo;
        Keys dispFuelGauge;
        Keys refuelKey;
        Keys engineToggle;
        Keys lightsToggleKey;
        
        /// <summary>
        /// Holds the last record whose vehicle no longer exists; cleanFuelArray removes it from
        /// fSaves.
        /// </summary>
        carData theFs; //temp holder for fuel save removal
        /// <summary>
        /// Set by removeFuelStation to the station it then removes.
        /// </summary>
        fuelStation theFStation;

        /// <summary>
        /// Tanker, its driver, the spawn point and the cruise task sequence. mobileRefuel keeps the
        /// sequence so it can send the tanker cruising again after a refuel.
        /// </summary>
        Vehicle petTank;
        Ped tankDriver;
        Vector3 randomPos;
        TaskSequence petTasks;

        /// <summary>
        /// Rescue vehicle, its driver, spawn point and driving tasks, used by EmergCallHandler and
        /// EmergCall.
        /// </summary>
        Vehicle nooseVeh;
        Ped nooseDriver;
        Vector3 nooseRandom;
        TaskSequence emergTasks;

        GTA.Font displayFont;
        string displayTextLine1;
        string displayTextLine2;
        bool showInfo = false;
        /// <summary>
        /// Game time when the current message was posted. DrawPerFrame shows both text lines until
        /// 5000 ms have passed.
        /// </summary>
        int drawingTick = 0;

        /// <summary>
        /// Data folder for all XML files. The loaders add "/name.xml" to it, so paths contain two
        /// slashes in a row.
        /// </summary>
        string dataPath = Game.InstallFolder + "/scripts/fuelModData/";

        /// <summary>
        /// mobileCalled, tankAdded and atMobileStation form the tanker's state. They are set in
        /// order as the tanker is called, reached and stopped, and are all cleared only once the
        /// player is more than 100 units away.
        /// </summary>
        bool mobileCalled = false;
        bool atMobileStation = false;
        bool tankAdded = false;
        /// <summary>
        /// 0 when the petrol handler spawned the tanker and 1 when the diesel handler did;
        /// mobileRefuel uses it to pick the pump's fuel type and colour.
        /// </summary>
        int mobFT = 0;

        /// <summary>
        /// emergCalled is set when the rescue is dispatched; nooseAdded makes sure the rescue
        /// charge and fuel are applied only once.
        /// </summary>
        bool emergCalled = false;
        bool nooseAdded = false;

        GTA.Timer saveTime;
        GTA.Timer track;

        /// <summary>
        /// The order matters: the skin is loaded first, because every texture path is built from
        /// cGauge.gPath. After that come settings, data files, handler bindings and the font.
        /// </summary>
        public fuelMod()
        {
            Game.Console.Print("FM: FuelMod V3.1.2 Beta Start Up");
            Game.Console.Print("FM: By Sample Modder www.gtaforums.com");
            Game.Console.Print("FM: Build Date: 21/11/2009 @ 22:34");
            //load gauges
            Game.Console.Print("FM: Loading Gauges");
            // Falls back to the skin named "default" when the setting is absent.
            currentGauge = Settings.GetValueString("CURRENTGAUGE", "OTHERSETTINGS", "default");
            // Sets cGauge; the texture constructors below need it.
            loadGauges();

            // Each texture is built from the raw bytes of a PNG in the skin's textures folder. A
            // missing file makes FileStream throw, and the constructor stops at that point.
            speedoBack = new Texture(
                StreamFile(cGauge.gPath + "speedoBack.png"));
            speedNeedle = new Texture(
                StreamFile(cGauge.gPath + "speedNeedle.png"));
            fuelNeedle = new Texture(
                StreamFile(cGauge.gPath + "fuelNeedle.png"));
            RPMDot = new Texture(
                StreamFile(cGauge.gPath + "rpmdot.png"));
            RPMBack = new Texture(
                StreamFile(cGauge.gPath + "rpmback.png"));
            FuelBack = new Texture(
                StreamFile(cGauge.gPath + "fuelBack.png"));
            fuelWarn = new Texture(
                StreamFile(cGauge.gPath + "fuelWarn.png"));
            rpmNeedle = new Texture(
                StreamFile(cGauge.gPath + "rpmneedle.png"));
            hazardWarn = new Texture(
                StreamFile(cGauge.gPath + "hazardWarn.png"));
            engDamn = new Texture(
                StreamFile(cGauge.gPath + "engDam.png"));
            engDamnStart = new Texture(
                StreamFile(cGauge.gPath + "engDamStart.png"));
            battWarn = new Texture(
                StreamFile(cGauge.gPath + "battWarn.png"));

            // The tick runs about every 1000 ms, so every drain, refuel step and call check
            // happens once per second.
            Interval = 1000;
            Tick += new EventHandler(fuelTick);

            //Init vars
            fStations = new List<fuelStation>(); 
            fSaves = new List<carData>();
            carDB = new List<carInfo>();
            pStorage = new List<carStore>();
            fPumps = new List<fuelPump>();
            carsToSpawn = new List<string>();

            //Load settings
            Game.Console.Print("FM: Loading settings");

            //fillups and vars
            ronPrice = Settings.GetValueInteger("RONPRICE", "FUELPRICE", 100);
            // The station prices read from the XML files are what refuelCar charges; these setting
            // prices are loaded here but not read by refuelCar. mobilePrice becomes both prices of the
            // temporary station.
            terrPrice = Settings.GetValueInteger("TERRPRICE", "FUELPRICE", 150);
            globalPrice = Settings.GetValueInteger("GLOBEPRICE", "FUELPRICE", 200);
            mobilePrice = Settings.GetValueInteger("MOBILEPRICE", "FUELPRICE", 500);
            stealStars = Settings.GetValueInteger("STEALSTARS", "OTHERSETTINGS", 2);
            refuelAmt = Settings.GetValueFloat("REFUELAMT", "OTHERSETTINGS", 10);
            // Defaults used until a carDB match replaces fuelDrain and maxTank.
            fuelDrain = Settings.GetValueFloat("FUELDRAIN", "OTHERSETTINGS", 0.05f);
            engdammult1 = Settings.GetValueFloat("ENGDAMMULT1", "OTHERSETTINGS", 1.5f);
            engdammult2 = Settings.GetValueFloat("ENGDAMMULT2", "OTHERSETTINGS", 3);
            maxTank = Settings.GetValueFloat("MAXTANK", "OTHERSETTINGS", 1000);
            //Keys
            hazardToggle = Settings.GetValueKey("HAZARDTOGGLE", "KEYS", System.Windows.Forms.Keys.H);
            // Keys are compared with KeyWithModifiers in KeyDownHandler, so a binding that
            // includes a modifier only fires with that exact combination.
            masterToggle = Settings.GetValueKey("MASTERTOGGLE", "KEYS", System.Windows.Forms.Keys.O);
            refuelKey = Settings.GetValueKey("REFUELKEY", "KEYS", System.Windows.Forms.Keys.R);
            engineToggle = Settings.GetValueKey("ENGINETOGGLE", "KEYS", System.Windows.Forms.Keys.J);
            lightsToggleKey = Settings.GetValueKey("TOGGLELIGHTS", "KEYS", System.Windows.Forms.Keys.X);
            dispRpm = Settings.GetValueKey("RPMTOGGLE", "KEYS", System.Windows.Forms.Keys.E);
            dispFuelGauge = Settings.GetValueKey("FUELGAUGETOGGLE", "KEYS", System.Windows.Forms.Keys.J);
            dispSpeedo = Settings.GetValueKey("SPEEDOTOGGLE", "KEYS", System.Windows.Forms.Keys.S);
            dispStatus = Settings.GetValueKey("STATUSTOGGLE", "KEYS", System.Windows.Forms.Keys.Q);
            //DefaultON/OFF
            displaySpeedo = Settings.GetValueBool("SHOWSPEEDO", "DEFAULTS", true);
            displayFuel = Settings.GetValueBool("SHOWFUEL", "DEFAULTS", true);
            displayRpm = Settings.GetValueBool("SHOWRPM", "DEFAULTS", true);
            displayStatus = Settings.GetValueBool("SHOWSTATUS", "DEFAULTS", true);
            // MODSTART decides whether fuel simulation is on at start-up; the master key flips it
            // later.
            toggleMod = Settings.GetValueBool("MODSTART", "DEFAULTS", true);

            Game.Console.Print("Fm: Loading stations.");
            // Each loader opens its XML file with FileMode.Open and throws if the file is missing.
            // Pumps are loaded after stations, but they are joined to stations only by ID when
            // refueling.
            loadStations();
            loadFuelPumps();
            loadCars();

            // Dialling each string on the in-game phone runs the bound handler, which spawns the
            // matching helper vehicle.
            BindPhoneNumber("TOW 555 0100", EmergCallHandler);
            BindPhoneNumber("MOB 738 9999", mobileRefuelHandlerDiesel);            
            BindPhoneNumber("MOB 343 9999", mobileRefuelHandlerPetrol);
            
            // Console commands that append records to the XML data files at the player's position
            // or for the current vehicle.
            BindConsoleCommand("addstation", addUserStation, "addstation [stationname] [petrolprice] [diselprice] (NOTE: [ and ] are not needed)");
            BindConsoleCommand("addpump", addUserPump, "addpump [stationID] [1 or 0](1 for petrol, 0 for diesel) (NOTE: [ and ] are not needed)");
            BindConsoleCommand("addcar", addCarDB, "addcar [drainamt] [fueltye 0 or 1 (petrol / diesel)");

            // Key presses flip display flags and the current vehicle's engine and hazards, outside
            // the once-a-second tick.
            KeyDown += new GTA.KeyEventHandler(KeyDownHandler);

            // Runs every frame and only reads the shared fields; all fuel changes happen in the
            // tick and in refuelCar.
            PerFrameDrawing += new GraphicsEventHandler(DrawPerFrame);

            fIni = new IniFile("scripts/velbeRa.net.ini");
            drawingTick = 0;
            displayTextLine1 = "";
            displayTextLine2 = "";
            // A 30-unit font scaled as a font size, used only for the two info lines.
            displayFont = new GTA.Font(30, FontScaling.FontSize);
            displayFont.Color = System.Drawing.Color.White;

            Game.Console.Print("Fm: Script loaded");
            Game.Console.Print("Fm: Starting fuelTick");
        }

        /// <summary>
        /// Console "addcar": stores the current model with the drain from argument 0 and fuel type
        /// from argument 1, and a fixed tank of 1000. It does nothing if the model hash is already
        /// in carDB. The record goes into both carDB and carDB.xml. For example, "addcar 0.2 0"
        /// stores Drain 0.2 and writes FuelType "Petrol".
        /// </summary>
        public void addCarDB(ParameterCollection p)
        {
            // Every branch posts a message through drawingTick and showInfo, so each result stays
            // on screen for five seconds.
            if(Player.Character.isInVehicle())
            {
                List<carInfo> exists;
                // Duplicate check by model hash against playerVeh, the vehicle recorded by the
                // tick.
                exists = carDB.FindAll(delegate(carInfo ci)
                {
                    return ci.Hash == playerVeh.Model.Hash.ToString();
                });
                if(exists.Count == 0)
                {
                    carInfo newCar = new carInfo();
                    // p.ToFloat and p.ToInteger read the console arguments by position.
                    newCar.Drain = p.ToFloat(0);
                    newCar.Tank = 1000;
                    newCar.Name = Player.Character.CurrentVehicle.Name;
                    newCar.Hash = Player.Character.CurrentVehicle.Model.Hash.ToString();
                    newCar.fuelType = p.ToInteger(1);

                    carDB.Add(newCar);

                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading does not fetch any external DTD or entity the file
                    // names.
                    doc.XmlResolver = null;

                    // The file is opened, loaded into memory and then closed before doc.Save
                    // writes the same path, because the open stream keeps hold of the file.
                    FileStream file = new FileStream(dataPath + "/carDB.xml", FileMode.Open);

                    doc.Load(file);

                    XmlElement root = doc.CreateElement("Car");

                    root.SetAttribute("Name", newCar.Name);
                    XmlElement hash = doc.CreateElement("Hash");
                    XmlElement drain = doc.CreateElement("DrainAmt");
                    XmlElement tank = doc.CreateElement("TankSize");
                    XmlElement fuelty = doc.CreateElement("FuelType");

                    XmlText hashVal = doc.CreateTextNode(newCar.Hash);
                    XmlText drainVal = doc.CreateTextNode(newCar.Drain.ToString());
                    XmlText tankVal = doc.CreateTextNode(newCar.Tank.ToString());
                    string fT = "";

                    // 0 is written as "Petrol" and any other value as "Diesel". loadCars reads
                    // "Petrol" back as 0 and anything else as 1, so a reload gives the same type.
                    if (newCar.fuelType == 0)
                    {
                        fT = "Petrol";
                    }
                    else
                    {
                        fT = "Diesel";
                    }
                    XmlText ftVal = doc.CreateTextNode(fT);

                    hash.AppendChild(hashVal);
                    drain.AppendChild(drainVal);
                    tank.AppendChild(tankVal);
                    fuelty.AppendChild(ftVal);
                    root.AppendChild(hash);
                    root.AppendChild(drain);
                    root.AppendChild(tank);
                    root.AppendChild(fuelty);
                    doc.DocumentElement.AppendChild(root);
                    // The stream must be closed before Save reopens the path for writing.
                    file.Close();
                    doc.Save(dataPath + "/carDB.xml");
                    // Stamping GameTime starts the five-second display window checked in
                    // DrawPerFrame.
                    drawingTick = Game.GameTime;
                    displayTextLine1 = "New vehicle successfully added to db";
                    displayTextLine2 = "";
                    showInfo = true;
                }
                else
                {
                    drawingTick = Game.GameTime;
                    displayTextLine1 = "Sorry the vehicle already exists in the db";
                    displayTextLine2 = "Use the db editor to edit the vehicle";
                    showInfo = true;
                }
            }
            else
            {
                drawingTick = Game.GameTime;
                displayTextLine1 = "You must be in a vehicle to use this";
                showInfo = true;
            }
        }

        /// <summary>
        /// Console "addstation name petrolPrice dieselPrice": writes a FuelStation element at the
        /// player's position to fuelStations.xml. fStations is not changed, so the station takes
        /// effect only after the script reloads, and the new ID is printed for use with addpump.
        /// </summary>
        public void addUserStation(ParameterCollection p)
        {
            string newName = p.ToString(0);
            int newPetPrice = p.ToInteger(1);
            int newDiseelprice = p.ToInteger(2);
            // The station is placed at the player's feet, so the command is run standing at the
            // station.
            Vector3 newPos = Player.Character.Position;
            
            //load file, open it, add node, save
            int stationID = 0;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/fuelStations.xml", FileMode.Open);

            doc.Load(file);

            XmlElement root = doc.CreateElement("FuelStation");

            // The ID is the file's station count plus one. For example, with 12 stations in the
            // file the new station gets ID 13; nothing checks for IDs already in the file.
            stationID = doc.GetElementsByTagName("FuelStation").Count + 1;

            root.SetAttribute("ID", stationID.ToString());
            XmlElement newname = doc.CreateElement("Name");
            XmlElement posX = doc.CreateElement("PositionX");
            XmlElement posY = doc.CreateElement("PositionY");
            XmlElement posZ = doc.CreateElement("PositionZ");

            // Coordinates and prices are written with ToString in the current culture, which
            // matches the float.Parse and int.Parse used by the loaders.
            XmlText name = doc.CreateTextNode((newName));
            XmlText X = doc.CreateTextNode(newPos.X.ToString());
            XmlText Y = doc.CreateTextNode(newPos.Y.ToString());
            XmlText Z = doc.CreateTextNode(newPos.Z.ToString());

            newname.AppendChild(name);
            posX.AppendChild(X);
            posY.AppendChild(Y);
            posZ.AppendChild(Z);

            root.AppendChild(newname);
            root.AppendChild(posX);
            root.AppendChild(posY);
            root.AppendChild(posZ);

            XmlElement petrol = doc.CreateElement("PetrolPrice");
            XmlElement diesel = doc.CreateElement("DieselPrice");

            XmlText pr = doc.CreateTextNode(newPetPrice.ToString());
            XmlText dis = doc.CreateTextNode(newDiseelprice.ToString());

            petrol.AppendChild(pr);
            diesel.AppendChild(dis);

            root.AppendChild(diesel);
            root.AppendChild(petrol);

            // The new station is appended under the document root, after all existing stations.
            doc.DocumentElement.AppendChild(root);
            //save the file
            file.Close();
            // Overwrites the whole file with the loaded document plus the new element.
            doc.Save(dataPath + "/fuelStations.xml");

            //print the id to console.
            Game.Console.Print("Fuel station added your station ID is: " + stationID.ToString());
            Game.Console.Print("Please use this id when adding a new fuel pump");

        }

        /// <summary>
        /// Console "addpump stationID flag": writes a FuelPump at the player's position linked to
        /// an existing station. The station name is copied in from a fresh read of
        /// fuelStations.xml, and the script must restart before the pump exists in fPumps.
        /// </summary>
        public void addUserPump(ParameterCollection p)
        {
            //load the id of the fuel station, find name and save it with the data

            int stationID = p.ToInteger(0);
            int fPID = p.ToInteger(1);

            string stName = "";

            // Reads the file rather than fStations, so stations added this session with addstation
            // are found. The map blips that loadStationsTemp adds are deleted again below.
            List<fuelStation> tfStations = loadStationsTemp();

            // When several stations share the ID the last one wins; with no match the name is
            // written as an empty string.
            foreach (fuelStation item in tfStations)
            {
                if (item.ID == stationID)
                {
                    stName = item.mName;
                }
                item.b.Delete();
            }

            // Pump ID is the count of loaded pumps plus one, for example 30 pumps give ID 31. It
            // is stored only as an attribute.
            int pumpID = fPumps.Count + 1;
            Vector3 newPos = Player.Character.Position;

             //load file, open it, add node, save
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/fuelPumps.xml", FileMode.Open);

            doc.Load(file);

            XmlElement root = doc.CreateElement("FuelPump");

            root.SetAttribute("ID", pumpID.ToString());
            XmlElement theID = doc.CreateElement("ID");
            XmlElement stationid = doc.CreateElement("StationID");
            XmlElement stationname = doc.CreateElement("StationName");
            XmlElement posX = doc.CreateElement("PositionX");
            XmlElement posY = doc.CreateElement("PositionY");
            XmlElement posZ = doc.CreateElement("PositionZ");
            XmlElement fuelType = doc.CreateElement("FuelType");

            XmlText idVal = doc.CreateTextNode(stationID.ToString());
            XmlText sName = doc.CreateTextNode(stName);
            XmlText X = doc.CreateTextNode(newPos.X.ToString());
            XmlText Y = doc.CreateTextNode(newPos.Y.ToString());
            XmlText Z = doc.CreateTextNode(newPos.Z.ToString());
            XmlText fT;

            // The file stores text: flag 1 becomes "Petrol" and anything else "Diesel". On load,
            // loadFuelPumps turns "Petrol" into fuelType 0 and anything else into 1.
            if (fPID == 1)
            {
                fT = doc.CreateTextNode("Petrol");
            }
            else
            {
                fT = doc.CreateTextNode("Diesel");
            }
                
        
            posX.AppendChild(X);
            posY.AppendChild(Y);
            posZ.AppendChild(Z);
            stationid.AppendChild(idVal);
            stationname.AppendChild(sName);
            fuelType.AppendChild(fT);

            // Child order does not matter to the loader, but it finds each child by tag name and
            // position across the whole document. So every FuelPump must hold exactly one
            // StationName, PositionX/Y/Z, StationID and FuelType.
            root.AppendChild(stationname);
            root.AppendChild(posX);
            root.AppendChild(posY);
            root.AppendChild(posZ);
            root.AppendChild(stationid);
            root.AppendChild(fuelType);

            doc.DocumentElement.AppendChild(root);
            //save the file
            file.Close();
            // Closed first, then saved over the same path, as in the other writers.
            doc.Save(dataPath + "/fuelPumps.xml");

            // fPumps is loaded only in the constructor, so the new pump has no checkpoint until
            // the script restarts.
            Game.Console.Print("Fuel pump added, please reset the script for changes to take effect");

        }

        public void saveTime_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies live fuel and position of stored vehicles into pStorage and prints a confirmation
        /// on screen.
        /// </summary>
        public void track_tick(object sender, EventArgs e)
        {
            trackCars();
            Game.DisplayText("Car Tracked");
        }

        /// <summary>
        /// Runs once a second. It keeps a carData record for the current vehicle, applies the
        /// record's engine and hazard state, and, when the mod is on, loads the model data, drains
        /// fuel, checks both helper calls and handles the refuel key.
        /// </summary>
        public void fuelTick(object sender, EventArgs e)
        {
            
            // playerVeh is refreshed only while seated; the later drain and lookup code uses it as
            // the current vehicle.
            if(Player.Character.isInVehicle())
            {
                playerVeh = Player.Character.CurrentVehicle;
            }
            if (Player.Character.isInVehicle())
            {
                List<carData> exists;
                // Looks for an existing record for this vehicle so each vehicle gets only one
                // entry in fSaves.
                exists = fSaves.FindAll(delegate(carData fs)
                {
                    return fs.Car == playerVeh;
                });

                if(exists.Count == 0)
                {
                    // A vehicle seen for the first time starts with random fuel: Next(100,
                    // maxTank) gives 100 up to maxTank minus 1. For example, with maxTank 1000 it
                    // gives 100 to 999. maxTank here is whatever the last lookup set, and a value
                    // below 100 makes Next throw ArgumentOutOfRangeException.
                    Random r = new Random(System.Environment.TickCount);

                    // New records start with the engine off, so the first tick after entering
                    // stops the engine until the engine key is pressed.
                    carData newCarData = new carData(playerVeh, r.Next(100, (int)maxTank));
                    newCarData.Engine = false;
                    newCarData.hLights = false;
                    // A matching saved entry overrides the random fuel and the default engine and
                    // hazard states; the first match wins.
                    foreach (carStore cs in pStorage)
                    {
                        if(cs.veh == newCarData.Car)
                        {
                            newCarData.EngineHP = cs.engineDam;
                            newCarData.Fuel = cs.fuelLeft;
                            newCarData.hLights = cs.hazardsOn;
                            newCarData.Engine = cs.engRunning;
                            break;
                        }
                    }

                    fSaves.Add(newCarData);
                }
                // Loads the record's flags into the shared toggles that the drawing code and key
                // handler read.
                foreach (carData carDat in fSaves)
                {
                    if (carDat.Car == playerVeh)
                    {
                        toggleHazardLights = carDat.hLights;
                        toggleEngine = carDat.Engine;
                        break;
                    }
                }

                //turn engine on or off, turn hazards on and off

                if(toggleEngine)
                {
                    // Applied every tick, together with the hazards below, so the vehicle's engine
                    // and hazards follow the record even if something else changed them since the
                    // last tick.
                    Player.Character.CurrentVehicle.EngineRunning = true;
                }
                else
                {
                    Player.Character.CurrentVehicle.EngineRunning = false;
                }

                if (toggleHazardLights)
                {
                    Player.Character.CurrentVehicle.HazardLightsOn = true;
                }
                else
                {
                    Player.Character.CurrentVehicle.HazardLightsOn = false;
                }
            }
            // Everything below needs the master switch; turning it off freezes fuel in every
            // record.
            if (toggleMod)
            {
                if(Player.Character.isInVehicle())
                {

                    List<carInfo> cInfo;
                    // The first carDB entry with the current model hash sets the tank size and
                    // drain; without a match the previous values stay.
                    cInfo = carDB.FindAll(delegate(carInfo ci)
                    {
                        return ci.Hash == playerVeh.Model.Hash.ToString();
                    });
                    if(cInfo.Count > 0)
                    {
                        maxTank = cInfo[0].Tank;
                        fuelDrain = cInfo[0].Drain;
                    }

                    // The needle and useFuel's empty check work from this copy; the record itself
                    // is changed only in useFuel and refuelCar.
                    foreach (carData carDat in fSaves)
                    {
                        if (carDat.Car == playerVeh)
                        {
                            fuelAmt = carDat.Fuel;
                            break;
                        }
                    }

                    

                    // vehSpeed is Speed times 2.23, for example a Speed of 10 gives 22.3, and
                    // calcFuelRatio uses that value.
                    vehSpeed = playerVeh.Speed;
                    engineHealth = playerVeh.EngineHealth;
                    vehSpeed *= 2.23f;
                    Math.Round(vehSpeed, 0);
                    // useFuel must follow the speed and health reads above, because calcFuelRatio
                    // uses them. The two call checks run only while the player is in a vehicle.
                    useFuel();
                    EmergCall();
                    mobileRefuel();
                }
                // Checked once per tick, so holding the key refuels one step per second. refuelCar
                // then requires the player to be outside the vehicle.
                if(isKeyPressed(refuelKey))
                {
                    refuelCar();
                }
            }// toggleMod
        }

        /// <summary>
        /// Drawn every frame: the timed message, the status lights, the gauge backs, and needles
        /// rotated from fuel, speed and RPM through each skin's multipliers.
        /// </summary>
        public void DrawPerFrame(object sender, GraphicsEventArgs e)
        {
            // Screen units, so every position and size from the skin file is a fraction of the
            // screen.
            e.Graphics.Scaling = FontScaling.ScreenUnits;

            if(showInfo)
            {
                // The message stays up until GameTime passes drawingTick plus 5000 ms; after that
                // showInfo is cleared once and drawing stops.
                if(Game.GameTime <= (drawingTick + 5000))
                {
                    e.Graphics.DrawText(displayTextLine1, 0.2f, 0.75f, displayFont);
                    e.Graphics.DrawText(displayTextLine2, 0.2f, 0.8f, displayFont);
                }
                else
                {
                    showInfo = false;
                }
            }

            float speedx, rpmx;
            speedx = 0.0f;
            rpmx = 0.0f;

            if(Player.Character.isInVehicle())
            {
                if(displayStatus)
                {
                    // The low-fuel light uses a fixed 150 units, not a share of the tank. With a
                    // 1000-unit tank it lights at 15 percent.
                    if(fuelAmt < 150)
                    {
                        e.Graphics.DrawSprite(fuelWarn, cGauge.fuelWarn.X, cGauge.fuelWarn.Y, cGauge.fuelWarn.Width, cGauge.fuelWarn.Height, 0, System.Drawing.Color.White);
                    }

                    if (toggleHazardLights)
                    {
                        e.Graphics.DrawSprite(hazardWarn, cGauge.hazardWarn.X, cGauge.hazardWarn.Y, cGauge.hazardWarn.Width, cGauge.hazardWarn.Height, 0, System.Drawing.Color.White);
                    }

                    // With the engine off, the battery light and the orange engine light are both
                    // drawn.
                    if (!toggleEngine)
                    {
                        e.Graphics.DrawSprite(battWarn, cGauge.battWarn.X, cGauge.battWarn.Y, cGauge.battWarn.Width, cGauge.battWarn.Height, 0, System.Drawing.Color.White);
                        e.Graphics.DrawSprite(engDamnStart, cGauge.engStartDam.X, cGauge.engStartDam.Y, cGauge.engStartDam.Width, cGauge.engStartDam.Height, 0, System.Drawing.Color.White);
                    }

                    // The ranges are open: health 401 to 799 shows orange only, below 400 shows
                    // red and orange, and exactly 400 or 800 and above show neither.
                    if(engineHealth < 800 && engineHealth > 400)
                    {
                        e.Graphics.DrawSprite(engDamnStart, cGauge.engStartDam.X, cGauge.engStartDam.Y, cGauge.engStartDam.Width, cGauge.engStartDam.Height, 0, System.Drawing.Color.White);
                    }

                    if (engineHealth < 400)
                    {
                        e.Graphics.DrawSprite(engDamn, cGauge.engDam.X, cGauge.engDam.Y, cGauge.engDam.Width, cGauge.engDam.Height, 0, System.Drawing.Color.White);
                        e.Graphics.DrawSprite(engDamnStart, cGauge.engStartDam.X, cGauge.engStartDam.Y, cGauge.engStartDam.Width, cGauge.engStartDam.Height, 0, System.Drawing.Color.White);
                    }
                }
                //spedo back
                if (displaySpeedo)
                {
                    // The speedometer back is drawn only in a vehicle, while the RPM and fuel
                    // backs below are drawn whenever their flags are on.
                    e.Graphics.DrawSprite(speedoBack, cGauge.speedoBack.X, cGauge.speedoBack.Y, cGauge.speedoBack.Width, cGauge.speedoBack.Height, 0, System.Drawing.Color.White);
                }
            }

            if (displayRpm)
            {
                e.Graphics.DrawSprite(RPMBack, cGauge.rpmBack.X, cGauge.rpmBack.Y, cGauge.rpmBack.Width, cGauge.rpmBack.Height, 0, System.Drawing.Color.White);
            }
            if (displayFuel)
            {
                e.Graphics.DrawSprite(FuelBack, cGauge.fuelBack.X, cGauge.fuelBack.Y, cGauge.fuelBack.Width, cGauge.fuelBack.Height, 0, System.Drawing.Color.White);
            }

            // The fuel needle angle in radians is fuelAmt times pi divided by fuelMult. For
            // example, fuelAmt 500 and fuelMult 1000 give pi/2, about 1.571, and the needle turns
            // by -1.571.
            float fuelx = fuelAmt * Convert.ToSingle(Math.PI) / cGauge.fuelMult;

            //get speed
            if (Player.Character.isInVehicle())
            {
                // Uses the raw vehicle Speed, not the scaled vehSpeed, divided by the skin's
                // speedoMult.
                speedx = (Player.Character.CurrentVehicle.Speed) * Convert.ToSingle(Math.PI) / cGauge.speedoMult;

                // The RPM angle multiplies by rpmMult instead of dividing. Outside a vehicle
                // speedx and rpmx stay 0, so those needles rest at zero rotation.
                rpmx = (Player.Character.CurrentVehicle.CurrentRPM) * Convert.ToSingle(Math.PI) * cGauge.rpmMult;


                //speedo needle
                if (displaySpeedo)
                {
                    // The sprite is shifted by -0.5 to centre it on the origin, then scaled,
                    // turned about Z and moved to the pivot point. Changing this order moves the
                    // point the needle turns around.
                    e.Graphics.DrawSprite(speedNeedle, Matrix.Translation(-0.5f, -0.5f, 0f) * Matrix.Scaling(cGauge.speedoNeedleScaling.X, cGauge.speedoNeedleScaling.Y, 0f) * Matrix.RotationZ(speedx) * Matrix.Translation(cGauge.speedoNeedle.X, cGauge.speedoNeedle.Y, 0f), System.Drawing.Color.White);
                }
            }
            //fuel needle
            if (displayFuel)
            {
                // The negated angle makes the fuel needle turn the other way from the speed and
                // RPM needles.
                e.Graphics.DrawSprite(fuelNeedle, Matrix.Translation(-0.5f, -0.5f, 0f) * Matrix.Scaling(cGauge.fuelNeedleScaling.X, cGauge.fuelNeedleScaling.Y, 0f) * Matrix.RotationZ(-fuelx) * Matrix.Translation(cGauge.fuelNeedle.X, cGauge.fuelNeedle.Y, 0f), System.Drawing.Color.White);
            }

            //rpm needle
            if (displayRpm)
            {
                e.Graphics.DrawSprite(rpmNeedle, Matrix.Translation(-0.5f, -0.5f, 0f) * Matrix.Scaling(cGauge.rpmNeedleScaling.X, cGauge.rpmNeedleScaling.Y, 0f) * Matrix.RotationZ(rpmx) * Matrix.Translation(cGauge.rpmNeedle.X, cGauge.rpmNeedle.Y, 0f), System.Drawing.Color.White);
            }
            //rpm/fuel dot
            if (displayRpm | displayFuel)
            {
                // The shared centre dot sits at the RPM back's position with a fixed 0.4 size,
                // whichever of the two gauges is shown.
                e.Graphics.DrawSprite(RPMDot, cGauge.rpmBack.X, cGauge.rpmBack.Y, 0.4f, 0.4f, 0, System.Drawing.Color.White);
            }
        }

        /// <summary>
        /// Each binding is tested in its own if, so one key bound to several actions triggers all
        /// of them. The engine and hazard toggles need a current vehicle.
        /// </summary>
        private void KeyDownHandler(object sender, GTA.KeyEventArgs e)
        {
            // The master toggle works both in and out of a vehicle and shows the new state.
            if (masterToggle == e.KeyWithModifiers)
            {
                toggleMod = !toggleMod;
                Game.DisplayText("Mod is set to: " + toggleMod.ToString());
            }

            if (dispStatus == e.KeyWithModifiers)
            {
                displayStatus = !displayStatus;
                Game.DisplayText("Status Display is: " + displayStatus.ToString());
            }
            if (dispSpeedo == e.KeyWithModifiers)
            {
                displaySpeedo = !displaySpeedo;
                Game.DisplayText("Speedo display is: " + displaySpeedo.ToString());
            }
            if (dispRpm == e.KeyWithModifiers)
            {
                displayRpm = !displayRpm;
                Game.DisplayText("RPM display is: " + displayRpm.ToString());
            }
            if (dispFuelGauge == e.KeyWithModifiers)
            {
                displayFuel = !displayFuel;
                Game.DisplayText("Fuel gauge display is: " + displayFuel.ToString());
            }

            // The change goes straight to the vehicle and into its record; otherwise the next tick
            // would reload the old value from fSaves.
            if(Player.Character.CurrentVehicle != null)
            {
                if(hazardToggle == e.KeyWithModifiers)
                {
                    toggleHazardLights = !toggleHazardLights;

                    Player.Character.CurrentVehicle.HazardLightsOn = toggleHazardLights;

                    // Updates every matching record, not only the first.
                    foreach (carData carDat in fSaves)
                    {
                        if (Player.Character.CurrentVehicle == carDat.Car)
                        {
                            carDat.hLights = toggleHazardLights;
                        }
                    }
                }
                if(engineToggle == e.KeyWithModifiers)
                {
                    toggleEngine = !toggleEngine;

                    Player.Character.CurrentVehicle.EngineRunning = toggleEngine;
                    foreach (carData carDat in fSaves)
                    {
                        if (Player.Character.CurrentVehicle == carDat.Car)
                        {
                            carDat.Engine = toggleEngine;
                        }
                    }
                }
            }
            // Compares e.Key, not the key with modifiers, so T with any modifier shows the text.
            if(Keys.T == e.Key)
            {
                Game.DisplayText("spawned");
            }
        }// keydown

        #region fuelstationmanagement
        /// <summary>
        /// Adds a station to the in-memory list only; nothing is written to fuelStations.xml and
        /// the last parameter is not stored.
        /// </summary>
        public void addFuelStation(Vector3 vAPos, int iAPrice, int dPrice, float fARadius, string sAName, int iABtype)
        {
            fuelStation nFs = new fuelStation(vAPos, fARadius, iAPrice, dPrice, sAName);
            fStations.Add(nFs);
        }

        /// <summary>
        /// Drops the temporary tanker station: the last station named "Mobile Station" is removed
        /// from fStations, and its pump's checkpoint is disabled and removed.
        /// </summary>
        public void removeFuelStation(string name)
        {
            foreach (fuelStation fStation in fStations)
            {
                if (fStation.mName == "Mobile Station")
                {
                    theFStation = fStation;
                }
            }
            fStations.Remove(theFStation);
            // Stops after the first match, because removing from fPumps inside the foreach would
            // make the next iteration throw InvalidOperationException.
            foreach(fuelPump fp in fPumps)
            {
                if(fp.stationName == "Mobile Station")
                {
                    fp.c.Disable();
                    fp.c = null;
                    fPumps.Remove(fp);
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Phone handler for roadside help. It spawns an undamageable NOOSE vehicle on the street
        /// near a point within 30 units, with a blip and a driver warped in. The driver heads for a
        /// spot within 5 units of where the player stood when calling, and emergCalled starts the
        /// polling in EmergCall.
        /// </summary>
        public void EmergCallHandler()
        {
            nooseRandom = Player.Character.Position.Around(30);
            // GetNextPositionOnStreet moves the random point onto a road so the vehicle spawns on
            // a street.
            nooseVeh = World.CreateVehicle(new Model("NOOSE"), World.GetNextPositionOnStreet(nooseRandom));
            nooseVeh.AttachBlip();
            nooseVeh.CanBeDamaged = false;

            nooseDriver = World.CreatePed(nooseRandom.Around(1), Gender.Female);
            emergTasks = new TaskSequence();
            emergTasks.AddTask.WarpIntoVehicle(nooseVeh, VehicleSeat.Driver);
            // The target is fixed when the call is made; if the player moves later, the driver
            // still goes to the old spot.
            emergTasks.AddTask.DriveTo(nooseVeh ,Player.Character.Position.Around(5), 20, true, true);
            nooseDriver.Task.PerformSequence(emergTasks);

            emergCalled = true;

            drawingTick = Game.GameTime;
            displayTextLine1 = "Emergency assistant dispatched, please wait where you are";
            showInfo = true;
        }

        /// <summary>
        /// Polled from fuelTick while the player is in a vehicle. The first time the rescue vehicle
        /// is within 10 units it is stopped and its hazards come on, and the player is charged for
        /// fuel if they have the money.
        /// </summary>
        public void EmergCall()
        {
            if(emergCalled)
            {
                // The 10-unit distance is measured from the player, not the player's vehicle, and
                // is checked each tick.
                if(Player.Character.Position.DistanceTo(nooseVeh.Position) < 10)
                {
                    if (!nooseAdded)
                    {
                        nooseDriver.Task.ClearAllImmediately();
                        nooseVeh.Speed = 0;

                        nooseVeh.HazardLightsOn = true;
                        // Money must be strictly above 1000, so exactly 1000 shows "no money". On
                        // payment the current vehicle's record gets fuel 100 and a running engine.
                        if(Player.Money > 1000)
                        {
                            foreach (carData carDat in fSaves)
                            {
                                if (Player.Character.CurrentVehicle == carDat.Car)
                                {
                                    carDat.Fuel = 100;
                                }
                            }
                            Player.Money -= 1000;
                            Player.Character.CurrentVehicle.EngineRunning = true;

                            foreach (carData carDat in fSaves)
                            {
                                if (Player.Character.CurrentVehicle == carDat.Car)
                                {
                                    carDat.Engine = true;
                                }
                            }
                        }
                        else
                        {
                            Game.DisplayText("no money");
                        }
                       
                        // Set even when the player could not pay, so the charge is not tried
                        // again.
                        nooseAdded = true;
                    }
                }
                if (nooseAdded)
                {
                    if (Player.Character.Position.DistanceTo(nooseVeh.Position) > 50)
                    {
                        nooseVeh.NoLongerNeeded();
                        nooseDriver.NoLongerNeeded();
                        nooseVeh.Explode();
                        nooseAdded = false;
                        emergCalled = false;
                    }
                }
            }
        }

        #region mobilestations
        /// <summary>
        /// Phone handler that spawns a PACKER tanker within 70 units of the player and sends it
        /// cruising at speed 20; mobFT 0 later gives a yellow pump with fuelType 1.
        /// </summary>
        public void mobileRefuelHandlerPetrol()
        {
            mobFT = 0;
            randomPos = Player.Character.Position.Around(70);
            petTank = World.CreateVehicle(new Model("PACKER"), World.GetNextPositionOnStreet(randomPos));
            // ToggleExtra turns on vehicle extra 1 and turns off 3 and 5 on the truck.
            ToggleExtra(petTank, 1, true);
            ToggleExtra(petTank, 3, false);
            ToggleExtra(petTank, 5, false);
            petTank.AttachBlip();
            petTank.CanBeDamaged = false;

            tankDriver = World.CreatePed(randomPos.Around(1), Gender.Male);
            // The sequence object is kept in petTasks so mobileRefuel can replay it when the
            // tanker leaves.
            petTasks = new TaskSequence();
            petTasks.AddTask.WarpIntoVehicle(petTank, VehicleSeat.Driver);
            petTasks.AddTask.CruiseWithVehicle(petTank, 20f, true);
            tankDriver.Task.PerformSequence(petTasks);

            mobileCalled = true;

            drawingTick = Game.GameTime;
            displayTextLine1 = "A Diesel mobile refueling service is now cruising around the city, pull along side to stop the tanker";
            showInfo = true;
        }

        /// <summary>
        /// Same spawn as the other handler, but it sets mobFT to 1, which gives a red pump with
        /// fuelType 0.
        /// </summary>
        public void mobileRefuelHandlerDiesel()
        {
            mobFT = 1;
            randomPos = Player.Character.Position.Around(70);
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
            displayTextLine1 = "A Petrol mobile refueling service is now cruising around the city, pull along side to stop the tanker";
            showInfo = true;
        }

        /// <summary>
        /// Polled from fuelTick while the player is in a vehicle. Within 10 units of the tanker
        /// both vehicles are stopped and a temporary station and pump with ID 662 are placed at the
        /// player. Once the player is more than 20 units away they are removed, and past 100 units
        /// the tanker is disposed and all flags reset.
        /// </summary>
        public void mobileRefuel()
        {
            if (mobileCalled)
            {
                // tankAdded keeps the station and pump from being added again on later ticks while
                // the player stays close.
                if (Player.Character.Position.DistanceTo(petTank.Position) < 10)
                {
                    if (!tankAdded)
                    {
                        petTank.Speed = 0;
                        Player.Character.CurrentVehicle.Speed = 0;

                        // The station and the pump share ID 662 because refuelCar joins a pump to
                        // its station by stationID.
                        fuelStation mobileStation = new fuelStation();
                        mobileStation.mName = "Mobile Station";
                        mobileStation.mPosition = Player.Character.Position;
                        mobileStation.mPrice = mobilePrice;
                        mobileStation.iFDprice = mobilePrice;
                        mobileStation.fFradius = 5;
                        mobileStation.ID = 662;
                        fStations.Add(mobileStation);
                        fuelPump mobilePump = new fuelPump();
                        Checkpoint cp = new Checkpoint(); //change color on loadstation function
                        // Colour rule for the checkpoint: mobFT 0 gives yellow and 1 gives red,
                        // the same colours loadFuelPumps uses for fuelType 1 and 0.
                        if (mobFT == 0)
                        {
                            cp.Color = System.Drawing.Color.Yellow;
                        }
                        else
                        {
                            cp.Color = System.Drawing.Color.Red;
                        }
                        cp.Diameter = 3;
                        cp.Position = Player.Character.Position;
                        cp.Visible = true;
                        mobilePump.c = cp;

                        // mobFT 0 gives fuelType 1 and mobFT 1 gives fuelType 0; refuelCar
                        // compares this with the vehicle's carDB fuel type.
                        if (mobFT == 0)
                        {
                            mobilePump.fuelType = 1;
                        }
                        else
                        {
                            mobilePump.fuelType = 0;
                        }
                        // The pump sits at the player's position, so refueling works only near the
                        // spot where the tanker was stopped.
                        mobilePump.ID = 662;
                        mobilePump.pos = Player.Character.Position;
                        mobilePump.stationID = 662;
                        mobilePump.stationName = "Mobile Station";
                        fPumps.Add(mobilePump);

                        petTank.HazardLightsOn = true;

                        atMobileStation = true;
                        tankDriver.Task.ClearAllImmediately();

                        tankAdded = true;
                    }
                }
                // While the player is more than 20 units away this runs every tick: it removes the
                // station again, sounds the horn and restarts the cruise sequence each time.
                if (atMobileStation)
                {
                    if (Player.Character.Position.DistanceTo(petTank.Position) > 20)
                    {
                        removeFuelStation("Mobile Station");
                        petTank.SoundHorn(50);
                        tankDriver.Task.PerformSequence(petTasks);
                        // Past 100 units the tanker and driver are released and the flags cleared,
                        // so another tanker can be called.
                        if (Player.Character.Position.DistanceTo(petTank.Position) > 100)
                        {
                            petTank.NoLongerNeeded();
                            tankDriver.NoLongerNeeded();
                            tankDriver.Task.Die();
                            petTank.Explode();
                            atMobileStation = false;
                            mobileCalled = false;
                            tankAdded = false;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Finds the last record whose vehicle no longer exists and removes that one record;
        /// further dead records need further calls.
        /// </summary>
        public void cleanFuelArray()
        {
            foreach (carData item in fSaves)
            {
                if (!item.Car.Exists())
                {
                    theFs = item;
                }
            }
            fSaves.Remove(theFs);
        }

        /// <summary>
        /// Works out one tick's drain. In a vehicle it is vehSpeed times (RPM/100) times 3; outside
        /// one it is 25 times fuelDrain. A stopped vehicle drains RPM/100 instead, and engine
        /// damage then multiplies the result. The value is also kept in fuelRatio.
        /// </summary>
        public float calcFuelRatio()
        {
            if(Player.Character.isInVehicle())
            {
                // For example, Speed 10 gives vehSpeed 22.3, and with RPM 0.8 the drain is 22.3
                // times 0.008 times 3, about 0.535 per tick.
                fuelRatio = (vehSpeed * (playerVeh.CurrentRPM / 100)) * 3f;
            }
            else
            {
                fuelRatio = 25 * fuelDrain;
            }

            // Overrides both branches above when vehSpeed is exactly zero. It reads RPM from
            // playerVeh, the last vehicle driven, even when the player is on foot.
            if (vehSpeed == 0)
            {
                fuelRatio = playerVeh.CurrentRPM / 100;
            }

            // Open ranges: health 500 with engdammult1 1.5 turns 0.535 into about 0.803. Health
            // 250 with the defaults 1.5 and 3 multiplies by 4.5, giving about 2.41. Health exactly
            // 300 or 700 is left as is.
            if (engineHealth > 300 && engineHealth < 700)
                fuelRatio *= engdammult1;
            if (engineHealth < 300)
                fuelRatio *= (engdammult1 * engdammult2);

            return fuelRatio;

        }

        /// <summary>
        /// Subtracts one tick's drain from the current vehicle's record while the copied fuelAmt is
        /// positive; at zero or below it stops the engine and turns on the hazards.
        /// </summary>
        public void useFuel()
        {
            if (fuelAmt > 0)
            {
                // The check uses the copy taken at the start of the tick, so fuel can go below
                // zero by up to one tick's drain; for example 0.3 left minus 0.8 gives -0.5.
                float fAmt = calcFuelRatio();

                valx = fAmt;
                foreach (carData carDat in fSaves)
                {
                    if (carDat.Car == playerVeh)
                    {
                        // Only the record changes here; fuelAmt and the needle catch up on the
                        // next tick.
                        carDat.Fuel = carDat.Fuel - fAmt;
                        break;
                    }
                }
            }
            else
            {
                // Sets the shared flags, the vehicle and its record, so the next tick keeps the
                // engine off and the hazards on.
                toggleEngine = false;
                Player.Character.CurrentVehicle.EngineRunning = false;
                toggleHazardLights = true;
                Player.Character.CurrentVehicle.HazardLightsOn = true;
                foreach (carData carDat in fSaves)
                {
                    if (carDat.Car == playerVeh)
                    {
                        carDat.Engine = false;
                        carDat.hLights = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Refuel key action. It must be done on foot, within range of a pump, with the last
        /// vehicle's engine off, its model in carDB with the pump's fuel type, and enough money.
        /// Each pass adds refuelAmt and charges the station price.
        /// </summary>
        public void refuelCar()
        {         
            int petPrice = 0;
            int disPrice = 0;
            int actPrice = 0;

            // Every pump whose isAtStation accepts the player's position is handled, so standing
            // in range of two pumps can refuel twice per press.
            foreach (fuelPump fp in fPumps)
            {
                if (fp.isAtStation(Player.Character.Position))
                {
                    // The prices come from the first station with the pump's stationID. With no
                    // match both stay 0, and the money check below then only needs a positive
                    // balance.
                    foreach (fuelStation fs in fStations)
                    {
                        if (fp.stationID == fs.ID)
                        {
                            disPrice = fs.iFDprice;
                            petPrice = fs.mPrice;
                            break;
                        }
                    }

                    // Refueling is blocked while seated; the record checked belongs to
                    // Player.LastVehicle, the vehicle just left.
                    if(Player.Character.isInVehicle() == false)
                    {
                        foreach (carData carDat in fSaves)
                        {                      
                            // Only the record for the last vehicle is handled. Vehicles the tick
                            // never recorded cannot be refueled and get no message.
                            if (carDat.Car == Player.LastVehicle)
                            {
                                if (carDat.Engine == false)
                                {
                                    foreach (carInfo ci in carDB)//check for same hash
                                    {
                                        if (ci.Hash == Player.LastVehicle.Model.Hash.ToString())
                                        {
                                            if (fp.fuelType == ci.fuelType)//do pump type check
                                            {
                                                if (fp.fuelType == 0) { actPrice = petPrice; } else { actPrice = disPrice; }
                                                // Strictly greater: with a price of 150 the player
                                                // needs at least 151.
                                                if (Player.Money > actPrice)//check there is enough money, actprice depends on fuel type
                                                {
                                                    // Compared with maxTank, the tank size of the last
                                                    // model the tick looked up in carDB.
                                                    if (carDat.Fuel < maxTank)
                                                    {
                                                        // Updating fuelAmt too makes the needle move at
                                                        // once, since the tick refreshes fuelAmt only while
                                                        // the player is seated.
                                                        carDat.Fuel = carDat.Fuel + refuelAmt;
                                                        fuelAmt = carDat.Fuel;
                                                        Player.Money -= actPrice;
                                                    }
                                                    else
                                                    {
                                                        Game.DisplayText("Tank Full!");
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    Game.DisplayText("Sorry not enough money: " + actPrice.ToString());
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                if (ci.fuelType == 0)
                                                {
                                                    Game.DisplayText("Wrong fuel type, this vehicle takes Petrol");
                                                }
                                                else
                                                {
                                                    Game.DisplayText("Wrong fuel type, this vehicle takes Diesel");
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Game.DisplayText("Engine must be off");
                                }
                            }
                        }
                    }
                    else
                    {
                        Game.DisplayText("Must be outside vehicle");
                    }
                }
            }
        }

        /// <summary>
        /// Box test: each axis offset must lie strictly inside -radius to radius. With radius 5, an
        /// offset of (4.9, 0, 0) is inside, (5, 0, 0) is outside, and the corner (4, 4, 4) is
        /// inside even though it is about 6.93 away.
        /// </summary>
        public bool isInArea(Vector3 playerPos, Vector3 position, float radius)
        {
            float x = playerPos.X - position.X;
            float y = playerPos.Y - position.Y;
            float z = playerPos.Z - position.Z;

            if (x < radius && x > -radius && y < radius && y > -radius && z < radius && z > -radius)
                return true;

            return false;
        }

        /// <summary>
        /// Draws a white box and an "Info" label at fixed coordinates, using whatever Scaling the
        /// caller set on e.Graphics.
        /// </summary>
        public void DrawInfo(GraphicsEventArgs e)
        {
            e.Graphics.DrawRectangle(new RectangleF(.3f, .7f, .5f, .1f), (System.Drawing.Color)ColorIndex.White);
            e.Graphics.DrawText("Info", .35f, .75f);
        }

        #region storage
        /// <summary>
        /// The native call takes an "off" flag, so TurnOn is negated before it is passed.
        /// </summary>
        private void ToggleExtra(Vehicle vehicle, int ExtraID, bool TurnOn)
        {
            Function.Call("TURN_OFF_VEHICLE_EXTRA", vehicle, ExtraID, !TurnOn);
        }
        /// <summary>
        /// For each stored vehicle that still exists, copies the fuel from its matching record and
        /// its current position into the storage entry; missing vehicles are left unchanged.
        /// </summary>
        private void trackCars()
        {
            Game.Console.Print("foreach");
            foreach (carStore cs in pStorage)
            {
                Game.Console.Print("check veh exissts");
                if (cs.veh.Exists())
                {
                    Game.Console.Print("veh esists");
                    foreach (carData cd in fSaves)
                    {
                        Game.Console.Print("check entry in cardata");

                        if (cd.Car == cs.veh)
                        {
                            Game.Console.Print("set fuel");
                            cs.fuelLeft = cd.Fuel;
                            break;
                        }
                    }
                    Game.Console.Print("set pos");
                    cs.pos = cs.veh.Position;
                }
            }
        }

        #endregion

        #region loadingedit
        /// <summary>
        /// Builds a fuelPump and a visible checkpoint for every FuelPump element. Each field is
        /// read by taking the i-th element of that tag name anywhere in the document, so the i-th
        /// StationID, PositionX and so on must belong to the i-th pump.
        /// </summary>
        private void loadFuelPumps()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/fuelPumps.xml", FileMode.Open);
            doc.Load(file);

            XmlNodeList pumps = doc.GetElementsByTagName("FuelPump");

            // A pump missing one child shifts every later pump's values by one, and a missing last
            // element makes the indexer return null and InnerText throw.
            for (int i = 0; i < pumps.Count; i++)
            {
                XmlElement idEle = doc.GetElementsByTagName("FuelPump")[i] as XmlElement;
                XmlElement stIDEle = doc.GetElementsByTagName("StationID")[i] as XmlElement;
                XmlElement pXEle = doc.GetElementsByTagName("PositionX")[i] as XmlElement;
                XmlElement pYEle = doc.GetElementsByTagName("PositionY")[i] as XmlElement;
                XmlElement pZEle = doc.GetElementsByTagName("PositionZ")[i] as XmlElement;
                XmlElement ftEle = doc.GetElementsByTagName("FuelType")[i] as XmlElement;
                XmlElement sNEle = doc.GetElementsByTagName("StationName")[i] as XmlElement;

                fuelPump newFP = new fuelPump();
                // The pump's ID comes from the element's ID attribute; a missing or non-numeric
                // value makes int.Parse throw.
                newFP.ID = int.Parse(idEle.GetAttribute("ID"));
                newFP.stationID = int.Parse(stIDEle.InnerText);
                // float.Parse uses the current culture, matching how the writers format numbers. A
                // file written with another decimal separator fails to parse or is read wrongly.
                newFP.pos.X = float.Parse(pXEle.InnerText);
                newFP.pos.Y = float.Parse(pYEle.InnerText);
                newFP.pos.Z = float.Parse(pZEle.InnerText);
                string ft = ftEle.InnerText;
                // Exactly "Petrol" maps to 0; any other text, including a case variant, maps to 1.
                if (ft == "Petrol")
                {
                    newFP.fuelType = 0;
                }
                else
                {
                    newFP.fuelType = 1;
                }
                newFP.stationName = sNEle.InnerText;

                // Red marks fuelType 0 and yellow marks anything else, with a 3-unit diameter at
                // the pump position.
                Checkpoint c = new Checkpoint(); //change color on loadstation function
                if (newFP.fuelType == 0)
                {
                    c.Color = System.Drawing.Color.Red;
                }
                else
                {
                    c.Color = System.Drawing.Color.Yellow;
                }

                c.Diameter = 3;
                c.Position = newFP.pos;
                c.Visible = true;

                newFP.c = c;
             
                fPumps.Add(newFP);
            }

            file.Close();
        }
        /// <summary>
        /// Builds fStations from fuelStations.xml with the same parallel-index reading as
        /// loadFuelPumps, and adds a store blip for each station that shows only when the player is
        /// near.
        /// </summary>
        public void loadStations()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/fuelStations.xml", FileMode.Open);
            doc.Load(file);

            XmlNodeList stations = doc.GetElementsByTagName("FuelStation");

            for (int i = 0; i < stations.Count; i++)
            {
                XmlElement idEle = doc.GetElementsByTagName("FuelStation")[i] as XmlElement;
                XmlElement nameEle = doc.GetElementsByTagName("Name")[i] as XmlElement;
                XmlElement pXEle = doc.GetElementsByTagName("PositionX")[i] as XmlElement;
                XmlElement pYEle = doc.GetElementsByTagName("PositionY")[i] as XmlElement;
                XmlElement pZEle = doc.GetElementsByTagName("PositionZ")[i] as XmlElement;
                XmlElement pPriceEle = doc.GetElementsByTagName("PetrolPrice")[i] as XmlElement;
                XmlElement dPriceEle = doc.GetElementsByTagName("DieselPrice")[i] as XmlElement;

                fuelStation newFStation = new fuelStation();
                newFStation.ID = int.Parse(idEle.GetAttribute("ID"));
                newFStation.mName = nameEle.InnerText;
                newFStation.vFposition.X = float.Parse(pXEle.InnerText);
                newFStation.vFposition.Y = float.Parse(pYEle.InnerText);
                newFStation.vFposition.Z = float.Parse(pZEle.InnerText);
                // mPrice comes from PetrolPrice and iFDprice from DieselPrice; refuelCar reads
                // these two fields.
                newFStation.mPrice = int.Parse(pPriceEle.InnerText); //load price
                newFStation.iFDprice = int.Parse(dPriceEle.InnerText); //load price
                // Blips are created while loading, so each call adds another set to the map.
                newFStation.b = Blip.AddBlip(newFStation.vFposition);
                newFStation.b.Name = "Fuel Station";
                newFStation.b.Icon = BlipIcon.World_Store;
                newFStation.b.ShowOnlyWhenNear = true;

                fStations.Add(newFStation);
            }

            file.Close();
        }

        /// <summary>
        /// Same parsing as loadStations, but into a new list that is returned; fStations is not
        /// changed. The blips it creates stay on the map.
        /// </summary>
        public List<fuelStation> loadStationsTemp()
        {
            List<fuelStation> temp = new List<fuelStation>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/fuelStations.xml", FileMode.Open);
            doc.Load(file);

            XmlNodeList stations = doc.GetElementsByTagName("FuelStation");

            for (int i = 0; i < stations.Count; i++)
            {
                XmlElement idEle = doc.GetElementsByTagName("FuelStation")[i] as XmlElement;
                XmlElement nameEle = doc.GetElementsByTagName("Name")[i] as XmlElement;
                XmlElement pXEle = doc.GetElementsByTagName("PositionX")[i] as XmlElement;
                XmlElement pYEle = doc.GetElementsByTagName("PositionY")[i] as XmlElement;
                XmlElement pZEle = doc.GetElementsByTagName("PositionZ")[i] as XmlElement;
                XmlElement pPriceEle = doc.GetElementsByTagName("PetrolPrice")[i] as XmlElement;
                XmlElement dPriceEle = doc.GetElementsByTagName("DieselPrice")[i] as XmlElement;

                fuelStation newFStation = new fuelStation();
                newFStation.ID = int.Parse(idEle.GetAttribute("ID"));
                newFStation.mName = nameEle.InnerText;
                newFStation.vFposition.X = float.Parse(pXEle.InnerText);
                newFStation.vFposition.Y = float.Parse(pYEle.InnerText);
                newFStation.vFposition.Z = float.Parse(pZEle.InnerText);
                newFStation.mPrice = int.Parse(pPriceEle.InnerText); //load price
                newFStation.iFDprice = int.Parse(dPriceEle.InnerText); //load price
                newFStation.b = Blip.AddBlip(newFStation.vFposition);
                newFStation.b.Name = "Fuel Station";
                newFStation.b.Icon = BlipIcon.World_Store;
                newFStation.b.ShowOnlyWhenNear = true;

                temp.Add(newFStation);
            }

            file.Close();

            return temp;
        }

        /// <summary>
        /// Fills carDB from carDB.xml. Each Car gives its name from the Name attribute, and Hash,
        /// DrainAmt, TankSize and FuelType by matching index.
        /// </summary>
        public void loadCars()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileStream file = new FileStream(dataPath + "/carDB.xml", FileMode.Open);
            doc.Load(file);

            XmlNodeList cars = doc.GetElementsByTagName("Car");

            for (int i = 0; i < cars.Count; i++)
            {
                XmlElement carEle = doc.GetElementsByTagName("Car")[i] as XmlElement;
                XmlElement hashEle = doc.GetElementsByTagName("Hash")[i] as XmlElement;
                XmlElement drainEle = doc.GetElementsByTagName("DrainAmt")[i] as XmlElement;
                XmlElement tankEle = doc.GetElementsByTagName("TankSize")[i] as XmlElement;
                XmlElement nameEle = doc.GetElementsByTagName("Name")[i] as XmlElement;
                XmlElement fTyEle = doc.GetElementsByTagName("FuelType")[i] as XmlElement;

                carInfo newC = new carInfo();
                newC.Hash = hashEle.InnerText;
                // The name comes from the attribute, not from a Name element.
                newC.Name = carEle.GetAttribute("Name");
                // TankSize goes through int.Parse, so a decimal value such as 1000.5 throws.
                newC.Tank = int.Parse(tankEle.InnerText);
                newC.Drain = float.Parse(drainEle.InnerText);

                string ft = fTyEle.InnerText;
                if (ft == "Petrol")
                {
                    newC.fuelType = 0;
                }
                else
                {
                    newC.fuelType = 1;
                }

                carDB.Add(newC);
            }
            file.Close();
        }

        /// <summary>
        /// Reads carStore.xml into new carStore objects and returns them. Hash, name, position,
        /// rotation, engine damage and fuel are matched by index like the other loaders.
        /// </summary>
        public List<carStore> fetchCarStores()
        {
            List<carStore> car = new List<carStore>();
            FileStream file = new FileStream(dataPath + "/carStore.xml", FileMode.Open);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);

            XmlNodeList cars = doc.GetElementsByTagName("Car");

            for (int i = 0; i < cars.Count; i++)
            {
                XmlElement carEle = doc.GetElementsByTagName("Car")[i] as XmlElement;
                XmlElement hash = doc.GetElementsByTagName("Hash")[i] as XmlElement;
                XmlElement name = doc.GetElementsByTagName("Name")[i] as XmlElement;
                XmlElement posX = doc.GetElementsByTagName("PosX")[i] as XmlElement;
                XmlElement posY = doc.GetElementsByTagName("PosY")[i] as XmlElement;
                XmlElement posZ = doc.GetElementsByTagName("PosZ")[i] as XmlElement;
                XmlElement rotX = doc.GetElementsByTagName("RotX")[i] as XmlElement;
                XmlElement rotY = doc.GetElementsByTagName("RotY")[i] as XmlElement;
                XmlElement rotZ = doc.GetElementsByTagName("RotZ")[i] as XmlElement;
                XmlElement enDam = doc.GetElementsByTagName("EngineDam")[i] as XmlElement;
                XmlElement fuelLeft = doc.GetElementsByTagName("FuelLeft")[i] as XmlElement;

                
                carStore newSCar = new carStore();
                newSCar.ID = int.Parse(carEle.GetAttribute("ID"));
                newSCar.vehName = name.InnerText;
                // The hash must be an integer string, since it goes through int.Parse.
                newSCar.vehHash = int.Parse(hash.InnerText);
                newSCar.pos.X = float.Parse(posX.InnerText);
                newSCar.pos.Y = float.Parse(posY.InnerText);
                newSCar.pos.Z = float.Parse(posZ.InnerText);
                newSCar.rot.X = float.Parse(rotX.InnerText);
                newSCar.rot.Y = float.Parse(rotY.InnerText);
                newSCar.rot.Z = float.Parse(rotZ.InnerText);
                newSCar.engineDam = float.Parse(enDam.InnerText);
                newSCar.fuelLeft = float.Parse(fuelLeft.InnerText);

                car.Add(newSCar);
            }

            
            file.Close();

            return car;
        }

        /// <summary>
        /// Appends one Car element per entry to the existing carStore.xml, closes the stream and
        /// saves over the file. Existing elements are kept, and the entries join pStorage, where
        /// trackCars keeps them up to date.
        /// </summary>
        public void saveCarStore(List<carStore> cs)
        {
            int counter = 1;
            pStorage.AddRange(cs);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            FileStream file = new FileStream(dataPath + "/carStore.xml", FileMode.Open);

            doc.Load(file);

            foreach (carStore carStore in cs)
            {
                XmlElement root = doc.CreateElement("Car");
                // IDs restart at 1 on every call, so saving twice writes a second run of the same
                // IDs.
                root.SetAttribute("ID", counter.ToString());
                counter++;
                XmlElement hash = doc.CreateElement("Hash");
                XmlElement name = doc.CreateElement("Name");
                XmlElement posX = doc.CreateElement("PosX");
                XmlElement posY = doc.CreateElement("PosY");
                XmlElement posZ = doc.CreateElement("PosZ");
                XmlElement rotX = doc.CreateElement("RotX");
                XmlElement rotY = doc.CreateElement("RotY");
                XmlElement rotZ = doc.CreateElement("RotZ");
                XmlElement engDam = doc.CreateElement("EngineDam");
                XmlElement fuelLeft = doc.CreateElement("FuelLeft");

                XmlText hashVal = doc.CreateTextNode(carStore.vehHash.ToString());
                XmlText nameVal = doc.CreateTextNode(carStore.vehName);
                XmlText vPositionX = doc.CreateTextNode(carStore.pos.X.ToString());
                XmlText vPositionY = doc.CreateTextNode(carStore.pos.Y.ToString());
                XmlText vPositionZ = doc.CreateTextNode(carStore.pos.Z.ToString());
                XmlText vRotX = doc.CreateTextNode(carStore.rot.X.ToString());
                XmlText vRotY = doc.CreateTextNode(carStore.rot.Y.ToString());
                XmlText vRotZ = doc.CreateTextNode(carStore.rot.Z.ToString());
                XmlText cEngDam = doc.CreateTextNode(carStore.engineDam.ToString());
                XmlText fLeft = doc.CreateTextNode(carStore.fuelLeft.ToString());

                hash.AppendChild(hashVal);
                name.AppendChild(nameVal);
                posX.AppendChild(vPositionX);
                posY.AppendChild(vPositionY);
                posZ.AppendChild(vPositionZ);
                rotX.AppendChild(vRotX);
                rotY.AppendChild(vRotY);
                rotZ.AppendChild(vRotZ);
                engDam.AppendChild(cEngDam);
                fuelLeft.AppendChild(fLeft);

                root.AppendChild(hash);
                root.AppendChild(name);
                root.AppendChild(posX);
                root.AppendChild(posY);
                root.AppendChild(posZ);
                root.AppendChild(rotX);
                root.AppendChild(rotY);
                root.AppendChild(rotZ);
                root.AppendChild(engDam);
                root.AppendChild(fuelLeft);

                doc.DocumentElement.AppendChild(root);
            }
  
            file.Close();
            doc.Save(dataPath + "/carStore.xml");
        }

        #endregion

        /// <summary>
        /// Sets Player.Money to the first console argument.
        /// </summary>
        private void setVal(ParameterCollection p)
        {
            Player.Money = p.ToInteger(0);
        }

        /// <summary>
        /// Reads a whole file into a byte array sized to its length and closes the stream; the
        /// texture constructors take this array.
        /// </summary>
        private byte[] StreamFile(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);

            //Create a byte array of file stream length
            byte[] ImageData = new byte[fs.Length];

            //Read block of bytes from stream into the byte array
            fs.Read(ImageData, 0, System.Convert.ToInt32(fs.Length));

            //Close the File Stream
            fs.Close();
            return ImageData;
        }

        /// <summary>
        /// Finds the gauges.xml entry whose Name matches currentGauge and loads that skin's folder
        /// into cGauge. The path element is taken at the same index as the matching gauge. If
        /// several entries match the last one wins, and with no match cGauge stays null.
        /// </summary>
        private void loadGauges()
        {
            FileStream file = new FileStream(dataPath + "/gauges.xml", FileMode.Open);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            doc.Load(file);
            XmlNodeList gauges = doc.GetElementsByTagName("gauge");
            for (int i = 0; i < gauges.Count; i++)
            {
                XmlElement gauge = doc.GetElementsByTagName("gauge")[i] as XmlElement;
                // Case-sensitive string comparison with the setting value.
                if (gauge.GetAttribute("Name") == currentGauge)
                {
                    XmlElement path = doc.GetElementsByTagName("path")[i] as XmlElement;
                    Game.Console.Print("Loading " + currentGauge + " gauge");
                    Game.Console.Print(dataPath + "/" + path.InnerText);
                    // The skin folder is dataPath plus the path text; loadGauge adds "/gauge.xml"
                    // and "/textures/".
                    cGauge = loadGauge(dataPath + "/" + path.InnerText);
                }
            }

            file.Close();
        }

        /// <summary>
        /// Reads a skin's gauge.xml into a Gauge. Each position, size, needle pivot, needle scaling
        /// and multiplier is read by index with float.Parse. Every Gauge element overwrites the
        /// same object, so only the last one counts.
        /// </summary>
        private Gauge loadGauge(string path)
        {
            FileStream file = new FileStream(path + "/gauge.xml", FileMode.Open);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            doc.Load(file);
            Gauge ga = new Gauge();
            // Texture files are looked up under this folder, which has a trailing slash, so the
            // constructor only needs to add the file name.
            ga.gPath = path + "/textures/";
            XmlNodeList gauges = doc.GetElementsByTagName("Gauge");
            // A missing tag gives a null element, and the parse below throws a
            // NullReferenceException.
            for (int i = 0; i < gauges.Count; i++)
            {
                XmlElement theGauge = doc.GetElementsByTagName("Gauge")[i] as XmlElement;
                XmlElement speedoBackX = doc.GetElementsByTagName("speedoBackX")[i] as XmlElement;
                XmlElement speedoBackY = doc.GetElementsByTagName("speedoBackY")[i] as XmlElement;
                XmlElement sBackW = doc.GetElementsByTagName("speedoW")[i] as XmlElement;
                XmlElement sBackH = doc.GetElementsByTagName("speedoH")[i] as XmlElement;

                XmlElement sNeedleX = doc.GetElementsByTagName("speedoNeedleX")[i] as XmlElement;
                XmlElement sNeedleY = doc.GetElementsByTagName("speedoNeedleY")[i] as XmlElement;

                XmlElement sNeedleSX = doc.GetElementsByTagName("speedoNeedleScalingX")[i] as XmlElement;
                XmlElement sNeedleSY = doc.GetElementsByTagName("speedoNeedleScalingY")[i] as XmlElement;

                XmlElement sMult = doc.GetElementsByTagName("speedoMult")[i] as XmlElement;

                XmlElement fuelBackX = doc.GetElementsByTagName("fuelBackX")[i] as XmlElement;
                XmlElement fuelBackY = doc.GetElementsByTagName("fuelBackY")[i] as XmlElement;
                XmlElement fuelBackW = doc.GetElementsByTagName("fuelW")[i] as XmlElement;
                XmlElement fuelBackH = doc.GetElementsByTagName("fuelH")[i] as XmlElement;

                XmlElement fNeedleX = doc.GetElementsByTagName("fuelNeedleX")[i] as XmlElement;
                XmlElement fNeedleY = doc.GetElementsByTagName("fuelNeedleY")[i] as XmlElement;

                XmlElement fNeedleSX = doc.GetElementsByTagName("fuelNeedleScalingX")[i] as XmlElement;
                XmlElement fNeedleSY = doc.GetElementsByTagName("fuelNeedleScalingY")[i] as XmlElement;

                XmlElement fuelMult = doc.GetElementsByTagName("fuelMult")[i] as XmlElement;

                XmlElement rBackX = doc.GetElementsByTagName("rpmBackX")[i] as XmlElement;
                XmlElement rBackY = doc.GetElementsByTagName("rpmBackY")[i] as XmlElement;
                XmlElement rBackW = doc.GetElementsByTagName("rpmW")[i] as XmlElement;
                XmlElement rBackH = doc.GetElementsByTagName("rpmH")[i] as XmlElement;

                XmlElement rNeedleX = doc.GetElementsByTagName("rpmNeedleX")[i] as XmlElement;
                XmlElement rNeedleY = doc.GetElementsByTagName("rpmNeedleY")[i] as XmlElement;

                XmlElement rNeedleSX = doc.GetElementsByTagName("rpmNeedleScalingX")[i] as XmlElement;
                XmlElement rNeedleSY = doc.GetElementsByTagName("rpmNeedleScalingY")[i] as XmlElement;

                XmlElement rpmMult = doc.GetElementsByTagName("rpmMult")[i] as XmlElement;

                //battery warning
                XmlElement battWarnX = doc.GetElementsByTagName("statusBattX")[i] as XmlElement;
                XmlElement battWarnY = doc.GetElementsByTagName("statusBattY")[i] as XmlElement;
                XmlElement battWarnW = doc.GetElementsByTagName("statusBattW")[i] as XmlElement;
                XmlElement battWarnH = doc.GetElementsByTagName("statusBattH")[i] as XmlElement;

                //hazard warning
                XmlElement hazWarnX = doc.GetElementsByTagName("statusHazardX")[i] as XmlElement;
                XmlElement hazWarnY = doc.GetElementsByTagName("statusHazardY")[i] as XmlElement;
                XmlElement hazWarnW = doc.GetElementsByTagName("statusHazardW")[i] as XmlElement;
                XmlElement hazWarnH = doc.GetElementsByTagName("statusHazardH")[i] as XmlElement;

                //damage start
                XmlElement engDamSX = doc.GetElementsByTagName("statusEngOrangeX")[i] as XmlElement;
                XmlElement engDamSY = doc.GetElementsByTagName("statusEngOrangeY")[i] as XmlElement;
                XmlElement engDamSW = doc.GetElementsByTagName("statusEngOrangeW")[i] as XmlElement;
                XmlElement engDamSH = doc.GetElementsByTagName("statusEngOrangeH")[i] as XmlElement;

                //damage
                XmlElement engDamX = doc.GetElementsByTagName("statusEngRedX")[i] as XmlElement;
                XmlElement engDamY = doc.GetElementsByTagName("statusEngRedY")[i] as XmlElement;
                XmlElement engDamW = doc.GetElementsByTagName("statusEngRedW")[i] as XmlElement;
                XmlElement engDamH = doc.GetElementsByTagName("statusEngRedH")[i] as XmlElement;

                //fuel
                XmlElement fuelWarnX = doc.GetElementsByTagName("statusFuelX")[i] as XmlElement;
                XmlElement fuelWarnY = doc.GetElementsByTagName("statusFuelY")[i] as XmlElement;
                XmlElement fuelWarnW = doc.GetElementsByTagName("statusFuelW")[i] as XmlElement;
                XmlElement fuelWarnH = doc.GetElementsByTagName("statusFuelH")[i] as XmlElement;
                //dot sizes
                XmlElement sdX = doc.GetElementsByTagName("speedoDotX")[i] as XmlElement;
                XmlElement sdY = doc.GetElementsByTagName("speedoDotY")[i] as XmlElement;
                XmlElement sdW = doc.GetElementsByTagName("speedoDotW")[i] as XmlElement;
                XmlElement sdH = doc.GetElementsByTagName("speedoDotH")[i] as XmlElement;

                XmlElement rdX = doc.GetElementsByTagName("rpmDotX")[i] as XmlElement;
                XmlElement rdY = doc.GetElementsByTagName("rpmDotY")[i] as XmlElement;
                XmlElement rdW = doc.GetElementsByTagName("rpmDotW")[i] as XmlElement;
                XmlElement rdH = doc.GetElementsByTagName("rpmDotH")[i] as XmlElement;

                XmlElement fdX = doc.GetElementsByTagName("fuelDotX")[i] as XmlElement;
                XmlElement fdY = doc.GetElementsByTagName("fuelDotY")[i] as XmlElement;
                XmlElement fdW = doc.GetElementsByTagName("fuelDotW")[i] as XmlElement;
                XmlElement fdH = doc.GetElementsByTagName("fuelDotH")[i] as XmlElement;

                //start back
                ga.speedoBack.X = float.Parse(speedoBackX.InnerText);
                // Back and warning rectangles give the sprite placement in screen units;
                // DrawPerFrame passes them straight to DrawSprite.
                ga.speedoBack.Y = float.Parse(speedoBackY.InnerText);
                ga.speedoBack.Height = float.Parse(sBackH.InnerText);
                ga.speedoBack.Width = float.Parse(sBackW.InnerText);

                ga.rpmBack.X = float.Parse(rBackX.InnerText);
                ga.rpmBack.Y = float.Parse(rBackY.InnerText);
                ga.rpmBack.Height = float.Parse(rBackH.InnerText);
                ga.rpmBack.Width = float.Parse(rBackW.InnerText);

                ga.fuelBack.X = float.Parse(fuelBackX.InnerText);
                ga.fuelBack.Y = float.Parse(fuelBackY.InnerText);
                ga.fuelBack.Height = float.Parse(fuelBackH.InnerText);
                ga.fuelBack.Width = float.Parse(fuelBackW.InnerText);
                //warnings and mods
                ga.battWarn.X = float.Parse(battWarnX.InnerText);
                ga.battWarn.Y = float.Parse(battWarnY.InnerText);
                ga.battWarn.Height = float.Parse(battWarnH.InnerText);
                ga.battWarn.Width = float.Parse(battWarnW.InnerText);

                ga.hazardWarn.X = float.Parse(hazWarnX.InnerText);
                ga.hazardWarn.Y = float.Parse(hazWarnY.InnerText);
                ga.hazardWarn.Height = float.Parse(hazWarnH.InnerText);
                ga.hazardWarn.Width = float.Parse(hazWarnW.InnerText);

                ga.engStartDam.X = float.Parse(engDamSX.InnerText);
                ga.engStartDam.Y = float.Parse(engDamSY.InnerText);
                ga.engStartDam.Height = float.Parse(engDamSH.InnerText);
                ga.engStartDam.Width = float.Parse(engDamSW.InnerText);

                ga.engDam.X = float.Parse(engDamX.InnerText);
                ga.engDam.Y = float.Parse(engDamY.InnerText);
                ga.engDam.Height = float.Parse(engDamH.InnerText);
                ga.engDam.Width = float.Parse(engDamW.InnerText);

                ga.fuelWarn.X = float.Parse(fuelWarnX.InnerText);
                ga.fuelWarn.Y = float.Parse(fuelWarnY.InnerText);
                ga.fuelWarn.Height = float.Parse(fuelWarnH.InnerText);
                ga.fuelWarn.Width = float.Parse(fuelWarnW.InnerText);

                //init dots
                ga.rpmNeedle.X = float.Parse(rNeedleX.InnerText);
                ga.rpmNeedle.Y = float.Parse(rNeedleY.InnerText);

                ga.fuelNeedle.X = float.Parse(fNeedleX.InnerText);
                ga.fuelNeedle.Y = float.Parse(fNeedleY.InnerText);

                ga.speedoNeedle.X = float.Parse(sNeedleX.InnerText);
                ga.speedoNeedle.Y = float.Parse(sNeedleY.InnerText);

                // speedoMult and fuelMult divide the needle angle while rpmMult multiplies it. For
                // example, a speedoMult of 40 turns Speed 20 into pi/2.
                ga.speedoMult = float.Parse(sMult.InnerText);
                ga.rpmMult = float.Parse(rpmMult.InnerText);
                ga.fuelMult = float.Parse(fuelMult.InnerText);

                ga.fuelNeedleScaling.X = float.Parse(fNeedleSX.InnerText);
                ga.fuelNeedleScaling.Y = float.Parse(fNeedleSY.InnerText);

                ga.rpmNeedleScaling.X = float.Parse(rNeedleSX.InnerText);
                ga.rpmNeedleScaling.Y = float.Parse(rNeedleSY.InnerText);

                ga.speedoNeedleScaling.X = float.Parse(sNeedleSX.InnerText);
                ga.speedoNeedleScaling.Y = float.Parse(sNeedleSY.InnerText);
            }

            file.Close();

            return ga;
        }

    }


}
