// Creates the fuel script the way the game's script hook does, on the stand-in, in a temporary
// install folder holding a copy of scripts/, and drives it; what it prints is kept for the tests.
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GTA;
using velbeRa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class Host : IDisposable
{
    public readonly string Data;
    readonly string folder = Path.Combine(Path.GetTempPath(), "fuelMod" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public fuelMod Script;

    /// <summary>settings: the text of scripts/velbeRa.net.ini, if any.</summary>
    public Host(string settings = null)
    {
        Data = Path.Combine(folder, "scripts/fuelModData/");
        foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scripts"), "*", SearchOption.AllDirectories))
        {
            string copy = folder + file.Substring(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/').Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        if (settings != null) File.WriteAllText(Path.Combine(folder, "scripts/velbeRa.net.ini"), settings);
        Console.SetOut(output);
        GTA.Game.InstallFolder = folder;
        GTA.Game.LocalPlayer = new Player(new Ped(Vector3.Zero));
        Restart();
    }

    public void Restart() { Script = new fuelMod(); }

    public Player Player { get { return GTA.Game.LocalPlayer; } }
    public Ped Me { get { return Player.Character; } }

    /// <summary>What was printed since the last call.</summary>
    public string Take()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public void Tick(int count = 1) { for (int i = 0; i < count; i++) Script.RaiseTick(); }
    public void Key(Keys key) { Script.RaiseKeyDown(key); }
    public void GoTo(float x, float y, float z) { Me.Position = new Vector3(x, y, z); }

    public Vehicle Enter(string model)
    {
        Vehicle vehicle = World.CreateVehicle(new Model(model), Me.Position);
        Me.WarpIntoVehicle(vehicle, VehicleSeat.Driver);
        return vehicle;
    }

    /// <summary>The refuel key held for one tick.</summary>
    public void Refuel()
    {
        Script.HoldKey(Keys.R);
        Tick();
        Script.ReleaseKey(Keys.R);
    }

    /// <summary>Out of the vehicle with 1000 money, the refuel key held for one tick: what it cost.</summary>
    public int BuyFuel()
    {
        Me.LeaveVehicle();
        Player.Money = 1000;
        Refuel();
        return 1000 - Player.Money;
    }

    public string Frame()
    {
        Take();
        Script.RaisePerFrameDrawing();
        return Take();
    }

    /// <summary>Read off the fuel needle: its angle is -fuel * pi / fuelMult (1000 in the shipped skin).</summary>
    public float Fuel()
    {
        Match needle = Regex.Match(Frame(), @"centre 0\.08, 0\.89 turned (\S+)");
        return -float.Parse(needle.Groups[1].Value, CultureInfo.InvariantCulture) * 1000 / (float)Math.PI;
    }

    public static void Near(double expected, double actual) { Assert.InRange(actual, expected - 0.01, expected + 0.01); }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}
