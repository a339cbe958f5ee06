// Stand-in of the game's .NET script hook, not the real one: the script base class, its settings,
// events and bindings, written from what the fuel script calls. The members marked "host side"
// are how a host program (example/, tests/) drives a script, as the game would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GTA
{
    public delegate void PhoneDialDelegate();
    public delegate void ConsoleCommandDelegate(ParameterCollection parameter);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void GraphicsEventHandler(object sender, GraphicsEventArgs e);

    public class Script
    {
        readonly Dictionary<string, PhoneDialDelegate> phoneNumbers = new Dictionary<string, PhoneDialDelegate>();
        readonly Dictionary<string, ConsoleCommandDelegate> consoleCommands = new Dictionary<string, ConsoleCommandDelegate>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<Keys> heldKeys = new HashSet<Keys>();
        SettingsFile settings;

        public int Interval { get; set; }
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event GraphicsEventHandler PerFrameDrawing;

        /// <summary>Read from InstallFolder/scripts/(the script assembly's name).ini.</summary>
        public SettingsFile Settings
        {
            get
            {
                if (settings == null)
                    settings = new SettingsFile(Path.Combine(Game.InstallFolder, "scripts", GetType().Assembly.GetName().Name + ".ini"));
                return settings;
            }
        }

        public Player Player { get { return Game.LocalPlayer; } }

        public void BindPhoneNumber(string number, PhoneDialDelegate handler) { phoneNumbers[number] = handler; }
        public void BindConsoleCommand(string name, ConsoleCommandDelegate handler, string help) { consoleCommands[name] = handler; }
        public bool isKeyPressed(Keys key) { return heldKeys.Contains(key); }

        /// <summary>Host side: game time moves on by Interval, then Tick is raised.</summary>
        public void RaiseTick()
        {
            Game.GameTime += Interval;
            if (Tick != null) Tick(this, EventArgs.Empty);
        }

        /// <summary>Host side.</summary>
        public void RaiseKeyDown(Keys keyWithModifiers)
        {
            if (KeyDown != null) KeyDown(this, new KeyEventArgs(keyWithModifiers));
        }

        /// <summary>Host side: a key held down until ReleaseKey, as isKeyPressed sees it.</summary>
        public void HoldKey(Keys key) { heldKeys.Add(key); }
        public void ReleaseKey(Keys key) { heldKeys.Remove(key); }

        /// <summary>Host side: false when nothing answers the number.</summary>
        public bool Dial(string number)
        {
            PhoneDialDelegate handler;
            if (!phoneNumbers.TryGetValue(number, out handler)) return false;
            handler();
            return true;
        }

        /// <summary>Host side: a typed console line, the command and its arguments split by spaces.</summary>
        public bool RunConsoleCommand(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ConsoleCommandDelegate handler;
            if (words.Length == 0 || !consoleCommands.TryGetValue(words[0], out handler)) return false;
            handler(new ParameterCollection(words.Skip(1).ToArray()));
            return true;
        }

        /// <summary>Host side: one frame's drawing.</summary>
        public void RaisePerFrameDrawing()
        {
            if (PerFrameDrawing != null) PerFrameDrawing(this, new GraphicsEventArgs(new Graphics()));
        }
    }

    /// <summary>An ini file of [SECTION] headers and NAME=VALUE lines; an absent file or key gives the default.</summary>
    public class SettingsFile
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public SettingsFile(string path)
        {
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (equals > 0)
                    values[section + "/" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        string Get(string name, string section)
        {
            string value;
            return values.TryGetValue(section + "/" + name, out value) ? value : null;
        }

        public string GetValueString(string name, string section, string defaultValue)
        {
            return Get(name, section) ?? defaultValue;
        }

        public int GetValueInteger(string name, string section, int defaultValue)
        {
            string value = Get(name, section);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public float GetValueFloat(string name, string section, float defaultValue)
        {
            string value = Get(name, section);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public bool GetValueBool(string name, string section, bool defaultValue)
        {
            string value = Get(name, section);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public Keys GetValueKey(string name, string section, Keys defaultValue)
        {
            string value = Get(name, section);
            return value == null ? defaultValue : (Keys)Enum.Parse(typeof(Keys), value, true);
        }
    }

    /// <summary>The arguments typed after a console command.</summary>
    public class ParameterCollection
    {
        readonly string[] words;

        public ParameterCollection(string[] words) { this.words = words; }

        public string ToString(int index) { return words[index]; }
        public int ToInteger(int index) { return int.Parse(words[index], CultureInfo.InvariantCulture); }
        public float ToFloat(int index) { return float.Parse(words[index], CultureInfo.InvariantCulture); }
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Keys keyWithModifiers)
        {
            KeyWithModifiers = keyWithModifiers;
            Key = keyWithModifiers & Keys.KeyCode;
        }

        public Keys Key { get; private set; }
        public Keys KeyWithModifiers { get; private set; }
    }

    public class GraphicsEventArgs : EventArgs
    {
        public GraphicsEventArgs(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; private set; }
    }

    /// <summary>Declared by scripts only.</summary>
    public class Timer
    {
    }
}
