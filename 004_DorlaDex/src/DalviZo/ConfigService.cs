/*
 * Wires the app to shared API, update and message services. It forwards the config-file download
 * to the API singleton and registers the app-update endpoint with auth headers. It asks for update
 * info only while a user is logged in, and configures then runs the global message check. The
 * headers read the JWT from User.Instance when InitializeAppUpdateBundle is called, so they
 * reflect the session at that moment.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Collections.Generic;
using PribeNia.Essentials.GlobalMessage;
using System.Net;

namespace DalviZo
{
    public class ConfigService
    {
        public void DownloadHorseAppConfigFile(Action onSuccess, Action onFailed)
        {
            API.Instance.DownloadHorseAppConfigFile(onSuccess, onFailed);
        }

        public void InitializeAppUpdateBundle()
        {
            // This "prod" string is the value passed as the os argument of Init.
            string enviromentUrl = "prod";
            string jsonUrl = API.Instance.GetFullUrlForPath_HorseAppAPI("/mobile/app_update");
            string os = enviromentUrl;
            var customHeaders = new Dictionary<string, string>
            {
                { "Authorization", API.GetAuthorizationHeader(User.Instance.JWT) },
                { "User-Agent", API.Instance.UserAgent },
            };

            PribeNia.Essentials.AppUpdate.AppUpdateController.Init(jsonUrl, os, customHeaders);
        }

        public async Task<PribeNia.Essentials.AppUpdate.ApplicationUpdateInformation> RetrieveAppUpdateInfo()
        {
            // Without a logged-in user the update controller is not queried and callers get null.
            if (!User.Instance.IsLogged)
            {
                return null;
            }

            return await PribeNia.Essentials.AppUpdate.AppUpdateController.RetrieveAppUpdateInfo();
        }

        public async Task CheckForNewMessages()
        {
            // The static GlobalMessage settings and button callbacks are reassigned on every call
            // before checking.
            GlobalMessage.ApiUrl = API.Instance.BaseUrl_HorseAppAPI;
            GlobalMessage.ApiGetMessagesRoute = "/messages/global_message.json";

            GlobalMessage.InformativeOkAction = (message) => {
                System.Console.WriteLine("Ok button pressed for the message " + message.CurrentTranslation?.Message);
            };

            GlobalMessage.InformativeIgnoreAction = (message) => {
                System.Console.WriteLine("Ignore button pressed for the message " + message.CurrentTranslation?.Message);
            };

            // Any exception from the check is caught and only logged, so the returned task does
            // not fault because of it.
            try
            {
                await GlobalMessage.CheckForMessages();
            }
            catch (Exception)
            {
                System.Console.WriteLine("GlobalMessage-HorseApp: CheckForMessages() error");
			}
        }
    }
}
