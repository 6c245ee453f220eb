// Stand-in for the backend: console entry point; serves until stopped.
using System;
using System.Linq;
using Microsoft.Extensions.Hosting;

namespace HorseApp.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // --urls URL (default http://127.0.0.1:5080) and --data FILE (default data.json beside the program).
            string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            var app = HorseAppServer.Start(Arg("--urls") ?? "http://127.0.0.1:5080", Arg("--data"));
            Console.WriteLine("HorseApp server on " + HorseAppServer.BaseUrl(app));
            app.WaitForShutdown();
        }
    }
}
