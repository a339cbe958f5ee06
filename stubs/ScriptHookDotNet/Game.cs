// Stand-in of the game's .NET script hook, not the real one: a small world of a player, peds and
// vehicles that the host sets up and moves, and that scripts read and change. What the game would
// show (console, on-screen text, blips, checkpoints, sounds) is printed as a line on standard output.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using GTA.@base;

namespace GTA
{
    public static class Game
    {
        static readonly GameConsole console = new GameConsole();

        /// <summary>Set by the host.</summary>
        public static string InstallFolder { get; set; }
        /// <summary>Milliseconds; moved on by the host.</summary>
        public static int GameTime { get; set; }
        /// <summary>Set by the host.</summary>
        public static Player LocalPlayer { get; set; }
        public static GameConsole Console { get { return console; } }

        public static void DisplayText(string text) { Print("screen", text); }

        internal static void Print(string kind, string text) { System.Console.WriteLine("[" + kind + "] " + text); }
        internal static string Format(float value) { return value.ToString("0.#####", CultureInfo.InvariantCulture); }
    }

    public class GameConsole
    {
        public void Print(string text) { Game.Print("console", text); }
    }

    public class Player
    {
        public Player(Ped character) { Character = character; }

        public Ped Character { get; private set; }
        public int Money { get; set; }
        /// <summary>The vehicle the character last sat in, kept after leaving it.</summary>
        public Vehicle LastVehicle { get { return Character.lastVehicle; } }
    }

    public enum Gender { Male, Female }
    public enum VehicleSeat { Driver }

    public class Ped : HandleObject
    {
        Vector3 position;
        internal Vehicle lastVehicle;

        public Ped(Vector3 position)
        {
            this.position = position;
            Task = new PedTasks(this);
        }

        /// <summary>Its vehicle's while seated; setting it moves the vehicle too.</summary>
        public Vector3 Position
        {
            get { return CurrentVehicle != null ? CurrentVehicle.Position : position; }
            set { position = value; if (CurrentVehicle != null) CurrentVehicle.Position = value; }
        }

        public Vehicle CurrentVehicle { get; private set; }
        public PedTasks Task { get; private set; }

        public bool isInVehicle() { return CurrentVehicle != null; }

        /// <summary>Host side, and the warp task.</summary>
        public void WarpIntoVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            CurrentVehicle = vehicle;
            lastVehicle = vehicle;
        }

