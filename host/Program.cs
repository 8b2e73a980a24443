using System;
using System.IO;

namespace Host
{
    // The start: boots the game's first scene and turns typed commands into touches.
    // Usage: Host [--data DIR] [COMMAND_FILE]   (commands from standard input when no file is given)
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
            string file = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else
                    file = args[i];
            }
            var game = new GameHost(data, Console.Out);
            game.Boot();
            TextReader input = file != null ? new StreamReader(file) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!game.Execute(line))
                    break;
            }
            game.Quit();
            return 0;
        }
    }
}
