/*
 * A settable, serializable copy of an IHttpResponse that keeps the success flag, status and body
 * but no headers.
 */
using System;
using System.Net;

namespace PribeNia.Essentials.Http {

    [Serializable]
    public class BuildableHttpResponse : IHttpResponse {

        /// <summary>
        /// Copies the values at call time, so later changes to the source are not seen.
        /// </summary>
        public static BuildableHttpResponse FromResponse(IHttpResponse httpResponse) {
            return new BuildableHttpResponse {
                LoadSuccess = httpResponse.LoadSuccess,
                StatusCode = httpResponse.StatusCode,
                StringBody = httpResponse.StringBody
            };
        }

        public bool LoadSuccess { get; set; }

        public HttpStatusCode? StatusCode { get; set; }

        /// <summary>
        /// Headers are not carried over, so every name returns null.
        /// </summary>
        public string GetHeader(string name) {
            return null;
        }

        public string StringBody { get; set; }
    }
}
