/*
 * Asks a backend whether the installed app version and build have an update, and caches the last
 * successful answer on disk so that later failed checks can still report it.
 * AppUpdateController.Init stores the URL, environment and extra headers in static fields, and
 * RetrieveAppUpdateInfo passes them to API.GetAppUpdateConfig, so Init must run first or the
 * request cannot succeed. Every outcome, whether success or failure, then goes through
 * ConsolidateResponseAndReturnObject. That method writes or reads the cache file and builds the
 * ApplicationUpdateInformation returned to callers.
 */
using System.Threading.Tasks;

using System.Net.Http;
using System.Text;
using System.Collections.Generic;
using System;
using System.Linq;
using PribeNia.Essentials.Extensions;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using System.IO;

namespace PribeNia.Essentials.AppUpdate
{

    internal static class API
    {
        /// <summary>
        /// Each failure path (a non-OK status, a blank body, or a network or JSON exception) calls
        /// ConsolidateResponseAndReturnObject with no argument. The caller then gets the cached
        /// answer or an empty result, never an exception.
        /// </summary>
        internal static async Task<ApplicationUpdateInformation> GetAppUpdateConfig(string appConfigUrl, string environment, Dictionary<string,string> customHTTPHeader)
        {
            try
            {
                var payload = new CheckAppUpdatePayload(AppInfo.VersionString.ToSimpleVersionNumber(), AppInfo.BuildString, environment);
                using (var httpClient = new HttpClient())
                {
                    if (customHTTPHeader != null)
                    {
                        foreach (var item in customHTTPHeader)
                        {
                            // Headers are added without format checks and the bool result is
                            // ignored, so a rejected header is silently skipped.
                            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(item.Key, item.Value);
                        }
                    }
                    var messageData = new StringContent(payload.ToString(), Encoding.UTF8, "application/json");
                    var response = await httpClient.PostAsync(appConfigUrl, messageData);
                    if (response == null) return ConsolidateResponseAndReturnObject();
                    // Only exactly 200 counts as success; other 2xx codes such as 204 also take
                    // the fallback.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK) return ConsolidateResponseAndReturnObject();
                    var stringResponse = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(stringResponse)) return ConsolidateResponseAndReturnObject();
                    // A body holding the JSON literal null deserializes to null, which is then
                    // handled the same as a failed call.
                    var retVal = JsonConvert.DeserializeObject<CheckAppUpdateResponse>(stringResponse);
                    return ConsolidateResponseAndReturnObject(retVal);
                }
            }
            catch (Exception)
            {
                return ConsolidateResponseAndReturnObject();
            }

        }

