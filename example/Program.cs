// A short host: it does the part of the game's script hook that creates the fuel script and calls
// it, on the stand-in in stubs/. Commands are read from standard input, one a line.
using System;
using System.Globalization;
using System.Windows.Forms;
using GTA;
using velbeRa;

static class Program
{
    static void Main(string[] args)
    {
        // The script builds its data paths from InstallFolder when it is constructed, so this is
        // set first; the first argument wins, otherwise the working directory is used.
        Game.InstallFolder = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
        // The player starts on foot at the origin, so vehicle commands fail until enter is run.
        Game.LocalPlayer = new Player(new Ped(Vector3.Zero));
        fuelMod script = new fuelMod();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // rest is the line without its first word, e.g. "  dial TOW 555 0100 " gives
                // words[0] dial and rest "TOW 555 0100", which is how dial and console get
                // multi-word arguments.
                Run(script, words, line.Trim().Substring(words[0].Length).Trim());
            }
            catch (Exception e)
            {
                // Bad numbers, missing words, unknown key names and vehicle commands given on foot
                // all end up here.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// InvariantCulture makes 1.5 parse the same under any locale.
    /// </summary>
    static float F(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Run(fuelMod script, string[] w, string rest)
    {
        Player player = Game.LocalPlayer;
        Ped me = player.Character;
        // Read once before the switch; on foot it is null, so drive and damage throw to Main's
        // handler, while where checks for it.
        Vehicle car = me.CurrentVehicle;
        switch (w[0])
        {
            case "enter":
                // With a model name, a new vehicle is spawned at the player and entered; without
                // one, the player goes back into LastVehicle.
                me.WarpIntoVehicle(w.Length > 1 ? World.CreateVehicle(new Model(w[1]), me.Position) : player.LastVehicle, VehicleSeat.Driver);
                break;
            case "exit": me.LeaveVehicle(); break;
            case "drive": car.Speed = F(w[1]); car.CurrentRPM = F(w[2]); break;
            case "damage": car.EngineHealth = F(w[1]); break;
            case "goto": me.Position = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
            case "money": player.Money = int.Parse(w[1]); break;
            case "tick":
                // tick N raises Tick N times, or once when no count is given; zero or a negative
                // count raises none.
                for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--) script.RaiseTick();
                break;
            case "key": script.RaiseKeyDown(Key(w[1])); break;
            case "hold": script.HoldKey(Key(w[1])); break;
            case "release": script.ReleaseKey(Key(w[1])); break;
            case "dial":
                if (!script.Dial(rest)) Console.WriteLine("no answer from " + rest);
                break;
            case "console":
                if (!script.RunConsoleCommand(rest)) Console.WriteLine("unknown command: " + rest);
                break;
            case "frame": script.RaisePerFrameDrawing(); break;
            case "where":
                Console.WriteLine("player at " + me.Position + ", money " + player.Money);
                if (car != null)
                    Console.WriteLine("in " + car.Name + ": speed " + car.Speed + ", rpm " + car.CurrentRPM + ", health " + car.EngineHealth
                        + ", engine " + (car.EngineRunning ? "on" : "off") + ", hazards " + (car.HazardLightsOn ? "on" : "off"));
                foreach (Vehicle v in World.GetAllVehicles())
                    Console.WriteLine("  " + v.Name + " at " + v.Position + ", engine " + (v.EngineRunning ? "on" : "off") + ", hazards " + (v.HazardLightsOn ? "on" : "off"));
                break;
            default: Console.WriteLine("unknown: " + w[0]); break;
        }
    }

    /// <summary>A key such as H, or with modifiers, such as H,Shift.</summary>
    static Keys Key(string text) { return (Keys)Enum.Parse(typeof(Keys), text, true); }
}
