using System.IO;
using Host;
using UnityEngine;

namespace Tests
{
    // A game started as the host starts it, driven by the README's commands.
    class Play
    {
        public readonly StringWriter Out = new StringWriter();
        readonly Session session;

        public Play(string game) { session = new Session(game, Out); }

        public Play Do(params string[] commands)
        {
            foreach (var c in commands) session.Run(c);
            return this;
        }

        // Past the loading scene and the intro logos, with the sign-in done.
        public Play Menu() => Do("frames 10", "tap", "frames 30", "tap", "frames 90");

        public T Find<T>() where T : Object => Object.FindObjectOfType<T>();
        public static GameObject Named(string name) => GameObject.Find(name);
        public string Log => Out.ToString();
    }
}
