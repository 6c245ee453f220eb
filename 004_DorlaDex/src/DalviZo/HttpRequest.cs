using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    /// <summary>
    /// Verbs of HttpRequest.
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post,
        Patch,
        Delete
    }

    /// <summary>
    /// One call to the backend. A JSON body alone goes as application/json. With images the
    /// request is multipart/form-data: the JSON as the field "json", each image as a file part
    /// named by its imageDataKey ("file" when it has none), with imageName as the file name. A 2xx
    /// reply goes to the success callback; any other reply, or none (code 0), to the failure one.
    /// After Abort no callback runs. Callbacks run off the calling thread, except ExecuteSync's; an
    /// exception thrown by one is logged.
    /// </summary>
    public class HttpRequest
    {
        public delegate void SuccessJSON(string responseContentString, JToken responseContentJson, Dictionary<string, string> responseHeaders);

        public delegate void FailedJSON(HttpStatusCode httpStatusCode, string responseContentString, JToken responseContentJson, Dictionary<string, string> responseHeaders);

        static readonly HttpClient client = new HttpClient();

        readonly string url;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        string jsonPayload;
        List<ImageDataToSend> imagesData = new List<ImageDataToSend>();
        Action<long, long, long> uploadProgress;

        public HttpMethod HttpMethod { get; set; } = HttpMethod.Get;

        public HttpRequest(string url, string authorizationHeader = null)
        {
            this.url = url;
            if (authorizationHeader != null)
                headers["Authorization"] = authorizationHeader;
        }

        public void AddHeaderValue(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Sets the JSON body. A body makes the request a POST unless setPostMethod is false, as
        /// for a PATCH.
        /// </summary>
        public void setJsonPayload(JToken payload, bool setPostMethod = true)
        {
            setJsonPayload(payload?.ToString(Formatting.None), setPostMethod);
        }

        public void setJsonPayload(string payload, bool setPostMethod = true)
        {
            jsonPayload = payload;
            if (setPostMethod)
                HttpMethod = HttpMethod.Post;
        }

        /// <summary>
        /// A null list sends no image.
        /// </summary>
        public void setImagesData(List<ImageDataToSend> images)
        {
            imagesData = images ?? new List<ImageDataToSend>();
        }

        /// <summary>
        /// progress gets the bytes just sent, the bytes sent so far and the bytes to send in all.
        /// </summary>
        public void setImageData(ImageDataToSend image, Action<long, long, long> progress = null)
        {
            imagesData = new List<ImageDataToSend> { image };
            uploadProgress = progress;
        }

        public void Abort()
        {
            cancellation.Cancel();
        }

        /// <summary>
        /// Header names are matched ignoring case; null when the reply has no such header.
        /// </summary>
        public static string GetHeaderValue(Dictionary<string, string> headers, string name)
        {
            return headers != null && headers.TryGetValue(name, out var value) ? value : null;
        }

        public void ExecuteAsync(SuccessJSON onSuccess, FailedJSON onFailed)
        {
            _ = ExecuteTaskAsync(onSuccess, onFailed);
        }

        /// <summary>
        /// Blocks the calling thread until the reply is in, then runs the callback on that thread.
        /// </summary>
        public void ExecuteSync(SuccessJSON onSuccess, FailedJSON onFailed)
        {
            Reply(SendAsync().GetAwaiter().GetResult(), onSuccess, onFailed);
        }

        /// <summary>
        /// Completes once a callback has run, or at once after Abort.
        /// </summary>
        public async Task ExecuteTaskAsync(SuccessJSON onSuccess, FailedJSON onFailed)
        {
            Reply(await SendAsync().ConfigureAwait(false), onSuccess, onFailed);
        }

        void Reply((HttpStatusCode, byte[], Dictionary<string, string>)? reply, SuccessJSON onSuccess, FailedJSON onFailed)
        {
            if (reply == null)
                return;

            var (statusCode, body, responseHeaders) = reply.Value;
            var text = Encoding.UTF8.GetString(body);
            JToken json = null;
            try
            {
                json = JToken.Parse(text);
            }
            catch (JsonException) { }

            RunCallback(() =>
            {
                if (IsSuccess(statusCode))
                    onSuccess?.Invoke(text, json, responseHeaders);
                else
                    onFailed?.Invoke(statusCode, text, json, responseHeaders);
            });
        }

        /// <summary>
        /// Like the JSON form, but the reply body is passed on as bytes.
        /// </summary>
        public void ExecuteAsync(Action<byte[], Dictionary<string, string>> onSuccess, Action<HttpStatusCode, string, Dictionary<string, string>> onFailed)
        {
            _ = ExecuteBytesAsync(onSuccess, onFailed);
        }

        public void execute(Action<byte[], Dictionary<string, string>> onSuccess, Action<HttpStatusCode, string, Dictionary<string, string>> onFailed)
        {
            ExecuteAsync(onSuccess, onFailed);
        }

        async Task ExecuteBytesAsync(Action<byte[], Dictionary<string, string>> onSuccess, Action<HttpStatusCode, string, Dictionary<string, string>> onFailed)
        {
            var reply = await SendAsync().ConfigureAwait(false);
            if (reply == null)
                return;

            var (statusCode, body, responseHeaders) = reply.Value;
            RunCallback(() =>
            {
                if (IsSuccess(statusCode))
                    onSuccess?.Invoke(body, responseHeaders);
                else
                    onFailed?.Invoke(statusCode, Encoding.UTF8.GetString(body), responseHeaders);
            });
        }

        static bool IsSuccess(HttpStatusCode statusCode)
        {
            return (int)statusCode >= 200 && (int)statusCode < 300;
        }

        void RunCallback(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Console.WriteLine($"[HttpRequest] {HttpMethod} {url}: callback failed: {e}");
            }
        }

        /// <summary>
        /// Null when the request was aborted. A request that gets no reply gives code 0 and the
        /// error text as body.
        /// </summary>
        async Task<(HttpStatusCode, byte[], Dictionary<string, string>)?> SendAsync()
        {
            using (var request = new HttpRequestMessage(new System.Net.Http.HttpMethod(HttpMethod.ToString().ToUpperInvariant()), url))
            {
                foreach (var header in headers)
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                request.Content = CreateContent();

                try
                {
                    using (var response = await client.SendAsync(request, cancellation.Token).ConfigureAwait(false))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        var responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (var header in response.Headers)
                            responseHeaders[header.Key] = string.Join(",", header.Value);
                        foreach (var header in response.Content.Headers)
                            responseHeaders[header.Key] = string.Join(",", header.Value);

                        Console.WriteLine($"[HttpRequest] {HttpMethod} {url}: {(int)response.StatusCode}");
                        return (response.StatusCode, body, responseHeaders);
                    }
                }
                catch (Exception) when (cancellation.IsCancellationRequested)
                {
                    return null;
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[HttpRequest] {HttpMethod} {url}: {e.Message}");
                    return ((HttpStatusCode)0, Encoding.UTF8.GetBytes(e.Message), new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                }
            }
        }

        HttpContent CreateContent()
        {
            var json = jsonPayload == null ? null : new StringContent(jsonPayload, Encoding.UTF8, "application/json");
            if (imagesData.Count == 0)
                return json;

            var multipart = new MultipartFormDataContent();
            if (json != null)
                multipart.Add(json, "json");
            foreach (var image in imagesData)
            {
                var partName = image.imageDataKey ?? "file";
                multipart.Add(new ByteArrayContent(image.imageData ?? new byte[0]), partName, image.imageName ?? partName);
            }

            return uploadProgress == null ? (HttpContent)multipart : new ProgressContent(multipart, uploadProgress);
        }

        /// <summary>
        /// Writes the wrapped content in blocks and reports each block to progress.
        /// </summary>
        class ProgressContent : HttpContent
        {
            const int BlockSize = 16 * 1024;

            readonly HttpContent content;
            readonly Action<long, long, long> progress;

            public ProgressContent(HttpContent content, Action<long, long, long> progress)
            {
                this.content = content;
                this.progress = progress;
                Headers.ContentType = content.Headers.ContentType;
            }

            protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                var bytes = await content.ReadAsByteArrayAsync().ConfigureAwait(false);
                long sent = 0;
                while (sent < bytes.Length)
                {
                    var count = (int)Math.Min(BlockSize, bytes.Length - sent);
                    await stream.WriteAsync(bytes, (int)sent, count).ConfigureAwait(false);
                    sent += count;
                    progress(count, sent, bytes.Length);
                }
            }

            protected override bool TryComputeLength(out long length)
            {
                length = -1;
                return false;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    content.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
