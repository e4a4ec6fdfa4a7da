using System;
using UnityEngine;

namespace Host
{
    // Starts the game as the player would: host [--data FOLDER] [--server URL], then taps on standard input.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Start.DefaultDataFolder;
            string server = Start.DefaultServer;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                    data = args[i + 1];
                else if (args[i] == "--server")
                    server = args[i + 1];
            }
            Start.Configure(data, server);
            Start.RegisterScenes();
            Engine.LoadFirstScene(FirstScene.Name);
            new Commands(Console.Out).Run(Console.In);
            return 0;
        }
    }
}
