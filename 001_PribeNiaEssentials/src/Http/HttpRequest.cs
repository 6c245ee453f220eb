/*
 * Builds and sends one HTTP request from public fields, retries on timeout or connection failure,
 * and wraps the reply in HttpResponse. Callers set the fields and then call ExecuteAsync. Each
 * attempt runs MakeRequestAsync, which creates a fresh message, adds headers and at most one kind
 * of body. GetResponseAsync then logs the request, sends it through a new HttpClient and reads the
 * body before returning. HttpRequestExtensions maps the method enum to the verb string the message
 * is built with.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using PribeNia.Essentials.Extensions;
using PribeNia.Essentials.GlobalMessage;
using Newtonsoft.Json.Linq;

namespace PribeNia.Essentials.Http {
    public class HttpRequest {
        public string Uri;
        public HttpRequestMethod Method;
        public string OverrideHost;
        public string OverrideUserAgent;
        public string BearerToken;
        public string BasicAuthUsername;
        public string BasicAuthPassword;
        public Dictionary<string, string> UrlEncodedFormData;
        /// <summary>
        /// Each tuple is the content, the form field name and the file name. Which of the two names
        /// are empty decides the Add overload used.
        /// </summary>
        public List<(HttpContent, string, string)> MultipartFormData;
        public JToken JsonBody;
        public string StringBody;
        public bool DisableSSLVerification;
        public Dictionary<string, string> CustomHeader;

        /// <summary>
        /// Applies to each attempt, not to the whole call. With 20 seconds and 3 attempts,
        /// ExecuteAsync can wait about a minute.
        /// </summary>
        public TimeSpan Timeout = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Counts every attempt, whether it timed out or failed with HttpRequestException. Zero or
        /// less skips the loop and returns an unloaded response at once.
        /// </summary>
        public int MaxNumberOfAttemptsWhenTimeout = 1;

        /// <summary>
        /// Each attempt races the request against Timeout. The first request to finish before its
        /// delay wins. A request that loses the race is not awaited again, and one that cannot reach
        /// the server is tried again. If every attempt times out or fails to reach it, the result
        /// has LoadSuccess false and no status or body.
        /// </summary>
        public async Task<HttpResponse> ExecuteAsync() {
            for (var index = 0; index < MaxNumberOfAttemptsWhenTimeout; index++) {
                // A new message is built each time because a sent HttpRequestMessage cannot be
                // sent again.
                var requestTask = MakeRequestAsync();
                var delayTask = Task.Delay(Timeout);
                if (await Task.WhenAny(requestTask, delayTask) == requestTask) {
                    if (requestTask.IsFaulted && requestTask.Exception?.InnerException is HttpRequestException) {
                        continue;
                    }
                    // Error statuses return here without a retry. A fault other than
                    // HttpRequestException is rethrown by Result, wrapped in AggregateException.
                    return requestTask.Result;
                }
            }

            return new HttpResponse(null);
        }

        private HttpRequestMessage CreateRequest() {
            // StringValue returns null for a value outside the five mapped verbs, and the
            // HttpMethod constructor then throws.
            var httpMethod = new HttpMethod(Method.StringValue());
            var request = new HttpRequestMessage(httpMethod, Uri);
            return request;
        }

        private void SetRequestHeaders(HttpRequestMessage request) {
            SetAuthorizationHeader(request);
            // Each override is added only when set, while Accept-Language below goes on every
            // request.
            if (OverrideHost != null) {
                request.Headers.Add("Host", OverrideHost);
            }

            if (OverrideUserAgent != null) {
                request.Headers.Add("User-Agent", OverrideUserAgent);
            }

            request.Headers.Add("Accept-Language", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

            // Headers.Add validates names and values, and it throws for content headers such as
            // Content-Type.
            if (CustomHeader?.Count > 0) {
                foreach (var header in CustomHeader) {
                    request.Headers.Add(header.Key, header.Value);
                }
            }
        }

        private void SetAuthorizationHeader(HttpRequestMessage request) {
            // A username takes precedence, so BearerToken is ignored then and only one
            // Authorization header is added.
            if (BasicAuthUsername != null) {
                SetAuthorizationHeaderForBasicAuth(request);
                return;
            }

            if (BearerToken != null) {
                SetAuthorizationHeaderForBearerToken(request);
            }
        }

        private void SetAuthorizationHeaderForBasicAuth(HttpRequestMessage request) {
            // A null password concatenates as empty text, so username "a" becomes "a:" before
            // encoding.
            var encodedUsernamePassword = (BasicAuthUsername + ":" + BasicAuthPassword).ToBase64String();

            request.Headers.Add("Authorization", $"Basic {encodedUsernamePassword}");
        }

        private void SetAuthorizationHeaderForBearerToken(HttpRequestMessage request) {
            request.Headers.Add("Authorization", $"Bearer {BearerToken}");
        }

        private void SetRequestContent(HttpRequestMessage request) {
            // Only the first non-null body source is used, in the order JSON, URL-encoded form,
            // multipart, then plain string.
            if (JsonBody != null) {
                // The content type is replaced with application/json without a charset, while
                // StringContent still encodes the text as UTF-8.
                request.Content = new StringContent(JsonBody.ToString());
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            } else if (UrlEncodedFormData != null) {
                request.Content = new FormUrlEncodedContent(UrlEncodedFormData);
            } else if (MultipartFormData != null) {
                // Every multipart body uses this fixed boundary string.
                var multipartFormDataContent = new MultipartFormDataContent("75170fc230cd88f32e475ff4087f81d9");

                foreach (var formData in MultipartFormData) {
                    var (content, name, fileName) = formData;
                    // With neither name the part is added bare, with only a name it is a plain
                    // field, and with a file name it is a file part.
                    if (string.IsNullOrEmpty(fileName) && string.IsNullOrEmpty(name)) {
                        multipartFormDataContent.Add(content);
                    } else if (string.IsNullOrEmpty(fileName)) {
                        multipartFormDataContent.Add(content, name);
                    } else {
                        multipartFormDataContent.Add(content, name, fileName);
                    }
                }

                request.Content = multipartFormDataContent;
            } else if (StringBody != null) {
                // StringContent defaults to text/plain in UTF-8.
                request.Content = new StringContent(StringBody);
            }
        }

        private async Task<HttpResponse> MakeRequestAsync() {
            // Disposing the message also disposes its content, but the response body has been read
            // by the time GetResponseAsync returns.
            using (var request = CreateRequest()) {
                SetRequestHeaders(request);

                SetRequestContent(request);
                
                return await GetResponseAsync(request);
            }
        }

        private async Task<HttpResponse> GetResponseAsync(HttpRequestMessage request) {
            Console.WriteLine($"[HttpRequest] {request.Method} {request.RequestUri}");
            // Authorization is left out of the log, matched without regard to case, so credentials
            // are not printed.
            var loggedHeaders = string.Concat(request.Headers
                .Where(header => !string.Equals(header.Key, "Authorization", StringComparison.OrdinalIgnoreCase))
                .Select(header => $"{header.Key}: {string.Join(", ", header.Value)}{Environment.NewLine}"));
            Console.WriteLine($"[HttpRequest] {loggedHeaders}");
            if (request.Content != null) {
                Console.WriteLine($"[HttpRequest] {request.Content.Headers}");
                // The body is read here, before the send below, and is passed through
                // TruncatedAt(1024) before printing.
                Console.WriteLine($"[HttpRequest] {(await request.Content.ReadAsStringAsync()).TruncatedAt(1024)}");
            }

            using (var httpClientHandler = new HttpClientHandler()) {
                if (DisableSSLVerification) {
                    httpClientHandler.ServerCertificateCustomValidationCallback =
                        (message, cert, chain, errors) => true;
                }

                // A new handler and client are created per call and disposed afterwards, which is
                // why ReadContent is awaited inside these blocks.
                using (var httpClient = new HttpClient(httpClientHandler)) {
                    // SendAsync does not throw for error statuses, so 4xx and 5xx replies come
                    // back as ordinary HttpResponse objects.
                    var httpResponseNet = await httpClient.SendAsync(request);
                    var httpResponse = new HttpResponse(httpResponseNet);
                    await httpResponse.ReadContent();
                    return httpResponse;
                }
            }
        }
    }
    
    public static class HttpRequestExtensions {
        /// <summary>
        /// Maps each of the five enum values to its verb, and any other value returns null.
        /// </summary>
        public static string StringValue(this HttpRequestMethod method) {
            switch (method) {
                case HttpRequestMethod.GET:
                    return "GET";
                case HttpRequestMethod.PUT:
                    return "PUT";
                case HttpRequestMethod.POST:
                    return "POST";
                case HttpRequestMethod.PATCH:
                    return "PATCH";
                case HttpRequestMethod.DELETE:
                    return "DELETE";
                default:
                    return null;
            }
        }
    }
}