        /// <summary>Host side: the ped stands where the vehicle is.</summary>
        public void LeaveVehicle()
        {
            position = CurrentVehicle.Position;
            CurrentVehicle = null;
        }
    }

    public class PedTasks
    {
        readonly Ped ped;

        internal PedTasks(Ped ped) { this.ped = ped; }

        /// <summary>The tasks are carried out at once.</summary>
        public void PerformSequence(TaskSequence sequence)
        {
            foreach (Action<Ped> task in sequence.tasks) task(ped);
        }

        /// <summary>Tasks end as they are performed, so none is left to clear.</summary>
        public void ClearAllImmediately() { }

        public void Die() { Game.Print("world", "a driver dies"); }
    }

    public class TaskSequence
    {
        internal readonly List<Action<Ped>> tasks = new List<Action<Ped>>();

        public TaskSequence() { AddTask = new SequenceTasks(tasks); }

        public SequenceTasks AddTask { get; private set; }
    }

    public class SequenceTasks
    {
        readonly List<Action<Ped>> tasks;

        internal SequenceTasks(List<Action<Ped>> tasks) { this.tasks = tasks; }

        public void WarpIntoVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            tasks.Add(ped => ped.WarpIntoVehicle(vehicle, seat));
        }

        /// <summary>The stand-in of the game's driving: the vehicle is put at its target.</summary>
        public void DriveTo(Vehicle vehicle, Vector3 target, float speed, bool obeyTrafficLaws, bool allowShortcuts)
        {
            tasks.Add(ped => vehicle.Position = target);
        }

        /// <summary>Cruising leaves the vehicle where it is.</summary>
        public void CruiseWithVehicle(Vehicle vehicle, float speed, bool obeyTrafficLaws) { }
    }

    public class Vehicle : HandleObject
    {
        public Vehicle(Model model, Vector3 position)
        {
            Model = model;
            Position = position;
            EngineHealth = 1000;
        }

        public Model Model { get; private set; }
        public string Name { get { return Model.Name; } }
        public Vector3 Position { get; set; }
        public float Speed { get; set; }
        /// <summary>0 to 1; set by the host.</summary>
        public float CurrentRPM { get; set; }
        public float EngineHealth { get; set; }
        public bool EngineRunning { get; set; }
        public bool HazardLightsOn { get; set; }
        public bool CanBeDamaged { get; set; }

        public void Explode()
        {
            exists = false;
            Game.Print("world", Name + " explodes");
        }

        public void SoundHorn(int duration) { Game.Print("world", Name + " sounds its horn"); }
        public void AttachBlip() { Game.Print("world", "blip on " + Name); }

        public override string ToString() { return Name; }
    }

    public class Model
    {
        /// <summary>The hash is Jenkins' one-at-a-time hash of the lowercase name.</summary>
        public Model(string name)
        {
            Name = name;
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            Hash = unchecked((int)hash);
        }

        public string Name { get; private set; }
        public int Hash { get; private set; }
    }

    public static class World
    {
        static readonly List<Vehicle> vehicles = new List<Vehicle>();

        public static Vehicle CreateVehicle(Model model, Vector3 position)
        {
            Vehicle vehicle = new Vehicle(model, position);
            vehicles.Add(vehicle);
            Game.Print("world", model.Name + " at " + position);
            return vehicle;
        }

        public static Ped CreatePed(Vector3 position, Gender gender) { return new Ped(position); }

        /// <summary>Every point counts as a street here.</summary>
        public static Vector3 GetNextPositionOnStreet(Vector3 position) { return position; }

        public static Vehicle[] GetAllVehicles() { return vehicles.FindAll(v => v.Exists()).ToArray(); }
    }

    public struct Vector3
    {
        static readonly Random random = new Random();

        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }

        public float DistanceTo(Vector3 other)
        {
            float x = X - other.X, y = Y - other.Y, z = Z - other.Z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>A random point on the same level, within radius.</summary>
        public Vector3 Around(float radius)
        {
            double angle = random.NextDouble() * 2 * Math.PI, distance = radius * Math.Sqrt(random.NextDouble());
            return new Vector3(X + (float)(distance * Math.Cos(angle)), Y + (float)(distance * Math.Sin(angle)), Z);
        }

        public override string ToString() { return Game.Format(X) + ", " + Game.Format(Y) + ", " + Game.Format(Z); }
    }

    public enum BlipIcon { World_Store }

    public class Blip
    {
        Vector3 position;

        public static Blip AddBlip(Vector3 position)
        {
            Game.Print("world", "blip at " + position);
            return new Blip { position = position };
        }

        public string Name { get; set; }
        public BlipIcon Icon { get; set; }
        public bool ShowOnlyWhenNear { get; set; }

        public void Delete() { Game.Print("world", "blip at " + position + " deleted"); }
    }

    public class Checkpoint
    {
        bool visible;

        public Color Color { get; set; }
        public float Diameter { get; set; }
        public Vector3 Position { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value) Game.Print("world", Color.Name + " checkpoint, diameter " + Game.Format(Diameter) + ", at " + Position);
            }
        }

        public void Disable()
        {
            visible = false;
            Game.Print("world", "checkpoint at " + Position + " disabled");
        }
    }
}

namespace GTA.@base
{
    public abstract class HandleObject
    {
        protected bool exists = true;

        public bool Exists() { return exists; }

        public void NoLongerNeeded() { Game.Print("world", this + " no longer needed"); }
    }
}
