using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Tests
{
    // Runs a test's static method in a fresh load of the game, the host and the stand-ins, so that
    // static state (PlayFabService, PlayerPrefs, the engine, the stand-in services) starts clean.
    public static class Isolated
    {
        class Fresh : AssemblyLoadContext
        {
            readonly string dir = Path.GetDirectoryName(typeof(Isolated).Assembly.Location);
            protected override Assembly Load(AssemblyName name) =>
                name.Name is "Tests" or "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll")) : null;
        }

        public static void Run(Action test)
        {
            var type = new Fresh().LoadFromAssemblyPath(typeof(Isolated).Assembly.Location).GetType(test.Method.DeclaringType.FullName);
            try { type.GetMethod(test.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
