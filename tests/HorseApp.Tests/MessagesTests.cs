using System;
using System.Text.Json.Nodes;
using Xunit;

namespace HorseApp.Tests
{
    // PribeNia.Essentials as the app joins it: the server's global messages at the start, its app update at home.
    public class MessagesTests
    {
        [Fact]
        public void MessageTickedNotToShowAgainStaysAwayAndANewVersionIsOfferedAtHome()
        {
            var store = TestEnvironment.Store;
            JsonNode message, version;
            lock (store.Lock)
            {
                message = new JsonObject
                {
                    ["id"] = 7, ["valid_from"] = DateTime.UtcNow.AddDays(-1).ToString("s"), ["valid_to"] = DateTime.UtcNow.AddDays(1).ToString("s"),
                    ["message_type"] = "informative", ["ignore_type"] = "checkbox", ["display_type"] = "popups",
                    ["translations"] = new JsonArray(new JsonObject { ["message"] = "The shows of next week move to the new venue.", ["ok"] = "OK", ["ignore"] = "Do not show again", ["language"] = "en" })
                };
                store["global_messages"].Add(message);
                version = store.Root["app_update"]["app_version"].DeepClone();
                store.Root["app_update"]["app_version"] = "2.0";
            }
            try
            {
                var data = TestEnvironment.NewDataDir();
                var first = TestEnvironment.RunHost(data, "tap Do not show again", "tap OK");
                Assert.Contains("[popup] AlertPage\n  Label \"The shows of next week move to the new venue.\"\n  CheckBox [ ]", first);
                Assert.Contains("CheckBox [x]", first);

                var next = TestEnvironment.RunHost(data, "type rendarioIdTextInput 10000001", "type passwordTextInput athlete1", "tap Log in", "tap Update");
                Assert.DoesNotContain("AlertPage", next);
                Assert.Contains("[dialog] A new version of the app is available. [Update] [Ignore]", next);
                Assert.Contains("[intent] android.intent.action.VIEW https://store.example/apps/horseapp", next);
            }
            finally
            {
                lock (store.Lock)
                {
                    store["global_messages"].Remove(message);
                    store.Root["app_update"]["app_version"] = version;
                }
            }
        }
    }
}
