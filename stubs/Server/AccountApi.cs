// Stand-in for the backend's accounts, sessions, app configuration files and web pages.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using static HorseApp.Server.HorseAppServer;

namespace HorseApp.Server
{
    static class AccountApi
    {
        public static void Map(WebApplication app, Store store)
        {
            // Login: the JWT goes back in the Authorization header.
            app.MapPost("/login", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var user = int.TryParse(body["rendarioId"]?.ToString().Trim(), out var id) ? store.User(id) : null;
                    if (user == null || (string)user["password"] != body["password"]?.ToString())
                        return Json(new JsonObject { ["status"] = "HORSEAPP_UNAUTHORIZED_LOGIN" }, 401);
                    if ((bool?)user["expired"] == true)
                    {
                        // With a date the athlete may log in again from then on; without one the body is empty.
                        var from = Store.Date(user["allow_login_date"]);
                        if (from == null) return Results.StatusCode(403);
                        return Json(new JsonObject
                        {
                            ["status"] = "HORSEAPP_ATHLETE_ALLOW_LOGIN",
                            ["horseapp_athlete_allow_login_date"] = new JsonObject
                            {
                                ["date"] = from.Value.ToString("yyyy-MM-dd HH:mm:ss.000000"), ["timezone_type"] = 3, ["timezone"] = "UTC"
                            }
                        }, 403);
                    }
                    c.Response.Headers.Authorization = "Bearer " + Jwt(user, (int?)store.Root["jwt_lifetime_minutes"] ?? 720);
                    return Json(new JsonObject { ["status"] = "OK" });
                }
            });

            var api = app.Authorized("", store);
            api.MapGet("/user/infos", (HttpContext c) =>
            {
                var me = c.Me();
                return Json(new JsonObject
                {
                    ["person_rendario_id"] = (int)me["rendario_id"],
                    ["person_first_name"] = (string)me["first_name"],
                    ["person_family_name"] = (string)me["family_name"],
                    ["emails"] = new JsonArray(new JsonObject { ["email"] = (string)me["email"], ["is_main"] = true })
                });
            });

            api.MapPost("/2fa/request", (HttpContext c) =>
            {
                var me = c.Me();
                var code = Random.Shared.Next(0, 1000000).ToString("D6");
                lock (store.Lock) ((JsonObject)(store.Root["two_fa_codes"] ??= new JsonObject()))[me["rendario_id"].ToString()] = code;
                Console.WriteLine($"[2FA] code for {me["rendario_id"]} ({me["email"]}): {code}");
                return Ok();
            });

            api.MapPost("/2fa/verification", async (HttpContext c) =>
            {
                var code = (string)(await ReadBody(c.Request)).Json["code"];
                lock (store.Lock)
                {
                    var codes = (JsonObject)(store.Root["two_fa_codes"] ??= new JsonObject());
                    var key = c.Me()["rendario_id"].ToString();
                    var valid = code != null && (string)codes[key] == code.Trim();
                    if (valid) codes.Remove(key);
                    return Json(new JsonObject { ["valid"] = valid });
                }
            });

