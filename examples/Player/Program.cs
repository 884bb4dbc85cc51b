// The start: plays the Unity player's part. It builds the scene named on the command line, then
// reads commands from standard input, one a line, and prints the log as it goes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "GameMenuScene";
            if (!Scenes.Known(scene))
            {
                Console.Error.WriteLine("Unknown scene " + scene + "; the scenes are " + string.Join(", ", Scenes.Names));
                return 2;
            }
            Host.Logged += line => Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
            Session session = new Session(Console.Out);
            session.Load(scene);
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                if (command.Trim() == "quit") break;
                session.Execute(command);
            }
            return 0;
        }
    }

    /// <summary>One run of the player: the scene in play and the commands that drive it.</summary>
    public class Session
    {
        readonly TextWriter output;
        public string Scene;

        public Session(TextWriter output) { this.output = output; }

        public void Load(string scene)
        {
            Scene = scene;
            Time.timeScale = 1;
            Host.ClearScene();
            Scenes.Build(scene);
            output.WriteLine("scene " + scene);
            Frame();
        }

        /// <summary>One frame; a level that a script asked for, and the player knows, is loaded after it.</summary>
        public void Frame()
        {
            Host.Frame();
            string asked = Host.LevelAsked;
            if (asked != null && Scenes.Known(asked)) Load(asked);
        }

        public void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Host.FrameLength));
            for (int i = 0; i < frames; i++) Frame();
        }

        public void Execute(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            float X(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
            switch (w[0])
            {
                case "click": Host.MouseDown(X(1), X(2)); Frame(); Host.MouseUp(X(1), X(2)); Frame(); break;
                case "down": Host.MouseDown(X(1), X(2)); Frame(); break;
                case "move": Host.MouseMove(X(1), X(2)); Frame(); break;
                case "up": Host.MouseUp(X(1), X(2)); Frame(); break;
                case "hold": Host.KeyDown(w[1]); Frame(); break;
                case "release": Host.KeyUp(w[1]); Frame(); break;
                case "key": Host.KeyDown(w[1]); Frame(); Host.KeyUp(w[1]); break;
                case "wait": Wait(X(1)); break;
                case "screen": foreach (string s in Screen()) output.WriteLine(s); break;
                case "state": foreach (string s in State()) output.WriteLine(s); break;
                case "option": new MessageOpenOption(int.Parse(w[1])); Frame(); break;
                // The main menu's other buttons, sent to the options screen as that menu would.
                case "facebook": Options().SendMessage("_OpenFaceBook"); Frame(); break;
                case "twitter": Options().SendMessage("TwitterPost"); Frame(); break;
                case "mail": Options().SendMessage("EMailUpdate"); Frame(); break;
                case "friends": new MessageOpenOption(1); Options().recordIdx = 1; Frame(); break;
                default: output.WriteLine("unknown command " + w[0]); break;
            }
        }

        static OptionScript Options() { return (OptionScript)UnityEngine.Object.FindObjectOfType(typeof(OptionScript)); }

        /// <summary>
        /// What was drawn in the last frame: the GUI, the screen textures and texts, the visible sprites,
        /// the objects whose renderer is on, and the main camera.
        /// </summary>
        public static string[] Screen()
        {
            var sprites = Scenes.SpriteManagers().SelectMany(m => m.sprites).Where(s => !s.hidden)
                .Select(s => "Sprite " + s.client.name + " uv=" + s.lowerLeftUV + " size=" + new Vector2(s.width, s.height) + " color=" + s.color);
            var world = UnityEngine.Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().Where(r => r.enabled)
                .Select(r => "Object " + r.name + " at " + r.transform.position);
            var camera = Camera.main ? new[] { "Camera " + Camera.main.name + " at " + Camera.main.transform.position } : new string[0];
            return Host.Drawn.Concat(sprites).Concat(world).Concat(camera).ToArray();
        }

        /// <summary>Config and GameGlobal, a field a line.</summary>
        public static string[] State()
        {
            return Fields(typeof(Config), null, "Config.").Concat(Fields(typeof(GameGlobal), null, "GameGlobal.")).ToArray();
        }

        static string[] Fields(Type type, object owner, string prefix)
        {
            BindingFlags flags = (owner == null ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public;
            return type.GetFields(flags).SelectMany(f =>
            {
                object v = f.GetValue(owner);
                if (v is Array a && a.Length > 0 && !a.GetValue(0).GetType().IsPrimitive)
                    return Enumerable.Range(0, a.Length).SelectMany(i => Fields(a.GetValue(i).GetType(), a.GetValue(i), prefix + f.Name + "[" + i + "].")).ToArray();
                if (v is Array arr) return new[] { prefix + f.Name + " = " + string.Join(",", arr.Cast<object>()) };
                if (v != null && !(v is string) && v.GetType().IsClass) return Fields(v.GetType(), v, prefix + f.Name + ".");
                return new[] { prefix + f.Name + " = " + v };
            }).ToArray();
        }
    }
}
