/*
 * Wraps an HttpResponseMessage, logs its URL, status and headers when built, and keeps the body as
 * text once ReadContent is awaited. A null message stands for no reply at all.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PribeNia.Essentials.Extensions;

namespace PribeNia.Essentials.Http {
    public class HttpResponse : IHttpResponse {
        public HttpResponse(HttpResponseMessage httpResponseMessage) {
            HttpResponseMessage = httpResponseMessage;
            Console.WriteLine($"[HttpResponse] URL: {HttpResponseMessage?.RequestMessage?.RequestUri}");
            Console.WriteLine($"[HttpResponse] StatusCode: {HttpResponseMessage?.StatusCode}");
            Console.WriteLine($"[HttpResponse] Headers: {HttpResponseMessage?.Headers}");
            Console.WriteLine($"[HttpResponse] Content Headers: {HttpResponseMessage?.Content?.Headers}");
        }

        public async Task ReadContent() {
            await ReadStringBody();
        }

        public HttpResponseMessage HttpResponseMessage { get; set; }

        /// <summary>
        /// True whenever any reply arrived, error statuses included, and false only when the
        /// message is missing.
        /// </summary>
        public bool LoadSuccess => HttpResponseMessage != null;

        public HttpStatusCode? StatusCode => HttpResponseMessage?.StatusCode;

        public string GetHeader(string name) {
            // Looks only at response headers, not content headers such as Content-Type, and
            // returns the first value. GetValues throws when the header is absent.
            return HttpResponseMessage.Headers.GetValues(name).First();
        }

        public string StringBody { get; private set; }

        public async Task ReadStringBody() {
            // Leaves StringBody null when there was no reply.
            if (HttpResponseMessage == null) return;
            
            StringBody = await HttpResponseMessage.Content.ReadAsStringAsync();
            Console.WriteLine($"[HttpResponse] Body: {StringBody.TruncatedAt(1024)}");
        }
    }
}