            api.MapPost("/mobile/token", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var entry = int.TryParse(body["code"]?.ToString(), out var uid) ? store.Find("device_tokens", "mobile_device_token_uid", uid) : null;
                    if (entry == null) store["device_tokens"].Add(entry = new JsonObject { ["mobile_device_token_uid"] = store.NextId() });
                    entry["rendario_id"] = (int)c.Me()["rendario_id"];
                    entry["token"] = (string)body["token"];
                    entry["system"] = (string)body["system"];
                    return Json(new JsonObject { ["mobile_device_token_uid"] = (int)entry["mobile_device_token_uid"] });
                }
            });

            api.MapDelete("/mobile/token/{code:int}", (int code) =>
            {
                lock (store.Lock)
                    return store["device_tokens"].Remove(store.Find("device_tokens", "mobile_device_token_uid", code)) ? Ok() : NotFound("Token");
            });

            // Vet account request, sent before any login: the person is kept for review.
            app.MapPost("/account/vet", async (HttpContext c) =>
            {
                var person = (await ReadBody(c.Request)).Json;
                if (string.IsNullOrWhiteSpace((string)person["email"]) || string.IsNullOrWhiteSpace((string)person["familyname"]))
                    return Error(400, "api_missingFields", "Mandatory fields are missing");
                if (!IsEmail((string)person["email"])) return Error(400, "api_invalidEmail", "The e-mail address is not valid");
                lock (store.Lock)
                {
                    person["request_uid"] = store.NextId();
                    store["vet_requests"].Add(person);
                }
                return Ok();
            });

            // Mobile API, used before any login: account match ("OK" when the person is known) and the request for a new account.
            app.MapPost("/mobile-api/account", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock) store["account_matches"].Add(body.DeepClone());
                if (!IsEmail((string)body["email"])) return Error(400, "api_invalidEmail", "The e-mail address is not valid");
                bool Same(JsonObject u, string userKey, string key) => string.Equals(((string)u[userKey])?.Trim(), ((string)body[key])?.Trim(), StringComparison.OrdinalIgnoreCase);
                lock (store.Lock)
                {
                    var known = store["users"].OfType<JsonObject>().Any(u => Same(u, "first_name", "firstName") && Same(u, "family_name", "familyName") && Same(u, "birth_date", "dateBirth"));
                    if (known) return Json(new JsonObject { ["status"] = "OK" });
                    return Json(new JsonObject { ["status"] = "NO_MATCH", ["request"] = Base64UrlTextEncoder.Encode(Encoding.UTF8.GetBytes(body.ToJsonString())) });
                }
            });

            app.MapPost("/mobile-api/account/new", async (HttpContext c) =>
            {
                JsonObject request;
                try { request = JsonNode.Parse(Encoding.UTF8.GetString(Base64UrlTextEncoder.Decode((string)(await ReadBody(c.Request)).Json["request"]))).AsObject(); }
                catch (Exception) { return Json(new JsonObject { ["status"] = "INVALID_REQUEST" }); }
                lock (store.Lock)
                {
                    request["request_uid"] = store.NextId();
                    store["account_requests"].Add(request);
                }
                return Ok();
            });

            // Files the app downloads: reader list and settings, countries, global messages, app update.
            app.MapGet("/horseapp_config.json", () => { lock (store.Lock) return Json(store.Root["config"]); });
            app.MapGet("/s3/countries.json", () => { lock (store.Lock) return Json(store["countries"]); });
            app.MapGet("/messages/global_message.json", () => { lock (store.Lock) return Json(store["global_messages"]); });
            app.MapPost("/mobile/app_update", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var update = store.Root["app_update"].AsObject();
                    var mine = Version((string)body["app_version"]);
                    var state = mine >= Version((string)update["app_version"]) ? "no" : mine < Version((string)update["min_app_version"]) ? "required" : "optional";
                    return Json(new JsonObject
                    {
                        ["app_version"] = (string)update["app_version"],
                        ["build_version"] = (string)update["build_version"],
                        ["update_available"] = state,
                        ["message"] = update["message"]?.DeepClone(),
                        ["url"] = (string)update["url"],
                        ["default_key"] = (string)update["default_key"]
                    });
                }
            });

            // Web pages the app opens in a web view or browser.
            app.MapGet("/data/User/LostPassword.aspx", () => Page("Lost password",
                "<form method='post'><label>RENDARIO ID or e-mail <input name='login'/></label> <button type='submit'>Send</button></form>"));
            app.MapPost("/data/User/LostPassword.aspx", async (HttpContext c) =>
            {
                var login = (await c.Request.ReadFormAsync())["login"].ToString().Trim();
                JsonObject user;
                lock (store.Lock)
                    user = store["users"].OfType<JsonObject>().FirstOrDefault(u => u["rendario_id"].ToString() == login || string.Equals((string)u["email"], login, StringComparison.OrdinalIgnoreCase));
                if (user != null) Console.WriteLine($"[mail] password reset link sent to {user["email"]}");
                return Page("Lost password", user != null ? "<p>An e-mail with a reset link was sent.</p>" : "<p>No account matches.</p>");
            });
            app.MapGet("/data/Person/Detail.aspx", (HttpContext c) =>
            {
                c.Request.Headers.Authorization = "Bearer " + c.Request.Query["mobileToken"];
                var me = Caller(c, store);
                if (me == null) return Page("My profile", "<p>Session expired, please log in again.</p>", 401);
                return Page("My profile", $"<dl><dt>RENDARIO ID</dt><dd>{me["rendario_id"]}</dd><dt>Name</dt><dd>{Html(me["first_name"])} {Html(me["family_name"])}</dd>"
                    + $"<dt>E-mail</dt><dd>{Html(me["email"])}</dd><dt>Nationality</dt><dd>{Html(me["nationality"])}</dd></dl>");
            });
            app.MapGet("/data/GroomSelfRegistration", () => Page("Groom self-registration",
                "<form method='post'><label>First name <input name='first_name'/></label> <label>Family name <input name='family_name'/></label> "
                + "<label>E-mail <input name='email'/></label> <button type='submit'>Register</button></form>"));
            app.MapPost("/data/GroomSelfRegistration", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (store.Lock)
                    store["account_requests"].Add(new JsonObject
                    {
                        ["request_uid"] = store.NextId(), ["firstName"] = form["first_name"].ToString(), ["familyName"] = form["family_name"].ToString(),
                        ["email"] = form["email"].ToString(), ["groups"] = new JsonArray("GRM")
                    });
                return Page("Groom self-registration", "<p>Your registration was received.</p>");
            });
        }

        static Version Version(string v) => System.Version.TryParse(v, out var parsed) ? parsed : new Version(0, 0);

        static bool IsEmail(string s) => System.Net.Mail.MailAddress.TryCreate(s?.Trim(), out var a) && a.Address == s.Trim() && a.Host.Contains('.');

        static string Html(JsonNode n) => WebUtility.HtmlEncode(n?.ToString() ?? "");

        static IResult Page(string title, string body, int status = 200) =>
            Results.Content($"<!DOCTYPE html><html><head><meta charset='utf-8'><title>{title}</title></head><body><h1>{title}</h1>{body}</body></html>",
                "text/html", Encoding.UTF8, status);
    }
}
