// Unity's part, outside Unity: Player <Game> [--server ws://127.0.0.1:PORT/] [--credit-service http://127.0.0.1:PORT/] [--scene 0|1]
// builds the first scene (or the game's scene), runs frames and reads commands from standard input.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string game = null;
            int scene = 0;
            // A --scene value that is not a number leaves --scene itself as the next word, which
            // starts with -- and so ends in usage.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length) Scenes.WebSocketUrl = args[++i];
                else if (args[i] == "--credit-service" && i + 1 < args.Length) Scenes.CreditServiceUrl = args[++i];
                else if (args[i] == "--scene" && i + 1 < args.Length && int.TryParse(args[i + 1], out scene)) i++;
                else if (game == null && !args[i].StartsWith("--")) game = args[i];
                else return Usage();
            }
            // Checked here so an unknown game gives usage and exit code 2 instead of the exception
            // Session throws.
            if (game == null || Array.IndexOf(Scenes.Games, game) < 0) return Usage();

            var session = new Session(game);
            session.Start(scene);
            string line;
            while ((line = Console.ReadLine()) != null && session.Execute(line)) { }
            // Reached at end of input or on quit; the reset destroys the scene, so awoken scripts
            // get OnDisable and OnDestroy.
            EngineHost.Reset();
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: Player <Game> [--server ws://127.0.0.1:PORT/] [--credit-service http://127.0.0.1:PORT/] [--scene 0|1]");
            Console.Error.WriteLine("games: " + string.Join(" ", Scenes.Games));
            Console.Error.WriteLine("commands: click NAME | key KEY | send OBJECT METHOD [ARG] | pause | resume | wait SECONDS | show | quit");
            return 2;
        }
    }
}
