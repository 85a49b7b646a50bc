// The Unity player's part (the host) and the program's start: the project's input settings, the scenes
// built when they load, the login server, the game servers in host mode, the user's actions read from
// standard input, and the screen (Debug.Log lines and each Text whose content changed).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static KombatKarlHost.Build;

namespace KombatKarlHost
{
    public static class Host
    {
        static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
        public static bool print;

        /// <summary>A new world: input settings, the login server, then LoginMenu loaded.</summary>
        public static void Start()
        {
            Engine.Reset();
            shown.Clear();
            Input.buttons = new Dictionary<string, KeyCode> { { "Jump", KeyCode.Space }, { "Fire3", KeyCode.LeftShift }, { "sleft", KeyCode.Q }, { "sright", KeyCode.E } };
            Input.keyAxes = new Dictionary<string, KeyCode[]> { { "Horizontal", new[] { KeyCode.A, KeyCode.D } }, { "Vertical", new[] { KeyCode.S, KeyCode.W } } };
            foreach (int layer in new[] { LocalWeapon, HitBox, ShieldLayer, PickupLayer, LocalHitBox })
                Physics.IgnoreLayerCollision(PlayerLayer, layer);
            foreach (int layer in new[] { LocalWeapon, HitBox, ShieldLayer, LocalHitBox })
                Physics.IgnoreLayerCollision(IgnoreRaycast, layer);
            SceneManager.sceneLoaded += Loaded;
            Menus.LoginServer();
            SceneManager.LoadScene("LoginMenu");
            Frame();
        }

        static void Loaded(Scene scene, LoadSceneMode mode)
        {
            NetworkMan server = null;
            Engine.Build(() =>
            {
                if (scene.name == "LoginMenu") Menus.LoginMenu();
                if (scene.name == "MainMenu") Menus.MainMenu();
                if (scene.name == "Loading") Menus.Loading();
                if (scene.name == "KombatKarl") server = Arena.KombatKarl();
            });
            if (server != null) server.StartupServer();
        }

        public static void Frame()
        {
            Engine.Step();
            if (!print) return;
            foreach (Text t in Engine.All<Text>())
            {
                string old, now = t.enabled ? t.text : "";
                if (shown.TryGetValue(t, out old) ? old == now : now == "") continue;
                shown[t] = now;
                if (now != "") Console.WriteLine(t.name + ": " + now);
            }
        }

        /// <summary>One action of the user: key K, hold K, release K, mouse B, axis NAME V, type TEXT,
        /// click NAME, slider NAME V, wait S. Each runs a frame at least.</summary>
        public static void Act(string line)
        {
            string[] w = line.Trim().Split(' ');
            string rest = line.Trim().Substring(w[0].Length).Trim();
            string last = w[w.Length - 1], head = rest.Substring(0, Math.Max(0, rest.Length - last.Length)).Trim();
            switch (w[0])
            {
                case "key": Input.Press(Key(rest)); Frame(); Input.Release(Key(rest)); break;
                case "hold": Input.Press(Key(rest)); break;
                case "release": Input.Release(Key(rest)); break;
                case "mouse": Input.PressMouse(int.Parse(rest)); Frame(); Input.ReleaseMouse(int.Parse(rest)); break;
                case "axis": Input.SetAxis(head, Num(last)); break;
                case "type": if (InputField.Focused != null) InputField.Focused.text += rest; break;
                case "click": Find<Button>(rest).onClick.Invoke(); break;
                case "slider": Find<Slider>(head).value = Num(last); break;
                case "wait":
                    for (int i = (int)Math.Round(Num(rest) / Engine.FrameTime); i > 1 && !Engine.quit; i--) Frame();
                    break;
                default: throw new ArgumentException("unknown action: " + line);
            }
            Frame();
        }

        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static T Find<T>(string name) where T : Component
        {
            foreach (T c in Engine.All<T>()) if (c.name == name && ((Behaviour)(Component)c).enabled) return c;
            throw new ArgumentException("no " + typeof(T).Name + " named " + name);
        }

        static void Main()
        {
            print = true;
            Start();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
                if (line.Trim() != "") Act(line);
        }
    }
}
