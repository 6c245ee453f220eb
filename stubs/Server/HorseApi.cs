// Stand-in for the backend's horse records: search, scans, documents, vaccinations, PCR tests, temperatures, sanctions,
// pony measurements, transportations and the user's own horses.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using static HorseApp.Server.HorseAppServer;
using static HorseApp.Server.Views;

namespace HorseApp.Server
{
    static class HorseApi
    {
        public static void Map(WebApplication app, Store store)
        {
            var api = app.Authorized("", store);
            var mobile = app.Authorized("/mobile-api", store);

            // Search by name, RENDARIO id or microchip, and by passport barcode (404 when no horse has it).
            mobile.MapPost("/horse/search", async (HttpContext c) =>
            {
                var q = (await ReadBody(c.Request)).Json["q"]?.ToString().Trim() ?? "";
                lock (store.Lock)
                    return Json(new JsonArray(store["horses"].OfType<JsonObject>()
                        .Where(h => q.Length > 0 && new[] { "name", "rendario_id", "microchip_id" }.Any(k => h[k]?.ToString().Contains(q, StringComparison.OrdinalIgnoreCase) == true))
                        .Select(h => (JsonNode)Horse(c, store, h, false)).ToArray()));
            });
            mobile.MapPost("/horse/search/barcode", async (HttpContext c) =>
            {
                var b = (await ReadBody(c.Request)).Json["b"]?.ToString().Trim();
                lock (store.Lock)
                {
                    var found = store["horses"].OfType<JsonObject>().Where(h => b != null && ((string)h["barcode"] == b || (string)h["rendario_id"] == b)).ToList();
                    return found.Count == 0 ? NotFound("Horse") : Json(new JsonArray(found.Select(h => (JsonNode)Horse(c, store, h, false)).ToArray()));
                }
            });

            // A scan by microchip, or without one for a horse chosen otherwise; the reply is the horse with its scans.
            api.MapPost("/horse/scan", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var chip = body["microchip"]?.ToString();
                    var horse = !string.IsNullOrEmpty(chip)
                        ? store["horses"].OfType<JsonObject>().FirstOrDefault(h => (string)h["microchip_id"] == chip.Trim())
                        : int.TryParse(body["horse_uid"]?.ToString(), out var huid) ? store.Horse(huid) : null;
                    if (horse == null) return NotFound("Horse");
                    var me = c.Me();
                    var scan = Copy(body);
                    scan["scan_uid"] = store.NextId();
                    scan["horse_uid"] = (int)horse["horse_uid"];
                    scan["microchip"] ??= (string)horse["microchip_id"];
                    scan["scan_date_time_utc"] = Store.Time(DateTime.UtcNow);
                    scan["person_feiid"] = me["rendario_id"].ToString();
                    scan["person_firstname"] = (string)me["first_name"];
                    scan["person_lastname"] = (string)me["family_name"];
                    // The place: the city and country the phone named, else those of the show; an empty part is left out.
                    var show = int.TryParse(body["show_uid"]?.ToString(), out var suid) ? store.Show(suid) : null;
                    var country = store["countries"].FirstOrDefault(n => (string)n["codeNoc"] == (string)show?["country_noc"])?["name"];
                    string Part(string key, string atShow) => string.IsNullOrWhiteSpace(body[key]?.ToString()) ? atShow : body[key].ToString();
                    scan["gps_location_name"] = string.Join(", ", new[] { Part("gps_location_city", (string)show?["venue_complement"]), Part("gps_location_country", (string)country) }
                        .Where(part => !string.IsNullOrWhiteSpace(part)));
                    store["scans"].Add(scan);
                    return Json(Horse(c, store, horse));
                }
            });

            api.MapGet("/horse/{uid:int}", (HttpContext c, int uid) => { lock (store.Lock) return store.Horse(uid) is JsonObject h ? Json(Horse(c, store, h)) : NotFound("Horse"); });
            api.MapGet("/horse/{uid:int}/card", (HttpContext c, int uid) => { lock (store.Lock) return store.Horse(uid) is JsonObject h ? Json(Horse(c, store, h)) : NotFound("Horse"); });

