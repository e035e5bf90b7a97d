using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: registers the scenes, loads "Main Menu" and runs frames of 1/60 s while it reads
    /// commands from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--data");
            EngineHost.PersistentDataPath = at >= 0 && at + 1 < args.Length
                ? args[at + 1]
                : Path.Combine(Path.GetTempPath(), "sea-example-" + Guid.NewGuid().ToString("N"));
            Scenes.Register();
            EngineHost.LoadScene("Main Menu");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var output = Host.Run(line);
                if (output != null) Console.WriteLine(output);
            }
        }
    }
}
