using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Does Unity's part for one game: builds its scenes in code and runs them frame by frame from typed commands.
    public class Session
    {
        readonly TextWriter output;

        public Session(string game, TextWriter output)
        {
            this.output = output;
            Engine.Out = output;
            Application.bundleIdentifier = Scenes.Identifier(game);
            SystemInfo.deviceUniqueIdentifier = "stand-in-phone-0001";
            AndroidJavaObject.installedPackages.Add(Scenes.Identifier("astronaut"));
            AndroidJavaObject.installedPackages.Add(Scenes.Identifier("grandma"));
            // The stand-in service already holds one player's account, to log in with.
            PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest { Username = "player1", Email = "player1@example.com", Password = "secret1" }, null, null);
            UnityEngine.Random.InitState(7);
            if (Scenes.Games[game].landscape) (Engine.screenWidth, Engine.screenHeight) = (1920, 1080);
            Engine.RegisterScene(1, () => Scenes.Game(game));
            Engine.Build(Scenes.Loading);
        }

        static void Frames(int n) { for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame(); }

        // The finger down at viewport point x y for n frames, then lifted for one.
        static void Press(float x, float y, int n)
        {
            Engine.SetPointer(x, y);
            Engine.SetMouse(0, true);
            Frames(n);
            Engine.SetMouse(0, false);
            Frames(1);
        }

        // The finger down at the centre moves by dx viewport widths over n frames, then lifts. After each
        // frame of the move, the drag event of the scroll container shown runs, as the event system calls it.
        static void Drag(float dx, int n)
        {
            Engine.SetPointer(0.5f, 0.5f);
            Engine.SetMouse(0, true);
            Frames(1);
            for (int i = 1; i <= n && !Engine.quit; i++)
            {
                Engine.SetPointer(0.5f + dx * i / n, 0.5f);
                Frames(1);
                foreach (var drag in Scenes.drags.Where(d => d.Key && d.Key.activeInHierarchy)) Engine.Guard(drag.Value.Invoke);
            }
            Engine.SetMouse(0, false);
            Frames(1);
        }

        // One command; false once the program should stop.
        public bool Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            int Count(int at, int otherwise) => words.Length > at ? int.Parse(words[at]) : otherwise;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "frames":
                    Frames(Count(1, 1));
                    break;
                case "hold":
                    Press(0.5f, 0.5f, Count(1, 1));
                    break;
                case "tap":
                    bool at = words.Length > 2;
                    Press(at ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0.5f, at ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0.5f, 1);
                    break;
                case "drag" when words.Length > 1:
                    Drag(float.Parse(words[1], CultureInfo.InvariantCulture), Count(2, 10));
                    break;
                case "key" when words.Length > 1 && Enum.TryParse(words[1], out KeyCode key):
                    Engine.SetKey(key, true);
                    Frames(Count(2, 1));
                    Engine.SetKey(key, false);
                    Frames(1);
                    break;
                case "click" when words.Length > 1:
                    Click(words[1]);
                    break;
                case "type" when words.Length > 1:
                    var field = Find<InputField>(words[1]);
                    if (field == null) output.WriteLine("No input field " + words[1]);
                    else
                    {
                        field.text = string.Join(" ", words.Skip(2));
                        Engine.Guard(() => field.onEndEdit.Invoke(field.text));
                    }
                    break;
                case "network" when words.Length > 1:
                    PlayFabClientAPI.offline = words[1] == "off";
                    break;
                case "show":
                    Show();
                    break;
                default:
                    output.WriteLine("Commands: frames N, hold N, tap [X Y], drag X [N], key NAME [N], click NAME, type NAME TEXT, network on|off, show, quit");
                    break;
            }
            return !Engine.quit;
        }

        static T Find<T>(string name) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

        void Click(string name)
        {
            var button = Find<Button>(name);
            var toggle = Find<Toggle>(name);
            if (button != null && button.interactable && button.enabled) Engine.Guard(button.onClick.Invoke);
            else if (toggle != null && toggle.interactable) Engine.Guard(() => toggle.isOn = !toggle.isOn);
            else output.WriteLine("No active button " + name);
        }

        // Shown: active, not under a canvas that is switched off nor a group faded out.
        static bool Shown(Component c) =>
            c.gameObject.activeInHierarchy && c.GetComponentInParent<Canvas>()?.enabled != false && c.GetComponentInParent<CanvasGroup>()?.alpha != 0;

        void Show()
        {
            output.WriteLine("screens: " + string.Join(", ", Scenes.screens.Where(s => s && Shown(s.transform)).Select(s => s.name)));
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Shown(t)))
                output.WriteLine("  " + text.name + ": " + text.text);
            // What the game camera, the scene's only camera, sees, at the viewport point that `tap` aims at:
            // one whose centre is out of view is named at the nearest point on the screen, still on it.
            var camera = UnityEngine.Object.FindObjectOfType<CameraController>()?.GetComponent<Camera>();
            if (camera != null)
                foreach (var r in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.isVisible))
                {
                    Vector3 at = camera.WorldToViewportPoint(r.transform.position);
                    output.WriteLine(FormattableString.Invariant($"  {r.name} at {Mathf.Clamp01(at.x):F2} {Mathf.Clamp01(at.y):F2}"));
                }
            var subgame = UnityEngine.Object.FindObjectOfType<Subgame>();
            if (subgame != null) output.WriteLine("score: " + subgame.score);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1 || !Scenes.Games.ContainsKey(args[0]))
            {
                Console.WriteLine("Usage: dotnet run --project host -- <" + string.Join("|", Scenes.Games.Keys) + ">");
                return 1;
            }
            var session = new Session(args[0], Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!session.Run(line)) break;
            }
            return 0;
        }
    }
}
