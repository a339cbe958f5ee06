/*
 * These tests drive the fuel script through Host, which builds the script in a temporary install
 * folder and then raises ticks, key presses and frame draws on it while capturing everything
 * printed. JobTests walks through what a player sees: start-up, fuel drain, buying fuel, display
 * keys, rescue and tanker calls, the console commands and the vehicle store. RuleTests covers the
 * drain settings, the zero-fuel case, the master switch, each refusal message and the distances at
 * which called vehicles are let go. Fuel is never read directly; Host.Fuel draws a frame and
 * converts the fuel needle's angle back into fuel, so a tick must come first. Host.Restart builds
 * a new script on the same folder, which is how the tests check that written data loads again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GTA;
using velbeRa;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, in its order.</summary>
public class JobTests
{
    [Fact]
    public void StartUpLoadsTheSkinAndTheDataAndBindsItsHandlers()
    {
        using (Host host = new Host())
        {
            // Host redirects the console before it builds the script, so this first Take holds
            // everything printed during start-up.
            string started = host.Take();
            Assert.Contains("[console] Loading default gauge", started);
            // Exactly three lines must begin with the blip prefix; a station added to or removed
            // from the shipped data changes this count.
            Assert.Equal(3, started.Split('\n').Count(line => line.StartsWith("[world] blip at")));
            Assert.Contains("[world] Red checkpoint, diameter 3, at 102, 200, 10", started);
            Assert.Contains("[world] Yellow checkpoint, diameter 3, at 108, 200, 10", started);
            // EndsWith makes the fuelTick start message the last thing printed during start-up,
            // after the skin and the data have loaded.
            Assert.EndsWith("[console] Fm: Starting fuelTick\n", started);
            // The fuel gauge back is drawn even before the player is in a vehicle.
            Assert.Contains(" at 0.02, 0.8 size 0.12 x 0.18", host.Frame());
            foreach (string number in new[] { "TOW 555 0100", "MOB 738 9999", "MOB 343 9999" })
                Assert.True(host.Script.Dial(number));
            foreach (string command in new[] { "addstation Test 1 2", "addpump 1 1", "addcar 1 0" })
                Assert.True(host.Script.RunConsoleCommand(command));
            // Dial returns false for a number that is not one of the three registered ones.
            Assert.False(host.Script.Dial("555 0000"));
        }
    }

    [Fact]
    public void AVehicleGetsARecordWithRandomFuelAndTheEngineOffThenDrainsBySpeedAndRpm()
    {
        using (Host host = new Host())
        {
            Vehicle car = host.Enter("SULTAN");
            car.EngineRunning = true;
            car.Speed = 10;
            car.CurrentRPM = 0.5f;
            // The first tick in a new vehicle creates its record with random fuel and turns the
            // engine off, even though it was set running just before.
            host.Tick();
            float first = host.Fuel();
            Assert.InRange(first, 100, 999);
            Assert.False(car.EngineRunning);
            host.Tick(10);
            // The expected loss is 10 ticks of 10 * 2.23 * 0.005 * 3 = 0.3345, so 3.345 in all,
            // and Near allows 0.01 either way.
            Host.Near(first - 10 * (10 * 2.23 * 0.005 * 3), host.Fuel());
        }
    }

    [Fact]
    public void RefuelAtAPumpAddsRefuelAmountAndChargesTheStationPrice()
    {
        using (Host host = new Host())
        {
            // This is the spot where start-up placed the yellow checkpoint.
            host.GoTo(108, 200, 10);
            host.Enter("PACKER");
            host.Tick();
            float before = host.Fuel();
            // BuyFuel leaves money at 850 after charging 150, and the Refuel below charges a
            // second 150, so money reaches 700 and the two purchases together add 20 fuel.
            Assert.Equal(150, host.BuyFuel());
            host.Refuel();
            Assert.Equal(700, host.Player.Money);
            Host.Near(before + 20, host.Fuel());
        }
    }

    [Fact]
    public void DisplayKeysFlipTheirPartsAndShowTheNewState()
    {
        using (Host host = new Host())
        {
            // Start-up output is dropped so that the comparison below sees only what the key
            // presses printed.
            host.Take();
            foreach (Keys key in new[] { Keys.O, Keys.Q, Keys.S, Keys.E, Keys.J, Keys.T })
                host.Key(key);
            // On foot, these six keys print these six lines, in this order, and each switch
            // reports False.
            Assert.Equal("[screen] Mod is set to: False\n[screen] Status Display is: False\n[screen] Speedo display is: False\n"
                + "[screen] RPM display is: False\n[screen] Fuel gauge display is: False\n[screen] spawned\n", host.Take());
            host.Enter("SULTAN");
            // With the mod and every display switched off, entering a vehicle and drawing a frame
            // produces no output at all.
            Assert.Equal("", host.Frame());
        }
    }

    [Fact]
    public void EngineAndHazardKeysStayWithTheirOwnVehicle()
    {
        using (Host host = new Host())
        {
            Vehicle first = host.Enter("SULTAN");
            host.Tick();
            // After J and H in the first car, its engine runs and its hazards are on, and they
            // stay so through the next tick.
            host.Key(Keys.J);
            host.Key(Keys.H);
            Assert.True(first.EngineRunning && first.HazardLightsOn);
            host.Tick();
            Assert.True(first.EngineRunning && first.HazardLightsOn);
            host.Me.LeaveVehicle();
            Vehicle second = host.Enter("ADMIRAL");
            host.Tick();
            // A second car starts with its engine and hazards off, so the first car's state does
            // not carry over to it.
            Assert.False(second.EngineRunning || second.HazardLightsOn);
            host.Me.LeaveVehicle();
            host.Me.WarpIntoVehicle(first, VehicleSeat.Driver);
            // Both flags are cleared directly on the first car, and a single tick in it must
            // restore them from that car's record.
            first.EngineRunning = first.HazardLightsOn = false;
            host.Tick();
            Assert.True(first.EngineRunning && first.HazardLightsOn);
        }
    }

    [Fact]
    public void GaugesDrawTheMessageTheLightsTheBacksAndTheNeedles()
    {
        using (Host host = new Host())
        {
            Vehicle car = host.Enter("SULTAN");
            host.Player.Money = 2000;
            host.Tick();
            // With the engine off, the frame contains lights at 0.56, 0.7 and 0.56, 0.78.
            string engineOff = host.Frame();
            Assert.Contains(" at 0.56, 0.7 size 0.03 x 0.03", engineOff);
            Assert.Contains(" at 0.56, 0.78 size 0.03 x 0.03", engineOff);
            // Money was set to 2000 first, so the rescue can be paid for and the fuel reset to
            // 100.
            host.Script.Dial("TOW 555 0100");
            host.Tick();
            car.Speed = 20;
            car.CurrentRPM = 0.5f;
            car.EngineHealth = 300;
            host.Key(Keys.H);
            host.Tick();
            string frame = host.Frame();
            // Once the rescue has been called, its message is drawn at 0.2, 0.75, and the light at
            // 0.56, 0.7 from the engine-off frame is gone.
            Assert.Contains("[draw] text \"Emergency assistant dispatched, please wait where you are\" at 0.2, 0.75", frame);
            Assert.DoesNotContain(" at 0.56, 0.7 size", frame);
            foreach (string light in new[] { "0.56, 0.74", "0.56, 0.78", "0.56, 0.82", "0.56, 0.86" })
                Assert.Contains(" at " + light + " size 0.03 x 0.03", frame);
            foreach (string back in new[] { "0.8, 0.7 size 0.18 x 0.28", "0.62, 0.76 size 0.16 x 0.22", "0.02, 0.8 size 0.12 x 0.18", "0.62, 0.76 size 0.4 x 0.4" })
                Assert.Contains(" at " + back, frame);
            // 1.5708 is pi / 2, the angle expected for the speedo and RPM needles at speed 20 and
            // RPM 0.5.
            Assert.Contains(" centre 0.89, 0.84 turned 1.5708", frame);
            Assert.Contains(" centre 0.7, 0.87 turned 1.5708", frame);
            // The fuel needle turned -0.31416 reads as 0.31416 * 1000 / pi = 100 fuel, the level
            // the rescue leaves.
            Assert.Contains(" centre 0.08, 0.89 turned -0.31416", frame);
            host.Tick(4);
            // Four ticks later the message is no longer drawn.
            Assert.DoesNotContain("Emergency", host.Frame());
        }
    }

    [Fact]
    public void RoadsideRescueRefuelsStartsAndCharges()
    {
        using (Host host = new Host())
        {
            Vehicle car = host.Enter("SULTAN");
            host.Player.Money = 1500;
            host.Tick();
            host.Script.Dial("TOW 555 0100");
            // The test relies on the called vehicle being the last one created.
            Vehicle rescue = World.GetAllVehicles().Last();
            Assert.Equal("NOOSE", rescue.Name);
            rescue.Speed = 15;
            // Two ticks after being called, the rescue vehicle comes to a stop with its hazards
            // on, 1000 is charged (1500 to 500), the engine is started and the fuel is 100.
            host.Tick(2);
            Assert.True(rescue.Speed == 0 && rescue.HazardLightsOn);
            Assert.Equal(500, host.Player.Money);
            Assert.True(car.EngineRunning);
            Host.Near(100, host.Fuel());
        }
    }

    [Fact]
    public void MobileTankerStopsAndSellsItsFuelAtMobilePrice()
    {
        // The ini text sets the mobile price to 300, which is what BuyFuel must then report.
        using (Host host = new Host("[FUELPRICE]\nMOBILEPRICE=300\n"))
        {
            Vehicle car = host.Enter("BENSON");
            host.Tick();
            host.Script.Dial("MOB 343 9999");
            Assert.Contains("A Diesel mobile refueling service", host.Frame());
            Vehicle tanker = World.GetAllVehicles().Last();
            // The player stands 5 units from the tanker, and both vehicles are moving at 10.
            host.GoTo(tanker.Position.X + 5, tanker.Position.Y, tanker.Position.Z);
            car.Speed = tanker.Speed = 10;
            host.Tick();
            // One tick stops both vehicles and places a yellow checkpoint for the tanker's fuel.
            Assert.True(car.Speed == 0 && tanker.Speed == 0);
            Assert.Contains("Yellow checkpoint, diameter 3", host.Take());
            Assert.Equal(300, host.BuyFuel());
        }
    }

    [Fact]
    public void AddStationWritesItsPricesThatItsPumpsChargeAfterARestart()
    {
        using (Host host = new Host())
        {
            host.GoTo(300, 300, 5);
            host.Script.RunConsoleCommand("addstation Hilltop 170 180");
            // The three stations from start-up take the first IDs, so the new stations get 4 and
            // then 5.
            Assert.Contains("[console] Fuel station added your station ID is: 4", host.Take());
            host.Script.RunConsoleCommand("addstation Lakeside 1 2");
            Assert.Contains("[console] Fuel station added your station ID is: 5", host.Take());
            host.GoTo(302, 300, 5);
            host.Script.RunConsoleCommand("addpump 4 1");
            host.GoTo(308, 300, 5);
            host.Script.RunConsoleCommand("addpump 4 0");
            // Restart builds a new script that reads the files written above; the prices are only
            // checked after that.
            host.Restart();
            foreach (string model in new[] { "SULTAN", "PACKER" })
            {
                host.GoTo(model == "SULTAN" ? 302 : 308, 300, 5);
                host.Enter(model);
                host.Tick();
                // The pump added with 1 charges the SULTAN the first price, 170, and the pump
                // added with 0 charges the PACKER the second, 180.
                Assert.Equal(model == "SULTAN" ? 170 : 180, host.BuyFuel());
            }
        }
    }

    [Fact]
    public void AddPumpWritesAPumpOfTheStationThatLoadsAtTheNextStart()
    {
        using (Host host = new Host())
        {
            host.GoTo(110, 205, 10);
            host.Script.RunConsoleCommand("addpump 2 0");
            // Host.Data points at the copied data folder, so this reads the file that addpump just
            // wrote.
            Assert.Contains("<StationName>Airport Fuel</StationName>", File.ReadAllText(host.Data + "fuelPumps.xml"));
            // Output is cleared so that only the restarted script's output is searched.
            host.Take();
            host.Restart();
            Assert.Contains("[world] Yellow checkpoint, diameter 3, at 110, 205, 10", host.Take());
        }
    }

    [Fact]
    public void AddCarListsTheCurrentModelWithItsFuelType()
    {
        using (Host host = new Host())
        {
            host.GoTo(108, 200, 10);
            host.Enter("INFERNUS");
            host.Tick();
            host.Script.RunConsoleCommand("addcar 0.2 1");
            Assert.Contains("New vehicle successfully added to db", host.Frame());
            // The last Car element is the one addcar has just appended.
            XElement added = XDocument.Load(host.Data + "carDB.xml").Root.Elements("Car").Last();
            // The name attribute and each child value are joined in document order; the type
            // argument 1 is written as Diesel.
            Assert.Equal("INFERNUS|418536135|0.2|1000|Diesel", added.Attribute("Name").Value + "|" + string.Join("|", added.Elements().Select(e => e.Value)));
            // The model is now listed as Diesel, so the pump at 108 sells to it at 150, the same
            // as for the PACKER.
            Assert.Equal(150, host.BuyFuel());
        }
    }

    [Fact]
    public void VehicleStoreSavesReadsBackAndTracksItsEntries()
    {
        using (Host host = new Host())
        {
            Vehicle car = World.CreateVehicle(new Model("SULTAN"), Vector3.Zero);
            carStore entry = new carStore { ID = 1, vehName = "SULTAN", vehHash = car.Model.Hash, engineDam = 900, fuelLeft = 321, engRunning = true, hazardsOn = true, veh = car };
            // The store is written and read back as a single entry with the same name, hash,
            // engine damage and fuel.
            host.Script.saveCarStore(new List<carStore> { entry });
            carStore back = host.Script.fetchCarStores().Single();
            Assert.Equal(new object[] { "SULTAN", car.Model.Hash, 900f, 321f }, new object[] { back.vehName, back.vehHash, back.engineDam, back.fuelLeft });
            host.Me.WarpIntoVehicle(car, VehicleSeat.Driver);
            // Getting into the stored car and ticking once restores the engine and hazards from
            // the entry.
            host.Tick();
            Assert.True(car.EngineRunning && car.HazardLightsOn);
            car.Speed = 10;
            car.CurrentRPM = 0.5f;
            host.Tick();
            host.GoTo(50, 60, 0);
            host.Take();
            // track_tick is called directly, with a null sender, rather than through a timer.
            host.Script.track_tick(null, EventArgs.Empty);
            Assert.EndsWith("[screen] Car Tracked\n", host.Take());
            // One tick at speed 10 and RPM 0.5 took 0.3345 off the entry, 321 to 320.6655, and
            // after the move to y 60 the tracked position holds 60. Both checks read the entry
            // object that was passed to saveCarStore.
            Host.Near(321 - 10 * 2.23 * 0.005 * 3, entry.fuelLeft);
            Assert.Equal(60, entry.pos.Y);
        }
    }
}

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// With ENGDAMMULT1=2 and ENGDAMMULT2=3, the cases drain 0.008 per tick at speed 0, 0.669 at
    /// health 500, and 0.669 * 3 = 2.007 at health 250.
    /// </summary>
    [Theory]
    [InlineData(0, 0.8, 1000, 0.008)]
    [InlineData(10, 0.5, 500, 0.3345 * 2)]
    [InlineData(10, 0.5, 250, 0.3345 * 2 * 3)]
    public void DrainStandsOnRpmAloneAndGrowsWithEngineDamage(float speed, float rpm, float health, double perTick)
    {
        using (Host host = new Host("[OTHERSETTINGS]\nENGDAMMULT1=2\nENGDAMMULT2=3\n"))
        {
            Vehicle car = host.Enter("SULTAN");
            car.Speed = speed;
            car.CurrentRPM = rpm;
            car.EngineHealth = health;
            host.Tick();
            float first = host.Fuel();
            host.Tick(10);
            // Over ten ticks this comes to 0.08, 6.69 and 20.07.
            Host.Near(first - 10 * perTick, host.Fuel());
        }
    }

    [Fact]
    public void AtZeroFuelTheEngineStopsAndTheHazardsComeOnAndStaySoForRefuelling()
    {
        // ENGDAMMULT1=1000 makes the drain at health 500 large enough that four ticks use up the
        // tank.
        using (Host host = new Host("[OTHERSETTINGS]\nENGDAMMULT1=1000\n"))
        {
            host.GoTo(102, 200, 10);
            Vehicle car = host.Enter("SULTAN");
            host.Tick();
            host.Key(Keys.J);
            car.Speed = 10;
            car.CurrentRPM = 1;
            car.EngineHealth = 500;
            host.Tick(4);
            Assert.False(car.EngineRunning);
            Assert.True(car.HazardLightsOn);
            // An empty tank with the hazards on can still buy fuel, at 100 at this pump.
            Assert.Equal(100, host.BuyFuel());
        }
    }

    [Fact]
    public void TheMasterSwitchFreezesTheDrain()
    {
        using (Host host = new Host())
        {
            Vehicle car = host.Enter("SULTAN");
            car.Speed = 10;
            car.CurrentRPM = 0.5f;
            host.Tick();
            float first = host.Fuel();
            host.Key(Keys.O);
            host.Tick(5);
            host.Key(Keys.O);
            host.Tick();
            // Drain only happens on the last tick after O is pressed a second time, so the loss is
            // one tick's worth, 0.3345.
            Host.Near(first - 0.3345, host.Fuel());
        }
    }

    [Fact]
    public void RefuelRefusesInTheVehicleWithTheEngineOnTheWrongFuelTooLittleMoneyAndAFullTank()
    {
        using (Host host = new Host("[OTHERSETTINGS]\nREFUELAMT=1000\n"))
        {
            host.GoTo(102, 200, 10);
            host.Enter("SULTAN");
            host.Tick();
            host.Player.Money = 100000;
            // Each refusal is triggered in turn: the player is still in the vehicle, then the
            // engine is on (J), then the pump at 108 takes the other fuel type.
            host.Refuel();
            Assert.Contains("[screen] Must be outside vehicle", host.Take());
            host.Key(Keys.J);
            host.Me.LeaveVehicle();
            host.Refuel();
            Assert.Contains("[screen] Engine must be off", host.Take());
            // LastVehicle puts the player back in the same car so the engine can be switched off
            // again.
            host.Me.WarpIntoVehicle(host.Player.LastVehicle, VehicleSeat.Driver);
            host.Key(Keys.J);
            host.Me.LeaveVehicle();
            host.GoTo(108, 200, 10);
            host.Refuel();
            Assert.Contains("[screen] Wrong fuel type, this vehicle takes Petrol", host.Take());
            host.GoTo(102, 200, 10);
            host.Player.Money = 100;
            host.Refuel();
            // With only 100 money the refill is refused.
            Assert.Contains("[screen] Sorry not enough money: 100", host.Take());
            host.Player.Money = 100000;
            host.Refuel();
            host.Refuel();
            Assert.Contains("[screen] Tank Full!", host.Take());
            // Only 100 is charged across both presses, so the Tank Full press charges nothing.
            Assert.Equal(100000 - 100, host.Player.Money);
        }
    }

    [Fact]
    public void RescueWithoutMoneyChargesNothingAndIsReleasedPast50UnitsForTheNextCall()
    {
        using (Host host = new Host())
        {
            Vehicle car = host.Enter("SULTAN");
            host.Player.Money = 1000;
            host.Tick();
            host.Script.Dial("TOW 555 0100");
            Vehicle rescue = World.GetAllVehicles().Last();
            host.Take();
            host.Tick();
            // With exactly 1000 money the rescue prints no money, charges nothing and leaves the
            // engine off.
            Assert.Contains("[screen] no money", host.Take());
            Assert.Equal(1000, host.Player.Money);
            Assert.False(car.EngineRunning);
            // At 40 units from the car the rescue vehicle is kept; at 100 units past it, it is
            // removed.
            host.GoTo(car.Position.X + 40, 0, 0);
            host.Tick();
            Assert.True(rescue.Exists());
            host.GoTo(rescue.Position.X + 100, 0, 0);
            host.Tick();
            Assert.False(rescue.Exists());
            host.Player.Money = 1500;
            host.Script.Dial("TOW 555 0100");
            host.Tick();
            // After that, a new call with 1500 money is charged 1000 on its first tick.
            Assert.Equal(500, host.Player.Money);
        }
    }

    [Fact]
    public void TankerStationGoesPast20UnitsAndTheTankerPast100SoItCanBeCalledAgain()
    {
        using (Host host = new Host())
        {
            host.Enter("SULTAN");
            host.Tick();
            host.Script.Dial("MOB 738 9999");
            Vehicle tanker = World.GetAllVehicles().Last();
            host.GoTo(tanker.Position.X + 5, tanker.Position.Y, tanker.Position.Z);
            host.Tick();
            // At 5 units from the tanker a red checkpoint appears, and at 15 units nothing is
            // printed.
            Assert.Contains("[world] Red checkpoint", host.Take());
            host.GoTo(tanker.Position.X + 15, tanker.Position.Y, tanker.Position.Z);
            host.Tick();
            Assert.Equal("", host.Take());
            host.GoTo(tanker.Position.X + 25, tanker.Position.Y, tanker.Position.Z);
            host.Tick();
            string left = host.Take();
            // At 25 units the station is disabled and the horn line is printed, but the tanker
            // still exists until the player is 120 units away.
            Assert.Contains("disabled", left);
            Assert.Contains("[world] PACKER sounds its horn", left);
            Assert.True(tanker.Exists());
            host.GoTo(tanker.Position.X + 120, tanker.Position.Y, tanker.Position.Z);
            host.Tick();
            Assert.False(tanker.Exists());
            host.Script.Dial("MOB 738 9999");
            tanker = World.GetAllVehicles().Last();
            host.GoTo(tanker.Position.X + 5, tanker.Position.Y, tanker.Position.Z);
            host.Tick();
            // Once the first tanker is removed, dialling the same number again brings a new tanker
            // that offers fuel.
            Assert.Contains("[world] Red checkpoint", host.Take());
        }
    }

    [Fact]
    public void AddCarRefusesAListedModelAndAPlayerOnFoot()
    {
        using (Host host = new Host())
        {
            host.Enter("SULTAN");
            host.Tick();
            host.Script.RunConsoleCommand("addcar 0.2 0");
            // Both refusals are shown on screen: the model is already listed, then the player is
            // on foot.
            Assert.Contains("Sorry the vehicle already exists in the db", host.Frame());
            host.Me.LeaveVehicle();
            host.Script.RunConsoleCommand("addcar 0.2 0");
            Assert.Contains("You must be in a vehicle to use this", host.Frame());
            // The shipped list still has four cars, so neither refusal wrote to the file.
            Assert.Equal(4, XDocument.Load(host.Data + "carDB.xml").Root.Elements("Car").Count());
        }
    }
}
