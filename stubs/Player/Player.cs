// Stand-in for the engine's player: the program that starts the game. It registers the two scenes
// and the Resources assets, loads scene 0, and runs frames while reading typed commands, one per
// line, from standard input or from a file given as argument; PlayerPrefs are kept in the file
// named by --prefs (rigby.prefs by default).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace StandIn
{
    public static class Player
    {
        const string Usage = "commands: frames N | tap X Y | hold X Y | release | key NAME | click NAME [ARG] | focus true|false | show [NAME] | prefs | gui | quit";

        public static void Boot(string prefsPath)
        {
            Engine.Reset();
            PlayerPrefs.path = prefsPath;
            Assets.Register();
            Engine.RegisterScene(0, Scenes.Menu);
            Engine.RegisterScene(1, Scenes.Game);
            Engine.LoadFirstScene(0);
        }

        static int Main(string[] args)
        {
            string prefs = "rigby.prefs";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else script = args[i];
            }
            TextReader input = script != null ? File.OpenText(script) : Console.In;
            Boot(prefs);
            Engine.Log(Usage);
            string line;
            // Frames advance only when a command calls Engine.Frame, unlike Unity's player, which
            // runs them continuously on its own clock.
            while ((line = input.ReadLine()) != null)
            {
                if (script != null || Console.IsInputRedirected) Engine.Log("> " + line);
                if (!Execute(line)) break;
            }
            return 0;
        }

        /// <summary>Runs one command; false once the player quits.</summary>
        public static bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "frames":
                        for (int i = int.Parse(rest, CultureInfo.InvariantCulture); i > 0; i--) Engine.Frame();
                        break;
                    case "tap":
                        Touch(rest);
                        Input.TouchUp();
                        Engine.Frame();
                        break;
                    case "hold":
                        Touch(rest);
                        break;
                    case "release":
                        Input.TouchUp();
                        Engine.Frame();
                        break;
                    case "key":
                        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
                        // A web view in front takes the back key, as on the device.
                        UniWebView page = key == KeyCode.Escape ? Array.Find(UnityEngine.Object.FindObjectsOfType<UniWebView>(), w => w.Shown) : null;
                        if (page != null) page.SendMessage("OnClick", "back");
                        else Input.PressKey(key);
                        Engine.Frame();
                        if (page == null) Input.ReleaseKey(key);
                        Engine.Frame();
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "focus":
                        Engine.Broadcast("OnApplicationFocus", bool.Parse(rest));
                        break;
                    case "show":
                        Show(rest);
                        break;
                    case "prefs":
                        foreach (KeyValuePair<string, string> kv in PlayerPrefs.All()) Engine.Log(kv.Key + " = " + kv.Value);
                        break;
                    case "gui":
                        foreach (string drawn in Engine.Gui) Engine.Log(drawn);
                        break;
                    case "quit":
                        Engine.Broadcast("OnApplicationQuit", null);
                        PlayerPrefs.Save();
                        return false;
                    default:
                        Engine.Log(Usage);
                        break;
                }
            }
            catch (FormatException) { Engine.Log(Usage); }
            catch (ArgumentException) { Engine.Log(Usage); }
            return true;
        }

        /// <summary>A touch at a screen point (x from the left, y from the bottom), down for a frame.</summary>
        static void Touch(string point)
        {
            string[] xy = point.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Input.TouchDown(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            Engine.Frame();
        }

        /// <summary>Clicks the active object of that name, as a touch on it does: its collider must
        /// take touches, and no active child's collider may cover it (the front-most one takes them).</summary>
        static void Click(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            GameObject go = parts.Length > 0 ? GameObject.Find(parts[0]) : null;
            if (go == null) { Engine.Log("[click] no active object named " + rest); return; }
            if (go.collider != null && !go.collider.enabled) { Engine.Log("[click] " + parts[0] + " takes no touches"); return; }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf && child.collider != null && child.collider.enabled)
                { Engine.Log("[click] " + parts[0] + " is covered by " + child.name + ", which takes the touch"); return; }
            go.SendMessage("OnClick", parts.Length > 1 ? parts[1] : null);
        }

        static void Show(string name)
        {
            if (name == "")
            {
                foreach (GameObject root in Engine.Roots()) Show(root, 0);
                return;
            }
            GameObject go = GameObject.Find(name);
            if (go == null) Engine.Log("[show] no active object named " + name);
            else Show(go, 0);
        }

        static void Show(GameObject go, int depth)
        {
            if (!go.activeSelf) return;
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            if (go.tag != "Untagged") line.Append(" [").Append(go.tag).Append(']');
            Vector3 p = go.transform.position;
            line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", p.x, p.y));
            UILabel label = go.GetComponent<UILabel>();
            if (label != null) line.Append(" label \"").Append(label.text).Append('"').Append(label.enabled ? "" : " hidden");
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
                line.Append(string.Format(CultureInfo.InvariantCulture, " sprite {0} alpha {1:0.##} fill {2:0.##}{3}", sprite.spriteName, sprite.alpha, sprite.fillAmount, sprite.enabled ? "" : " hidden"));
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null) line.Append(" text \"").Append(text.text).Append('"');
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null) line.Append(audio.isPlaying ? " playing" : " stopped").Append(audio.mute ? " muted" : "");
            Camera camera = go.GetComponent<Camera>();
            if (camera != null && !camera.enabled) line.Append(" camera off");
            Engine.Log(line.ToString());
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
        }
    }
}
