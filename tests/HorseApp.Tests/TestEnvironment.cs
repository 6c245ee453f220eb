using System;
using System.IO;
using HorseApp.Server;
using Microsoft.AspNetCore.Builder;

namespace HorseApp.Tests
{
    // One server stand-in for the whole run on a free loopback port, the app pointed at it by its settings, and a
    // clean data folder; set before the app's singletons (API, User) are first made.
    public static class TestEnvironment
    {
        static readonly Lazy<WebApplication> server = new Lazy<WebApplication>(() =>
        {
            var app = HorseAppServer.Start();
            var url = HorseAppServer.BaseUrl(app);
            Environment.SetEnvironmentVariable("HORSEAPP_API_URL", url);
            Environment.SetEnvironmentVariable("HORSEAPP_MOBILE_API_URL", url + "/mobile-api");
            Environment.SetEnvironmentVariable("HORSEAPP_S3_URL", url + "/s3");
            Environment.SetEnvironmentVariable("HORSEAPP_DATA_URL", url + "/data");
            var data = Path.Combine(Path.GetTempPath(), "horseapp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("HORSEAPP_DATA_DIR", data);
            Environment.SetEnvironmentVariable("HOME", data);
            return app;
        });

        public static WebApplication Server => server.Value;

        public static Store Store => HorseAppServer.StoreOf(Server);
    }
}
