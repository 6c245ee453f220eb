/*
 * Sends login and sign-out requests through one Bridge built at construction and given the app's
 * cache directory. Both methods parse the JSON payload text, post it to a route with
 * HttpStatusCode.OK passed along, and return the Bridge result. Any exception is written to the
 * console and becomes a null result. A given bearer token is set on the Bridge for that call and
 * cleared after it.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using PribeNia.Essentials.Bridge;
using PribeNia.Essentials.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PribeNia.Essentials.Auth
{
    public class APIService
    {
        readonly Bridge.Bridge bridge;

        public APIService(string baseUrl, string cacheKey, bool disableSSLVerification = false)
        {
            var cachePath = FileSystem.CacheDirectory;
            bridge = new Bridge.Bridge(baseUrl, cachePath, cacheKey, null, null, null, true);
            bridge.DisableSSLVerification = disableSSLVerification;
        }

        public async Task<Bridge.Result> Login(string route, string payload, string bearer = null)
        {
            try
            {
                // A null, empty or whitespace bearer leaves whatever token the Bridge already
                // holds.
                if (!string.IsNullOrWhiteSpace(bearer))
                {
                    bridge.UpdateBearerToken(bearer);
                }

                // The non-generic DeserializeObject yields a JSON token object, so the Bridge
                // receives structured data rather than the raw string. Malformed JSON throws here
                // and ends in the null return.
                var result = await bridge.Post(route, JsonConvert.DeserializeObject(payload), null, HttpStatusCode.OK);

                if (!string.IsNullOrWhiteSpace(bearer))
                {
                    bridge.UpdateBearerToken(null);
                }

                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Auth] Error during login - {e.GetType()}");
                Console.WriteLine($"[Auth] " + e.Message + " " + e.InnerException?.Message + " " + e.InnerException?.InnerException?.Message);
            }

            // Callers must treat null as a request that threw, which is distinct from a returned
            // Result whose Success is false.
            return null;
        }

        public async Task<Bridge.Result> Signout(string route, string payload, string bearer = null)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(bearer))
                {
                    bridge.UpdateBearerToken(bearer);
                }

                var result = await bridge.Post(route, JsonConvert.DeserializeObject(payload), null, HttpStatusCode.OK);

                if (!string.IsNullOrWhiteSpace(bearer))
                {
                    bridge.UpdateBearerToken(null);
                }

                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Auth] Error during logout - {e.GetType()}");
                Console.WriteLine($"[Auth] " + e.Message + " " + e.InnerException?.Message + " " + e.InnerException?.InnerException?.Message);
            }

            return null;
        }
    }
}
