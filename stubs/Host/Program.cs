// Plays Android's launcher and the user from the command line: starts the app, reads commands from stdin or a script, prints the screen after each.
using System;
using System.Collections.Generic;
using System.IO;

namespace HorseApp.Host
{
    public static class Program
    {
        const string Usage = "usage: Host [--server URL] [--data DIR] [--reader NAME,ADDRESS,SDK[,ble|,][,PROTOCOL]]... [--script FILE]\n"
            + "commands: screen | tap TARGET [#N] | drag ID X Y X2 Y2 | type TARGET [#N] TEXT | back | background | wait TEXT | reader CHIP | photo FILE | barcode TEXT | location LAT LNG | location off | push JSON | quit";

        public static int Main(string[] args)
        {
            string script = null, server = null;
            string data = Environment.GetEnvironmentVariable("HORSEAPP_DATA_DIR");
            var readers = new List<string[]>();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(Usage);
                switch (args[i])
                {
                    case "--script": script = Next(); break;
                    case "--server": server = Next(); break;
                    case "--data": data = Next(); break;
                    case "--reader": readers.Add(Next().Split(',')); break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HorseApp");

            // The screen goes to stdout; what the app writes to its console (its log) goes to stderr.
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            var driver = new AppDriver(data, server);
            foreach (var r in readers)
            {
                if (r.Length < 3) { Console.Error.WriteLine(Usage); return 2; }
                AppDriver.AddReader(r[0], r[1], r[2], r.Length > 3 && r[3] == "ble", r.Length > 4 ? r[4] : null);
            }
            screen.WriteLine(driver.Start());
            screen.Flush();

            var input = script != null ? new StreamReader(script) : Console.In;
            int failures = 0;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit" || line == "exit") break;
                screen.WriteLine("> " + line);
                try { screen.WriteLine(driver.Run(line)); }
                catch (HostException e)
                {
                    failures++;
                    screen.WriteLine("error: " + e.Message);
                    // With a script, the first failed command ends the process with exit code 1;
                    // when commands come from stdin, failures are only counted and reading goes
                    // on, so the exit code shows whether any command failed.
                    if (script != null) { screen.Flush(); Environment.Exit(1); }
                }
                screen.Flush();
            }
            screen.Flush();
            // The app's own threads (timers, the looper) do not keep the process alive.
            Environment.Exit(failures > 0 ? 1 : 0);
            return 0;
        }
    }
}
