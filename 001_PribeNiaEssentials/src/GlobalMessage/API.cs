/*
 * Fetches global messages for the current language from the configured API and keeps the last good
 * reply in a local file to fall back on. GetGlobalMessagesEntity sends the request and hands the
 * parsed list, or nothing on any failure, to ConsolidateResponseAndReturnObject. That method
 * either saves the list or reads the saved one, drops ignored message ids, and returns null when
 * neither exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PribeNia.Essentials.GlobalMessage {
    static class API {
        internal static async Task<List<GlobalMessageEntity>> GetGlobalMessagesEntity() {
            try {
                using (var httpClient = new HttpClient()) {
                    if (GlobalMessage.CustomHTTPHeader != null)
                        foreach (var header in GlobalMessage.CustomHTTPHeader) {
                            // TryAddWithoutValidation skips a header it cannot add rather than
                            // throwing.
                            httpClient.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
                        }

                    // ApiGetMessagesRoute is a format string whose {0} receives the two-letter
                    // language, e.g. "fr" under fr-FR. The result is joined to ApiUrl by plain
                    // concatenation.
                    var apiRoute = string.Format(GlobalMessage.ApiGetMessagesRoute, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                    var responseMessage = await httpClient.GetAsync(GlobalMessage.ApiUrl + apiRoute);

                    if (responseMessage == null) return ConsolidateResponseAndReturnObject();

                    // Only exactly 200 counts as success. Any other code, even 204, falls back to
                    // the saved file.
                    if ((int)responseMessage.StatusCode != 200) return ConsolidateResponseAndReturnObject();

                    var responseString = await responseMessage.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString)) return ConsolidateResponseAndReturnObject();

                    // A body of JSON null deserializes to null, which the next step treats like a
                    // failed request.
                    return ConsolidateResponseAndReturnObject(JsonConvert.DeserializeObject<List<GlobalMessageResponse>>(responseString));
                }
            }
            catch (Exception) {
                // Network errors and malformed JSON end here and also fall back to the saved file.
                return ConsolidateResponseAndReturnObject();
            }
        }

        internal static List<GlobalMessageEntity> ConsolidateResponseAndReturnObject(List<GlobalMessageResponse> globalMessagesResponse = null) {
            try {
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LastGlobalMessageResponseFromApi.txt");
                var fileExist = File.Exists(filePath);

                // Null means there is neither a fresh reply nor a saved file. An empty list
                // instead means every message was ignored or none were sent.
                if (globalMessagesResponse == null && !fileExist) return null;

                var messageIgnored = GlobalMessage.IgnoredGlobalMessageIds();

                if (globalMessagesResponse == null && fileExist) {
                    var oldResponse = File.ReadAllText(filePath);
                    var oldGlobalMessagesResponse = JsonConvert.DeserializeObject<List<GlobalMessageResponse>>(oldResponse);
                    return oldGlobalMessagesResponse.Where(message => !messageIgnored.Contains(message.Id))
                        .Select(oldGlobalMessageResponse => new GlobalMessageEntity(oldGlobalMessageResponse)).ToList();
                }

                // The file stores the full reply, ignored messages included, so filtering is
                // redone on every read.
                var newResponse = JsonConvert.SerializeObject(globalMessagesResponse);
                File.WriteAllText(filePath, newResponse, System.Text.Encoding.UTF8);
                return globalMessagesResponse.Where(message => !messageIgnored.Contains(message.Id))
                    .Select(globalMessageResponse => new GlobalMessageEntity(globalMessageResponse)).ToList();

            }
            catch (Exception) {
                // An unreadable or corrupt saved file and write failures both end here as null.
                return null;
            }
        }
    }
}
