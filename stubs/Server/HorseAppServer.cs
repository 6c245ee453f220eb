// Stand-in for the backend: starts the web app and holds what every endpoint shares (JWT, bodies, replies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;

namespace HorseApp.Server
{
    /// <summary>A file sent in a multipart body.</summary>
    public record Upload(string Name, string FileName, string ContentType, byte[] Data);

    /// <summary>A request body: its JSON (the JSON parts of a multipart body merged) and its files.</summary>
    public record Body(JsonObject Json, List<Upload> Files);

    public static class HorseAppServer
    {
        /// <summary>
        /// Starts the server on url (port 0 takes a free port) with the seed file dataFile (default: data.json beside
        /// the assembly) and returns it running. BaseUrl gives the bound address, StoreOf the state.
        /// </summary>
        public static WebApplication Start(string url = "http://127.0.0.1:0", string dataFile = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(new Store(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            var app = builder.Build();
            var store = app.Services.GetRequiredService<Store>();
            AccountApi.Map(app, store);
            HorseApi.Map(app, store);
            ShowApi.Map(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static string BaseUrl(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');

        public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

        #region JWT

        static string B64(string s) => Base64UrlTextEncoder.Encode(Encoding.UTF8.GetBytes(s));

        /// <summary>Unsigned token ("alg": "none", empty signature) with the claims the app reads from "request".</summary>
        public static string Jwt(JsonObject user, int lifetimeMinutes)
        {
            var roles = (JsonObject)(user["roles"]?.DeepClone() ?? new JsonObject());
            var payload = new JsonObject
            {
                ["iat"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["exp"] = DateTimeOffset.UtcNow.AddMinutes(lifetimeMinutes).ToUnixTimeSeconds(),
                ["request"] = new JsonObject
                {
                    ["rendarioId"] = (int)user["rendario_id"],
                    ["firstName"] = (string)user["first_name"],
                    ["familyName"] = (string)user["family_name"],
                    ["admNF"] = (string)user["adm_nf"],
                    ["is2FAActive"] = (bool?)user["two_fa"] ?? false,
                    ["onlyAth"] = !roles.Any(r => r.Key != "DEFAULT"),
                    ["rolesAndAuthorizations"] = roles
                }
            };
            return B64("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + B64(payload.ToJsonString()) + ".";
        }

        /// <summary>The user a request's "Authorization: Bearer JWT" names, when the token is well formed and unexpired.</summary>
        public static JsonObject Caller(HttpContext c, Store store)
        {
            try
            {
                var header = (string)c.Request.Headers.Authorization;
                var parts = header.Substring("Bearer ".Length).Trim().Split('.');
                var payload = JsonNode.Parse(Encoding.UTF8.GetString(Base64UrlTextEncoder.Decode(parts[1])));
                if ((long)payload["exp"] < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return null;
                lock (store.Lock) return store.User((int)payload["request"]["rendarioId"]);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The caller set by the group's filter.</summary>
        public static JsonObject Me(this HttpContext c) => (JsonObject)c.Items["user"];

        /// <summary>True when one of the caller's roles holds the authorization.</summary>
        public static bool Can(this JsonObject user, string authorization) =>
            user["roles"]?.AsObject().Any(r => r.Value.AsArray().Any(a => (string)a == authorization)) == true;

        /// <summary>Routes that need a valid JWT: 401 otherwise.</summary>
        public static RouteGroupBuilder Authorized(this IEndpointRouteBuilder app, string prefix, Store store)
        {
            var group = app.MapGroup(prefix);
            group.AddEndpointFilter(async (ctx, next) =>
            {
                var user = Caller(ctx.HttpContext, store);
                if (user == null) return Error(401, "api_unauthorized", "Invalid or expired session");
                ctx.HttpContext.Items["user"] = user;
                return await next(ctx);
            });
            return group;
        }

        #endregion

        #region Bodies and replies

        public static async Task<Body> ReadBody(HttpRequest request)
        {
            var body = new Body(new JsonObject(), new List<Upload>());
            if (request.ContentType?.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) == true)
            {
                var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
                var reader = new MultipartReader(boundary, request.Body);
                for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
                {
                    ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var disposition);
                    var name = HeaderUtilities.RemoveQuotes(disposition?.Name ?? "").Value;
                    var fileName = HeaderUtilities.RemoveQuotes(disposition?.FileNameStar.HasValue == true ? disposition.FileNameStar : disposition?.FileName ?? "").Value;
                    var data = new MemoryStream();
                    await section.Body.CopyToAsync(data);
                    if (string.IsNullOrEmpty(fileName) && !(section.ContentType ?? "").StartsWith("image/") && !(section.ContentType ?? "").Contains("pdf"))
                        Merge(body, name, Encoding.UTF8.GetString(data.ToArray()));
                    else
                        body.Files.Add(new Upload(name, string.IsNullOrEmpty(fileName) ? name : fileName, section.ContentType, data.ToArray()));
                }
            }
            else
            {
                Merge(body, null, await new StreamReader(request.Body).ReadToEndAsync());
            }
            return body;
        }

        /// <summary>A JSON object text is merged into the body's JSON; any other text is kept under its part name.</summary>
        static void Merge(Body body, string name, string text)
        {
            JsonNode node = null;
            try { node = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); } catch (Exception) { }
            if (node is JsonObject o)
                foreach (var p in o.ToList()) { o.Remove(p.Key); body.Json[p.Key] = p.Value; }
            else if (!string.IsNullOrEmpty(name))
                body.Json[name] = node is JsonValue ? node : text;
        }

        /// <summary>A JSON reply. Null members are left out: the app's parsers take a present key for a value.</summary>
        public static IResult Json(JsonNode node, int status = 200) =>
            Results.Content(WithoutNulls(node?.DeepClone())?.ToJsonString(Plain) ?? "null", "application/json", Encoding.UTF8, status);

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static JsonNode WithoutNulls(JsonNode node)
        {
            if (node is JsonObject o)
                foreach (var p in o.ToList()) { if (p.Value == null) o.Remove(p.Key); else WithoutNulls(p.Value); }
            else if (node is JsonArray a)
                foreach (var item in a) WithoutNulls(item);
            return node;
        }

        /// <summary>The error body APIError reads: a message key and a fallback text.</summary>
        public static IResult Error(int status, string key, string text) =>
            Json(new JsonObject { ["message"] = key, ["localised_fallback_message"] = text }, status);

        public static IResult NotFound(string what) => Error(404, "api_notFound", what + " not found");

        public static IResult Ok() => Json(new JsonObject { ["status"] = "OK" });

        /// <summary>Absolute URL on this server, from the request's own scheme and host.</summary>
        public static string Absolute(this HttpContext c, string path) => $"{c.Request.Scheme}://{c.Request.Host}{path}";

        #endregion
    }
}
