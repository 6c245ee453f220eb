/*
 * HTTP verbs plus a minimal response view exposing success, an optional status code, header lookup
 * and body text.
 */
using System.Net;

namespace PribeNia.Essentials.Http
{
    public enum HttpRequestMethod
    {
        GET, PUT, POST, PATCH, DELETE
    }

    public interface IHttpResponse
    {
        bool LoadSuccess { get; }
        HttpStatusCode? StatusCode { get;  }

        string GetHeader(string name);
        string StringBody { get; }
    }
}