        /// <summary>
        /// A null argument means there is no fresh answer, so the cache is consulted. A non-null
        /// argument replaces the cache.
        /// </summary>
        internal static ApplicationUpdateInformation ConsolidateResponseAndReturnObject(CheckAppUpdateResponse checkAppUpdateResponse = null)
        {
            try
            {
                var lastResponseFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LastAppUpdateResponseFromApi.txt");
                var fileExists = File.Exists(lastResponseFilePath);

                if (checkAppUpdateResponse == null && fileExists == false) return new ApplicationUpdateInformation(null);

                if (checkAppUpdateResponse == null && fileExists)
                {
                    // A corrupt or unreadable cache file throws here, and the catch turns that
                    // into an empty result.
                    var lastResponse = JsonConvert.DeserializeObject<CheckAppUpdateResponse>(File.ReadAllText(lastResponseFilePath));
                    // Compared as versions: 1.10 comes after 1.9.
                    var updateAvailable = Version.Parse(AppInfo.VersionString.ToSimpleVersionNumber()).CompareTo(Version.Parse(lastResponse.AppVersion)) > 0;
                    // This compares the full version and build strings as plain strings. With a
                    // stored version 2.0 and build 15, an installed 2.0 whose build is not ordered
                    // before 15 discards the cache.
                    var newBuildAvailable = AppInfo.VersionString.CompareTo(lastResponse.AppVersion) == 0 && !(AppInfo.BuildString.CompareTo(lastResponse.BuildVersion) < 0);
                    if (updateAvailable || newBuildAvailable)
                    {
                        // The cached answer concerns a version the device already has, so it is
                        // removed and not reported again.
                        File.Delete(lastResponseFilePath);
                        return new ApplicationUpdateInformation(null);
                    }
                    return new ApplicationUpdateInformation(lastResponse);
                }

                // Any fresh response overwrites the cache before the result object is built,
                // including one that says "no".
                var serialized = JsonConvert.SerializeObject(checkAppUpdateResponse);
                File.WriteAllText(lastResponseFilePath, serialized, Encoding.UTF8);
                return new ApplicationUpdateInformation(checkAppUpdateResponse);
            }
            catch (Exception)
            {
                return new ApplicationUpdateInformation(null);
            }
        }
    }


    /// <summary>
    /// Preserve stops the linker from stripping members that Json.NET reaches through reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ApplicationUpdateInformation
    {
        public bool UpdateAvailable { get; set; }
        public UpdateCriticality? Criticality { get; set; }
        public string LocalizedMessage { get; set; }
        public string StoreUrl { get; set; }
        public DateTime? LastUpdateCheck { get; set; }

        /// <summary>
        /// With no response, only LastUpdateCheck is set, in local time.
        /// </summary>
        internal ApplicationUpdateInformation(CheckAppUpdateResponse response = null)
        {
            if (response == null)
            {
                this.LastUpdateCheck = DateTime.Now;
                return;
            }
            var updateAvailable = response.UpdateAvailable;
            // Any trimmed value other than "no" counts as an update. An unrecognised value
            // therefore leaves Criticality null, and a null value throws, which the caller's catch
            // handles.
            this.UpdateAvailable = updateAvailable.Trim() != "no";
            // For "no", the constructor returns before LastUpdateCheck is set, so it stays null.
            if (this.UpdateAvailable == false) return;

            if (updateAvailable.Trim() == "optional")
            {
                this.Criticality = UpdateCriticality.Optional;
            }
            else if (updateAvailable.Trim() == "recommended")
            {
                this.Criticality = UpdateCriticality.Recommended;
            }
            else if (updateAvailable.Trim() == "required")
            {
                this.Criticality = UpdateCriticality.Required;
            }


            var appLanguage = Platform.CurrentPlatform.PreferredLanguage;
            var messages = response.Message;
            if (messages?.Any() == true)
            {
                // The message for the preferred language is used first. Otherwise the entry under
                // DefaultLanguageMessageKey is used, and a missing key leaves LocalizedMessage
                // null.
                if (messages.ContainsKey(appLanguage))
                {
                    this.LocalizedMessage = response.Message[appLanguage];
                }
                else if (response.DefaultLanguageMessageKey != null)
                {
                    response.Message.TryGetValue(response.DefaultLanguageMessageKey, out string value);
                    this.LocalizedMessage = value;
                }
            }

            this.StoreUrl = response.StoreUrl;
            this.LastUpdateCheck = DateTime.Now;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }


    public class AppUpdateController
    {
        /// <summary>
        /// These values are shared by all callers, and each Init call replaces all three.
        /// </summary>
        static string _apiConfigUrl;
        static string _environment;
        static Dictionary<string, string> _customHTTPHeader;

        /// <summary>
        /// Initialize the controller
        /// </summary>
        /// <param name="apiConfigUrl">URL to the backend that manages the versions of your app accross environaments</param>
        public static void Init(string apiConfigUrl, string environment ="dev", Dictionary<string, string> customHTTPHeader=null)
        {
            _apiConfigUrl = apiConfigUrl;
            _environment = environment;
            _customHTTPHeader = customHTTPHeader;
        }

        /// <summary>
        /// Calls the backend to get the app update information,
        /// and falls back to the last stored response if the backend gives no usable answer
        /// </summary>
        public static Task<ApplicationUpdateInformation> RetrieveAppUpdateInfo()
        {
            // The static settings are read at call time, so a later Init affects the checks that
            // follow.
            return API.GetAppUpdateConfig(_apiConfigUrl, _environment, _customHTTPHeader);
        }

    }

    /// <summary>
    /// Serialized by ToString using the same snake_case keys as CheckAppUpdateResponse.
    /// </summary>
    [Preserve(AllMembers = true)]
    internal class CheckAppUpdatePayload
    {
        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("build_version")]
        public string BuildVersion { get; set; }

        [JsonProperty("environment")]
        public string Environment { get; set; }

        public CheckAppUpdatePayload(string appVersion, string buildVersion, string environment)
        {
            this.AppVersion = appVersion;
            this.BuildVersion = buildVersion;
            this.Environment = environment;
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    [Preserve(AllMembers = true)]
    internal class CheckAppUpdateResponse
    {
        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("build_version")]
        public string BuildVersion { get; set; }

        /// <summary>
        /// ApplicationUpdateInformation recognises "no", "optional", "recommended" and "required".
        /// </summary>
        [JsonProperty("update_available")]
        public string UpdateAvailable { get; set; }

        [JsonProperty("message")]
        public Dictionary<string, string> Message { get; set; }

        [JsonProperty("url")]
        public string StoreUrl { get; set; }

        /// <summary>
        /// This key into Message is used when the preferred language has no entry.
        /// </summary>
        [JsonProperty("default_key")]
        public string DefaultLanguageMessageKey { get; set; }
    }

    public enum UpdateCriticality { Optional, Recommended, Required}
}