            // Passport documents (mobile API) and the upload of one part of one of them.
            mobile.MapGet("/horse/{uid:int}/documents", (HttpContext c, int uid) =>
            {
                lock (store.Lock)
                    return store.Horse(uid) is JsonObject h ? Json(Passport(c, h)) : NotFound("Horse");
            });
            mobile.MapPost("/documents/horseDocument/{docUid:int}", async (HttpContext c, int docUid) =>
            {
                var body = await ReadBody(c.Request);
                lock (store.Lock)
                {
                    var document = store["horses"].OfType<JsonObject>().SelectMany(h => h["documents"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                        .FirstOrDefault(d => (int)d["horse_document_uid"] == docUid);
                    if (document == null) return NotFound("Document");
                    if (body.Files.Count == 0) return Error(400, "api_noFile", "No file received");
                    var gender = body.Json["gender_code"]?.ToString();
                    var parts = (document["parts"] ??= new JsonArray()).AsArray();
                    foreach (var old in parts.OfType<JsonObject>().Where(p => (string)p["gender_code"] == gender).ToList()) parts.Remove(old);
                    parts.Add(StoreFile(store, body.Files[0], new JsonObject { ["gender_code"] = gender, ["status"] = "pending" }));
                    document["upload_date"] = Store.Time(DateTime.UtcNow);
                    return Ok();
                }
            });
            mobile.MapGet("/documents/part/{partUid:int}", (int partUid) =>
            {
                lock (store.Lock) return File(store, partUid);
            });

            // Transportations, their cancellation and their steps.
            api.MapPost("/horse/{uid:int}/transportation", async (HttpContext c, int uid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    if (store.Horse(uid) == null) return NotFound("Horse");
                    body["transportationUid"] = store.NextId();
                    body["horse_uid"] = uid;
                    body["status"] = "ongoing";
                    body["steps"] = new JsonArray();
                    store["transportations"].Add(body);
                    return Json(new JsonObject { ["transportationUid"] = (int)body["transportationUid"] });
                }
            });
            api.MapPatch("/horse/{uid:int}/transportation/{tuid:int}", async (HttpContext c, int uid, int tuid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var t = store.Find("transportations", "transportationUid", tuid);
                    if (t == null || (int)t["horse_uid"] != uid) return NotFound("Transportation");
                    if ((bool?)body["isCancel"] == true) t["status"] = "cancelled";
                    return Ok();
                }
            });
            api.MapPost("/horse/{uid:int}/transportation/{tuid:int}/step", async (HttpContext c, int uid, int tuid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var t = store.Find("transportations", "transportationUid", tuid);
                    if (t == null || (int)t["horse_uid"] != uid) return NotFound("Transportation");
                    var scan = body["horseScan"]?.DeepClone();
                    if (scan != null) scan["scan_date_time_utc"] = Store.Time(DateTime.UtcNow);
                    t["steps"].AsArray().Add(new JsonObject { ["name"] = body["name"]?.DeepClone(), ["type"] = body["type"]?.DeepClone(), ["horse_scan"] = scan });
                    if ((int?)body["type"] == 1) t["status"] = "completed";
                    return Ok();
                }
            });

            // Vaccinations: the horse with one aggregate per vaccine, creation, photos, deletion.
            api.MapGet("/horse/{uid:int}/vaccinations", (HttpContext c, int uid) =>
            {
                lock (store.Lock)
                {
                    var horse = store.Horse(uid);
                    if (horse == null) return NotFound("Horse");
                    var json = Horse(c, store, horse, false);
                    // One aggregate per vaccine the horse has received; none for a horse never vaccinated.
                    json["vaccination_aggregates"] = new JsonArray(store["vaccines"].OfType<JsonObject>()
                        .Where(v => store.All("vaccinations", "horse_uid", uid).Any(d => (string)d["vaccine"]?["vaccine_code"] == (string)v["vaccine_code"]))
                        .Select(v => (JsonNode)Aggregate(c, store, uid, v)).ToArray());
                    return Json(json);
                }
            });
            api.MapPost("/horse/{uid:int}/vaccination/{code}", async (HttpContext c, int uid, string code) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var vaccine = store["vaccines"].OfType<JsonObject>().FirstOrDefault(v => (string)v["vaccine_code"] == code);
                    if (store.Horse(uid) == null || vaccine == null) return NotFound("Horse or vaccine");
                    if (!c.Me().Can("canVaccinate")) return Error(403, "api_forbidden", "Not allowed to vaccinate");
                    var existing = int.TryParse(body["vaccination_uid"]?.ToString(), out var vuid) ? store.Find("vaccinations", "vaccination_uid", vuid) : null;
                    var v = existing ?? new JsonObject { ["vaccination_uid"] = store.NextId(), ["horse_uid"] = uid, ["has_photo"] = false, ["is_history"] = false };
                    foreach (var key in new[] { "administration_date", "vaccine_course", "vaccine_brand", "vaccine_brand_other_name", "batch_number", "scan" })
                        if (body.ContainsKey(key)) v[key] = body[key]?.DeepClone();
                    if (existing == null) v["is_history"] = (string)body["is_history"] == "true";
                    (v["scan"] as JsonObject)?.Remove("horse");
                    v["vaccine"] = Copy(vaccine, "courses", "brands", "validity_days");
                    // A dose without photos is a draft; its photos submit it for validation.
                    v["status"] = (bool?)v["has_photo"] == true ? "pending" : "draft";
                    if (existing == null) store["vaccinations"].Add(v);
                    // The course must follow the horse's previous one for this vaccine; the record is kept either way.
                    var course = vaccine["courses"].AsArray().OfType<JsonObject>().FirstOrDefault(k => (int?)k["vaccine_course_uid"] == (int?)v["vaccine_course"]?["vaccine_course_uid"]);
                    var previous = store.All("vaccinations", "horse_uid", uid)
                        .Where(o => o != v && (string)o["vaccine"]["vaccine_code"] == code && Store.Date(o["administration_date"]) <= Store.Date(v["administration_date"]))
                        .OrderByDescending(o => Store.Date(o["administration_date"])).FirstOrDefault();
                    var expected = (int?)course?["previous_vaccine_course"]?["vaccine_course_uid"];
                    var had = (int?)previous?["vaccine_course"]?["vaccine_course_uid"];
                    if (expected != null && had != expected && !(had == (int?)course["vaccine_course_uid"] && (bool?)course["can_be_previous_of_itself"] == true))
                        return Error(400, "api_vaccinationNotRelatedToPreviousCourse", "This vaccination does not follow the previous course; it will be reviewed.");
                    return Json(Vaccination(c, v));
                }
            });
            api.MapPost("/vaccination/{vuid:int}/documents", async (HttpContext c, int vuid) =>
            {
                var body = await ReadBody(c.Request);
                lock (store.Lock)
                {
                    var v = store.Find("vaccinations", "vaccination_uid", vuid);
                    if (v == null) return NotFound("Vaccination");
                    var document = (v["horse_document"] ??= new JsonObject
                    {
                        ["horse_document_uid"] = store.NextId(), ["date"] = v["administration_date"]?.DeepClone(),
                        ["horse_document_status"] = "N/A", ["parts"] = new JsonArray()
                    }).AsObject();
                    document["upload_date"] = Store.Time(DateTime.UtcNow);
                    var parts = document["parts"].AsArray();
                    foreach (var file in body.Files)
                    {
                        foreach (var old in parts.OfType<JsonObject>().Where(p => (string)p["doc_name"] == file.Name).ToList()) parts.Remove(old);
                        parts.Add(StoreFile(store, file, new JsonObject { ["horse_uid"] = (int)v["horse_uid"] }));
                    }
                    v["has_photo"] = parts.Count > 0;
                    v["status"] = "pending";
                    return Ok();
                }
            });
            api.MapDelete("/vaccination/{vuid:int}", (int vuid) =>
            {
                lock (store.Lock) return store["vaccinations"].Remove(store.Find("vaccinations", "vaccination_uid", vuid)) ? Ok() : NotFound("Vaccination");
            });
            api.MapDelete("/vaccination/{vuid:int}/document/{name}", (int vuid, string name) =>
            {
                lock (store.Lock)
                {
                    var parts = store.Find("vaccinations", "vaccination_uid", vuid)?["horse_document"]?["parts"]?.AsArray();
                    var part = parts?.OfType<JsonObject>().FirstOrDefault(p => (string)p["doc_name"] == name.Trim() || p["horse_document_part_uid"]?.ToString() == name.Trim());
                    if (part == null) return NotFound("Photo");
                    parts.Remove(part);
                    store.Find("vaccinations", "vaccination_uid", vuid)["has_photo"] = parts.Count > 0;
                    return Ok();
                }
            });
            api.MapGet("/vaccination/{vuid:int}/document_part/{partUid:int}", (int vuid, int partUid) => { lock (store.Lock) return File(store, partUid); });
            api.MapGet("/params/vaccines/{code}/details/courses", (string code) => VaccineParam(store, code, "courses"));
            api.MapGet("/params/vaccines/{code}/details/brands", (string code) => VaccineParam(store, code, "brands"));
            api.MapGet("/params/temperature", () => { lock (store.Lock) return Json(store.Root["temperature_params"]); });

            // PCR tests: the list, the current one, an upload of a new one, a part's file.
            api.MapGet("/horse/{uid:int}/pcr_tests", (HttpContext c, int uid) =>
            {
                lock (store.Lock) return Json(new JsonArray(PcrTests(c, store, uid).Select(d => (JsonNode)d).ToArray()));
            });
            api.MapGet("/horse/{uid:int}/pcr_test/current", (HttpContext c, int uid) =>
            {
                lock (store.Lock) return Json(PcrTests(c, store, uid).FirstOrDefault());
            });
            api.MapPost("/horse/{uid:int}/pcr_test/documents", async (HttpContext c, int uid) =>
            {
                var body = await ReadBody(c.Request);
                var date = Store.Date(body.Json["testDate"] ?? body.Json["test_date"] ?? body.Json["TestDate"]);
                lock (store.Lock)
                {
                    if (store.Horse(uid) == null) return NotFound("Horse");
                    var result = AddPcrTest(store, uid, date, body);
                    return result ?? Ok();
                }
            });
            api.MapGet("/horse/{uid:int}/pcr_tests/document_part/{partUid:int}", (int uid, int partUid) => { lock (store.Lock) return File(store, partUid); });

            // Temperatures, twice a day; a day already recorded takes the new half-days.
            api.MapGet("/horse/{uid:int}/temperatures", (int uid) =>
            {
                lock (store.Lock)
                    return Json(new JsonArray(store.All("temperatures", "horse_uid", uid).OrderByDescending(t => Store.Date(t["date"]))
                        .Select(t => (JsonNode)Statement(t)).ToArray()));
            });
            api.MapPost("/horse/{uid:int}/temperature", async (HttpContext c, int uid) => await Temperature(c, store, uid, null));
            api.MapPatch("/horse/{uid:int}/temperature/{tuid:int}", async (HttpContext c, int uid, int tuid) => await Temperature(c, store, uid, tuid));

            api.MapGet("/horse/{uid:int}/sanctions", (int uid) =>
            {
                lock (store.Lock)
                    return Json(new JsonArray(store.All("sanctions", "horse_uid", uid).Select(x =>
                    {
                        var json = Copy(x, "horse_uid", "show_uid");
                        if (store.Show((int)x["show_uid"]) is JsonObject show) json["show"] = Copy(show, "assigned", "oc_members");
                        return (JsonNode)json;
                    }).ToArray()));
            });

            // Pony measurement: kept with its certificate; the horse is a pony when under the session's limit.
            api.MapPost("/horse/{uid:int}/pony_measurement", async (HttpContext c, int uid) =>
            {
                var body = await ReadBody(c.Request);
                lock (store.Lock)
                {
                    var horse = store.Horse(uid);
                    if (horse == null) return NotFound("Horse");
                    if (!c.Me().Can("canMeasurePony")) return Error(403, "api_forbidden", "Not allowed to measure ponies");
                    var height = (double?)body.Json["height"];
                    if (height is not > 0) return Error(400, "api_invalidHeight", "Invalid height");
                    var session = store["pony_measurement_sessions"].OfType<JsonObject>().First();
                    var limit = (double)session[(bool?)body.Json["is_shoed"] == true ? "max_height_shoed" : "max_height_not_shoed"];
                    var measurement = Copy(body.Json);
                    measurement["horse_uid"] = uid;
                    measurement["date"] = Store.Time(DateTime.UtcNow);
                    measurement["person_rendario_id"] = (int)c.Me()["rendario_id"];
                    if (body.Files.FirstOrDefault(f => f.Name == "certificate_file") is Upload certificate)
                        measurement["certificate"] = StoreFile(store, certificate, new JsonObject());
                    store["pony_measurements"].Add(measurement);
                    horse["last_measurement_date"] = measurement["date"].DeepClone();
                    horse["is_pony"] = height <= limit;
                    return Json(Horse(c, store, horse));
                }
            });
            api.MapGet("/pony_measurement/sessions", () => { lock (store.Lock) return Json(store["pony_measurement_sessions"]); });

            // The caller's horses (those he is associated with) and the people associated with a horse.
            api.MapGet("/my-horses", (HttpContext c) =>
            {
                lock (store.Lock)
                {
                    var me = (int)c.Me()["rendario_id"];
                    return Json(new JsonArray(store["associations"].OfType<JsonObject>().Where(a => (int)a["person_rendario_id"] == me)
                        .Select(a => store.Horse((int)a["horse_uid"])).Where(h => h != null).Select(h => (JsonNode)Horse(c, store, h, false)).ToArray()));
                }
            });
            api.MapPost("/my-horses/{huid:int}/association", async (HttpContext c, int huid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var me = c.Me();
                    if (store.Horse(huid) == null) return NotFound("Horse");
                    if (store.All("associations", "horse_uid", huid).Any(a => (int)a["person_rendario_id"] == (int)me["rendario_id"]))
                        return Error(409, "api_alreadyAssociated", "You are already associated with this horse");
                    store["associations"].Add(new JsonObject
                    {
                        ["association_uid"] = store.NextId(), ["horse_uid"] = huid, ["person_rendario_id"] = (int)me["rendario_id"],
                        ["relationship"] = body["relationship"]?.ToString() ?? "other", ["relationship_other"] = body["relationship_other"]?.ToString(),
                        ["comment"] = body["comment"]?.ToString(), ["association_date"] = Store.Time(DateTime.UtcNow)
                    });
                    return Ok();
                }
            });
            api.MapDelete("/my-horses/{huid:int}/association/{auid:int}", (HttpContext c, int huid, int auid) =>
            {
                lock (store.Lock)
                {
                    var a = store.Find("associations", "association_uid", auid);
                    if (a == null || (int)a["horse_uid"] != huid) return NotFound("Association");
                    if (!store.All("associations", "horse_uid", huid).Any(x => (int)x["person_rendario_id"] == (int)c.Me()["rendario_id"]))
                        return Error(403, "api_forbidden", "Not associated with this horse");
                    store["associations"].Remove(a);
                    return Ok();
                }
            });
            api.MapGet("/my-horses/{huid:int}/associations", (int huid) =>
            {
                lock (store.Lock)
                    return Json(new JsonArray(store.All("associations", "horse_uid", huid).Select(a =>
                    {
                        var person = store.User((int)a["person_rendario_id"]);
                        return (JsonNode)new JsonObject
                        {
                            ["association_uid"] = (int)a["association_uid"], ["person_rendario_id"] = a["person_rendario_id"].ToString(),
                            ["firstname"] = (string)person?["first_name"], ["familyname"] = (string)person?["family_name"],
                            ["relationship"] = (string)a["relationship"], ["picture"] = null, ["association_date"] = a["association_date"]?.DeepClone()
                        };
                    }).ToArray()));
            });
            api.MapPost("/my-horses/{huid:int}/association/{auid:int}/report", async (HttpContext c, int huid, int auid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var a = store.Find("associations", "association_uid", auid);
                    if (a == null || (int)a["horse_uid"] != huid) return NotFound("Association");
                    ((a["reports"] ??= new JsonArray()).AsArray()).Add(new JsonObject
                    {
                        ["by"] = (int)c.Me()["rendario_id"], ["message"] = body["message"]?.ToString(), ["date"] = Store.Time(DateTime.UtcNow)
                    });
                    return Ok();
                }
            });
        }

        /// <summary>
        /// The passport documents of a horse, each part with its download URL and identity kind. A document counts its
        /// required kinds holding a part that is not refused; the kinds without such a part may still be uploaded.
        /// </summary>
        static JsonObject Passport(HttpContext c, JsonObject horse)
        {
            var documents = new JsonArray();
            foreach (var d in horse["documents"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                var genders = d["genders"]?.AsArray().OfType<JsonObject>().ToList() ?? new System.Collections.Generic.List<JsonObject>();
                var parts = d["parts"]?.AsArray().OfType<JsonObject>().ToList() ?? new System.Collections.Generic.List<JsonObject>();
                bool Held(JsonObject g) => parts.Any(p => (string)p["gender_code"] == (string)g["genderCode"] && (string)p["status"] != "refused");
                var json = Copy(d, "genders");
                json["parts"] = new JsonArray(parts.Select(p =>
                {
                    var part = Part(c, p, $"/mobile-api/documents/part/{p["horse_document_part_uid"]}");
                    part["horse_identity_gender"] = genders.FirstOrDefault(g => (string)g["genderCode"] == (string)p["gender_code"])?.DeepClone();
                    return (JsonNode)part;
                }).ToArray());
                json["number_parts_required"] = genders.Count(g => (bool?)g["isRequired"] == true);
                json["number_parts_required_uploaded"] = genders.Count(g => (bool?)g["isRequired"] == true && Held(g));
                json["uploadable_identities_gender"] = new JsonArray(genders.Where(g => !Held(g)).Select(g => (JsonNode)g.DeepClone()).ToArray());
                documents.Add(json);
            }
            return new JsonObject { ["horse_uid"] = (int)horse["horse_uid"], ["documents"] = documents };
        }

        /// <summary>Keeps an uploaded file and returns the part describing it.</summary>
        public static JsonObject StoreFile(Store store, Upload file, JsonObject part)
        {
            var uid = store.NextId();
            var extension = System.IO.Path.GetExtension(file.FileName ?? "").TrimStart('.').ToUpperInvariant();
            if (extension == "") extension = file.ContentType?.Contains("pdf") == true ? "PDF" : "JPG";
            var mime = extension == "PDF" ? "application/pdf" : extension == "PNG" ? "image/png" : "image/jpeg";
            ((JsonObject)(store.Root["files"] ??= new JsonObject()))[uid.ToString()] = new JsonObject
            {
                ["content_type"] = mime, ["data"] = Convert.ToBase64String(file.Data)
            };
            part["horse_document_part_uid"] = uid;
            part["doc_name"] = file.FileName;
            part["doc_extension"] = extension;
            part["doc_mime_type"] = mime;
            part["document_extension"] = extension;
            part["document_mime_type"] = mime;
            part["is_uploaded"] = true;
            part["has_access"] = true;
            part["file"] = uid.ToString();
            return part;
        }

        /// <summary>The bytes of a document part, wherever the part is kept.</summary>
        static IResult File(Store store, int partUid)
        {
            var part = store.Root.DescendantObjects().FirstOrDefault(o => (int?)o["horse_document_part_uid"] == partUid && o["file"] != null);
            var file = part == null ? null : store.Root["files"]?[(string)part["file"]];
            if (file == null) return NotFound("File");
            return Results.Bytes(Convert.FromBase64String((string)file["data"]), (string)file["content_type"]);
        }

        public static System.Collections.Generic.IEnumerable<JsonObject> DescendantObjects(this JsonNode node)
        {
            if (node is JsonObject o)
            {
                yield return o;
                foreach (var child in o.Select(p => p.Value).Where(v => v != null).SelectMany(DescendantObjects)) yield return child;
            }
            else if (node is JsonArray a)
                foreach (var child in a.Where(v => v != null).SelectMany(DescendantObjects)) yield return child;
        }

        static JsonObject Vaccination(HttpContext c, JsonObject v)
        {
            var json = Copy(v, "horse_uid");
            if (json["horse_document"] is JsonObject document)
                document["parts"] = new JsonArray(v["horse_document"]["parts"].AsArray().OfType<JsonObject>()
                    .Select(p => (JsonNode)Part(c, p, $"/vaccination/{v["vaccination_uid"]}/document_part/{p["horse_document_part_uid"]}")).ToArray());
            return json;
        }

        /// <summary>One vaccine's summary for a horse: the latest dose, whether it has expired, every dose newest first.</summary>
        static JsonObject Aggregate(HttpContext c, Store store, int horseUid, JsonObject vaccine)
        {
            var doses = store.All("vaccinations", "horse_uid", horseUid).Where(v => (string)v["vaccine"]?["vaccine_code"] == (string)vaccine["vaccine_code"])
                .OrderByDescending(v => Store.Date(v["administration_date"])).ToList();
            var latest = doses.FirstOrDefault();
            var date = Store.Date(latest?["administration_date"]);
            return new JsonObject
            {
                ["vaccine"] = Copy(vaccine, "courses", "brands", "validity_days"),
                ["latest_administration_date"] = latest?["administration_date"]?.DeepClone(),
                ["is_expired"] = date == null ? null : date.Value.AddDays((int?)vaccine["validity_days"] ?? 365) < DateTime.Today,
                ["latest_vaccine_course"] = latest?["vaccine_course"]?.DeepClone(),
                ["vaccinations"] = new JsonArray(doses.Select(v => (JsonNode)Vaccination(c, v)).ToArray())
            };
        }

        static IResult VaccineParam(Store store, string code, string list)
        {
            lock (store.Lock)
                return store["vaccines"].OfType<JsonObject>().FirstOrDefault(v => (string)v["vaccine_code"] == code) is JsonObject vaccine
                    ? Json(vaccine[list]) : NotFound("Vaccine");
        }

        /// <summary>The horse's PCR tests, newest first; an accepted test older than the validity turns EXPIRED.</summary>
        internal static System.Collections.Generic.IEnumerable<JsonObject> PcrTests(HttpContext c, Store store, int uid) =>
            store.All("pcr_tests", "horse_uid", uid).OrderByDescending(d => Store.Date(d["date"])).ThenByDescending(d => Store.Date(d["upload_date"])).Select(d =>
            {
                var json = Copy(d, "horse_uid");
                if ((string)d["horse_document_status"] == "ACCEPTED" && Store.Date(d["date"]) < DateTime.Today.AddDays(-((int?)store.Root["pcr_validity_days"] ?? 5)))
                    json["horse_document_status"] = "EXPIRED";
                json["parts"] = new JsonArray(d["parts"].AsArray().OfType<JsonObject>()
                    .Select(p => (JsonNode)Part(c, p, $"/horse/{uid}/pcr_tests/document_part/{p["horse_document_part_uid"]}")).ToArray());
                return json;
            });

        /// <summary>Records a PCR test taken on date with the body's files; an error reply when the date is wrong.</summary>
        public static IResult AddPcrTest(Store store, int horseUid, DateTime? date, Body body)
        {
            if (date == null || date.Value.Date > DateTime.Today) return Error(400, "api_invalidDateTest", "The test date is not valid");
            if (body.Files.Count == 0) return Error(400, "api_noFile", "No file received");
            store["pcr_tests"].Add(new JsonObject
            {
                ["horse_document_uid"] = store.NextId(), ["horse_uid"] = horseUid, ["date"] = Store.Time(date.Value),
                ["upload_date"] = Store.Time(DateTime.UtcNow), ["horse_document_status"] = "N/A",
                ["parts"] = new JsonArray(body.Files.Select(f => (JsonNode)StoreFile(store, f, new JsonObject { ["horse_uid"] = horseUid })).ToArray())
            });
            return null;
        }

        /// <summary>True when a temperature in °C lies within the parameters' limits.</summary>
        public static bool ValidTemperature(Store store, double celsius) =>
            celsius >= ((double?)store.Root["temperature_params"]?["temp_min_celcius"] ?? 35) && celsius <= ((double?)store.Root["temperature_params"]?["temp_max_celcius"] ?? 45);

        /// <summary>A day's statement as the app reads it: its date at noon, the time the app gives each day it sends and looks up.</summary>
        static JsonObject Statement(JsonObject t)
        {
            var json = Copy(t, "horse_uid");
            json["date"] = Store.Time(Store.Date(t["date"]).Value.Date.AddHours(12));
            return json;
        }

        static async System.Threading.Tasks.Task<IResult> Temperature(HttpContext c, Store store, int uid, int? tuid)
        {
            var body = (await ReadBody(c.Request)).Json;
            var date = Store.Date(body["date"]);
            lock (store.Lock)
            {
                if (store.Horse(uid) == null) return NotFound("Horse");
                if (date == null) return Error(400, "api_invalidDate", "Missing date");
                // Until a horse's back-dating date, its statements may go further back.
                var backdating = Store.Date(store.Horse(uid)["allow_temperature_backdating_date"]) >= DateTime.UtcNow;
                var days = (int?)store.Root["config"]?["temperature"]?[backdating ? "nb_days_horse_backdating_allow_submit" : "nb_days_allow_submit"] ?? 3;
                if (date.Value.Date > DateTime.Today || date.Value.Date <= DateTime.Today.AddDays(-days))
                    return Error(400, "api_invalidDate", "Temperatures can't be recorded for this date");
                var me = c.Me();
                foreach (var half in new[] { "temperature_am", "temperature_pm" })
                {
                    if (body[half] is not JsonObject h) continue;
                    if (!ValidTemperature(store, (double?)h["value"] ?? 0)) return Error(400, "api_invalidTemperature", "The temperature is out of range");
                    h["user"] ??= new JsonObject
                    {
                        ["person_first_name"] = (string)me["first_name"], ["person_family_name"] = (string)me["family_name"], ["person_rendario_id"] = (int)me["rendario_id"]
                    };
                }
                var record = tuid != null ? store.Find("temperatures", "temperature_statement_uid", tuid.Value)
                    : store.All("temperatures", "horse_uid", uid).FirstOrDefault(t => Store.Date(t["date"])?.Date == date.Value.Date);
                if (tuid != null && (record == null || (int)record["horse_uid"] != uid)) return NotFound("Temperature");
                if (record == null)
                    store["temperatures"].Add(record = new JsonObject { ["temperature_statement_uid"] = store.NextId(), ["horse_uid"] = uid });
                record["date"] = date.Value.ToString("yyyy-MM-dd'T'00:00:00");
                foreach (var half in new[] { "temperature_am", "temperature_pm" })
                    if (body[half] is JsonObject h) record[half] = h.DeepClone();
                return Json(Statement(record));
            }
        }
    }
}
