// The start: reads one command a line on standard input and prints the screen after each.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// This is printed on standard error, with exit code 2, for any argument that is not one of
        /// the four flags.
        /// </summary>
        const string Usage = "usage: host [--device DIR] [--server FILE] [--fb-users FILE] [--seed N]\n" +
            "commands: swipe WORD | tap NAME[#n] | drag NAME DX | wait SECONDS | screen | tree | quit";

        public static int Main(string[] args)
        {
            // By default the device directory and server.json live under a "wordcross" folder in
            // the temp directory.
            string run = Path.Combine(Path.GetTempPath(), "wordcross");
            string device = Path.Combine(run, "device"), server = Path.Combine(run, "server.json"), fb = null;
            int seed = 1;
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--device": device = v; i++; break;
                    case "--server": server = v; i++; break;
                    case "--fb-users": fb = v; i++; break;
                    case "--seed": seed = int.Parse(v); i++; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            // The users file defaults to the sample file beside the executable, and this is
            // resolved only after parsing.
            fb = fb ?? Path.Combine(AppContext.BaseDirectory, "fb-users.sample.json");
            // The full path is used so that a bare file name like "server.json" still gets a
            // directory to create.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(server)));
            Console.Error.WriteLine("device " + Path.GetFullPath(device) + ", server " + Path.GetFullPath(server) + ", facebook users " + fb);
            Console.Write(Session.Start(device, server, fb, seed));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // quit ends the loop and returns 0, as does end of input. Blank lines and lines
                // starting with "#" are skipped without an echo.
                if (line.Trim() == "quit") break;
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Console.Write(Session.Run(line));
            }
            return 0;
        }
    }
}
