// Stand-in for the backend's shows: lists, scanned horses, movements, temperature checks, self-certifications, reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using static HorseApp.Server.HorseAppServer;
using static HorseApp.Server.Views;

namespace HorseApp.Server
{
    /// <summary>
    /// Registers the show endpoints on a route group whose filter turns away callers without a
    /// valid JWT, and keeps the horse's path through a show in the shared JSON store: scans,
    /// temperature readings, self-certifications and mail records. Every handler does its work
    /// under store.Lock, and the ones that take a body await ReadBody before taking the lock,
    /// because C# does not allow an await inside a lock block. Present folds a show's scans into
    /// one stay per horse, made of its earliest examination on arrival and its latest check-out,
    /// and Arrivals keeps only the examined horses. The temperature endpoints walk each stay day by
    /// day and compare readings with the danger threshold, which defaults to 38.4. Report builds
    /// its lines from Present and returns them as CSV or as a hand-written one-page PDF, chosen by
    /// the Accept header.
    /// </summary>
    static class ShowApi
    {
        const string ExamOnArrival = "examination_on_arrival";

        public static void Map(WebApplication app, Store store)
        {
            var api = app.Authorized("", store);

            // Shows: all, current ones (around today) for a screen, or those the caller works on.
            api.MapGet("/shows", (HttpContext c) =>
            {
                var q = c.Request.Query;
                lock (store.Lock)
                {
                    var me = (int)c.Me()["rendario_id"];
                    var shows = store["shows"].OfType<JsonObject>().Select(s => Show(store, s, me)).ToList();
                    bool Works(JsonObject s) => (bool)s["is_assigned"] || (bool)s["is_oc_on_show"];
                    if (q["onlyCurrentShows"] == "1") shows = shows.Where(IsCurrent).ToList();
                    if (q["forMobileView"] == "vetExamShowsPage" || q["isAssigned"] == "1") shows = shows.Where(Works).ToList();
                    return Json(new JsonArray(shows.OrderByDescending(s => Store.Date(s["show_date_start"])).Select(s => (JsonNode)s).ToArray()));
                }
            });
            api.MapGet("/shows/{suid:int}", (HttpContext c, int suid) =>
            {
                lock (store.Lock) return store.Show(suid) is JsonObject s ? Json(Show(store, s, (int)c.Me()["rendario_id"])) : NotFound("Show");
            });

            // The scans made at a show, the latest per horse: examinations and check-ins, or the OC check-outs.
            api.MapGet("/shows/{suid:int}/scans", (HttpContext c, int suid) =>
            {
                var type = (string)c.Request.Query["movement_type"];
                lock (store.Lock)
                {
                    if (store.Show(suid) == null) return NotFound("Show");
                    var scans = store.All("scans", "show_uid", suid)
                        .Where(x => type != null ? (string)x["movement_type"] == type : (string)x["movement_type"] != "oc_check_out")
                        .OrderByDescending(x => Store.Date(x["scan_date_time_utc"])).GroupBy(x => (int)x["horse_uid"]).Select(g => g.First());
                    return Json(new JsonObject { ["scans"] = new JsonArray(scans.Select(x => (JsonNode)Scan(c, store, x)).ToArray()) });
                }
            });

            // A scan's movement (check-in, check-out, ...) at a show.
            api.MapPatch("/scan/update", async (HttpContext c) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var scan = int.TryParse(body["scan_uid"]?.ToString(), out var uid) ? store.Find("scans", "scan_uid", uid) : null;
                    if (scan == null) return NotFound("Scan");
                    if (int.TryParse(body["show_uid"]?.ToString(), out var suid))
                    {
                        if (store.Show(suid) == null) return NotFound("Show");
                        scan["show_uid"] = suid;
                    }
                    scan["movement_type"] = body["movement_type"]?.ToString();
                    return Ok();
                }
            });

            // The examination on arrival: the scan's findings, and a PCR test when files come with it.
            api.MapPost("/scan/{scanUid:int}", async (HttpContext c, int scanUid) =>
            {
                var body = await ReadBody(c.Request);
                lock (store.Lock)
                {
                    var scan = store.Find("scans", "scan_uid", scanUid);
                    if (scan == null) return NotFound("Scan");
                    if (body.Json["temperature"] != null && !HorseApi.ValidTemperature(store, (double)body.Json["temperature"]))
                        return Error(400, "api_invalidTemperature", "The temperature is out of range");
                    if (body.Files.Count > 0 && HorseApi.AddPcrTest(store, (int)scan["horse_uid"], Store.Date(body.Json["test_date"]), body) is IResult error)
                        return error;
                    foreach (var key in new[] { "isolation", "isolation_reason", "isolation_reason_conso", "isolation_additionnal_comment", "temperature", "test_date", "document_status", "show_test_required", "movement_type" })
                        if (body.Json.ContainsKey(key)) scan[key] = body.Json[key]?.DeepClone();
                    // The PCR state the horse was examined with, where the show requires a test.
                    var required = (bool?)store.Show((int?)scan["show_uid"] ?? 0)?["test_pcr_required"] == true;
                    scan["show_test_required"] = required;
                    scan["document_status"] = required ? HorseApi.PcrTests(c, store, (int)scan["horse_uid"]).FirstOrDefault()?["horse_document_status"]?.DeepClone() ?? "N/A" : null;
                    return Ok();
                }
            });

            // Temperature check of a show: per-day overview, the examined horses, and each horse's readings per day.
            api.MapGet("/shows/{suid:int}/temperature-check/overview", (int suid) =>
            {
                lock (store.Lock)
                {
                    var show = store.Show(suid);
                    if (show == null) return NotFound("Show");
                    var horses = Arrivals(store, suid);
                    var danger = Danger(store);
                    var overview = new JsonArray();
                    var first = horses.Select(h => h.Exam.Date).DefaultIfEmpty(DateTime.Today).Min();
                    var last = new[] { DateTime.Today, Store.Date(show["show_date_end"]) ?? DateTime.Today }.Min();
                    for (var day = last; day >= first; day = day.AddDays(-1))
                    {
                        var present = horses.Where(h => h.Exam.Date <= day && !(h.Out?.Date < day)).ToList();
                        var readings = present.Select(h => Reading(store, h.Uid, day)).ToList();
                        int Count(string half, Func<double, bool> which) => readings.Count(r => (double?)r?[half]?["value"] is double v && which(v));
                        overview.Add(new JsonObject
                        {
                            ["examined_horses"] = horses.Count,
                            ["horses_without_measurement_since_arrival"] = horses.Count(h => !store.All("temperatures", "horse_uid", h.Uid).Any(t => Store.Date(t["date"]) >= h.Exam.Date)),
                            ["total_checked_out_horses"] = horses.Count(h => h.Out != null),
                            ["date"] = day.ToString("yyyy-MM-dd'T'00:00:00"),
                            ["am_recorded"] = Count("temperature_am", v => true), ["am_missing"] = present.Count - Count("temperature_am", v => true), ["am_high"] = Count("temperature_am", v => v >= danger),
                            ["pm_recorded"] = Count("temperature_pm", v => true), ["pm_missing"] = present.Count - Count("temperature_pm", v => true), ["pm_high"] = Count("temperature_pm", v => v >= danger),
                            ["checked_out"] = horses.Count(h => h.Out?.Date == day)
                        });
                    }
                    return Json(overview);
                }
            });
            api.MapGet("/shows/{suid:int}/temperature-check/horses", (HttpContext c, int suid) =>
            {
                var stats = c.Request.Query["stats"] != "0";
                var bulkCheckOut = c.Request.Query["mobile_view"] == "oc_bulk_check_out";
                lock (store.Lock)
                {
                    var show = store.Show(suid);
                    if (show == null) return NotFound("Show");
                    // For the bulk check-out: every horse at the venue, those checked out with their date; otherwise the examined horses.
                    var horses = bulkCheckOut ? Present(store, suid) : Arrivals(store, suid);
                    return Json(new JsonArray(horses.Select(h =>
                    {
                        var horse = store.Horse(h.Uid);
                        var json = new JsonObject
                        {
                            ["horse_name"] = (string)horse["name"], ["horse_feiid"] = (string)horse["rendario_id"], ["horse_uid"] = h.Uid,
                            ["examination_date"] = h.Exam == DateTime.MinValue ? null : Store.Time(h.Exam), ["checkout_date"] = h.Out == null ? null : Store.Time(h.Out.Value),
                            ["max_arrival_date_in_bio_bubble"] = show["show_date_start"]?.DeepClone(), ["max_checkout_date_in_bio_bubble"] = show["show_date_end"]?.DeepClone()
                        };
                        if (stats)
                        {
                            var count = store.All("temperatures", "horse_uid", h.Uid).Where(t => Store.Date(t["date"]) >= h.Exam.Date)
                                .Sum(t => (t["temperature_am"] != null ? 1 : 0) + (t["temperature_pm"] != null ? 1 : 0));
                            var expected = 2 * ((h.Out ?? DateTime.Today).Date - h.Exam.Date).Days + 2;
                            json["measurements_since_arrival"] = count;
                            json["measurements_since_arrival_color"] = count == 0 ? "#D0021B" : count < expected ? "#F5A623" : "#7ED321";
                        }
                        return (JsonNode)json;
                    }).ToArray()));
                }
            });
            api.MapGet("/shows/{suid:int}/temperature-check/daily", (int suid) =>
            {
                lock (store.Lock)
                {
                    var show = store.Show(suid);
                    if (show == null) return NotFound("Show");
                    var danger = Danger(store);
                    var rows = new JsonArray();
                    foreach (var h in Arrivals(store, suid))
                    {
                        var horse = store.Horse(h.Uid);
                        for (var day = h.Exam.Date; day <= (h.Out ?? DateTime.Today).Date; day = day.AddDays(1))
                        {
                            var r = Reading(store, h.Uid, day);
                            var am = (double?)r?["temperature_am"]?["value"];
                            var pm = (double?)r?["temperature_pm"]?["value"];
                            rows.Add(new JsonObject
                            {
                                ["horse_name"] = (string)horse["name"], ["horse_feiid"] = (string)horse["rendario_id"], ["horse_uid"] = h.Uid,
                                ["examination_date"] = Store.Time(h.Exam), ["checkout_date"] = h.Out == null ? null : Store.Time(h.Out.Value),
                                ["temperature_date"] = day.ToString("yyyy-MM-dd'T'00:00:00"), ["temperature_am"] = am, ["temperature_pm"] = pm,
                                ["temperature_am_ishigh"] = am == null ? null : am >= danger, ["temperature_pm_ishigh"] = pm == null ? null : pm >= danger
                            });
                        }
                    }
                    return Json(rows);
                }
            });

            // Self-certification of a horse for a show.
            api.MapGet("/self-certification/{huid:int}/{suid:int}/status", (int huid, int suid) =>
            {
                lock (store.Lock)
                {
                    var show = store.Show(suid);
                    if (show == null || store.Horse(huid) == null) return NotFound("Horse or show");
                    string status = Store.Date(show["show_date_end"]) < DateTime.Today ? "api_selfCertificationShowIsFinished"
                        : store.All("self_certifications", "horse_uid", huid).Any(x => (int)x["show_uid"] == suid) ? "api_horseAlreadyCertifiedOnShow"
                        : null;
                    return Json(new JsonObject { ["self_certification_allowed"] = status == null, ["status"] = status });
                }
            });
            api.MapGet("/self-certification/{huid:int}/all", (int huid) =>
            {
                lock (store.Lock)
                    return Json(new JsonArray(store.All("self_certifications", "horse_uid", huid).OrderByDescending(x => Store.Date(x["date"])).Select(x =>
                    {
                        var json = Copy(x, "horse_uid", "show_uid", "date");
                        if (store.Show((int)x["show_uid"]) is JsonObject show) json["show"] = Copy(show, "assigned", "oc_members");
                        return (JsonNode)json;
                    }).ToArray()));
            });
            api.MapGet("/self-certification/{huid:int}/previous-users", (int huid) =>
            {
                lock (store.Lock)
                    return Json(new JsonArray(store.All("self_certifications", "horse_uid", huid).SelectMany(x => x["contacts"].AsArray().OfType<JsonObject>())
                        .GroupBy(x => ((string)x["name"])?.Trim().ToLowerInvariant()).Select(g => g.First().DeepClone()).ToArray()));
            });
            api.MapPost("/self-certification/{huid:int}/{suid:int}/new", async (HttpContext c, int huid, int suid) =>
            {
                var body = (await ReadBody(c.Request)).Json;
                lock (store.Lock)
                {
                    var show = store.Show(suid);
                    if (show == null || store.Horse(huid) == null) return NotFound("Horse or show");
                    if (Store.Date(show["show_date_end"]) < DateTime.Today) return Error(400, "api_selfCertificationShowIsFinished", "The show is finished");
                    if (store.All("self_certifications", "horse_uid", huid).Any(x => (int)x["show_uid"] == suid))
                        return Error(400, "api_horseAlreadyCertifiedOnShow", "The horse is already certified for this show");
                    var me = c.Me();
                    store["self_certifications"].Add(new JsonObject
                    {
                        ["self_certification_uid"] = store.NextId(), ["horse_uid"] = huid, ["show_uid"] = suid, ["date"] = Store.Time(DateTime.UtcNow),
                        ["contacts"] = body["contacts"]?.DeepClone() ?? new JsonArray(),
                        ["confirmations"] = body["certification_confirmations"]?.DeepClone() ?? new JsonArray(),
                        ["person_confirmations"] = new JsonObject
                        {
                            ["person_display_name"] = $"{me["first_name"]} {me["family_name"]}", ["person_rendario_id"] = (int)me["rendario_id"]
                        }
                    });
                    return Ok();
                }
            });
            api.MapDelete("/self-certification/{scuid:int}", (int scuid) =>
            {
                lock (store.Lock) return store["self_certifications"].Remove(store.Find("self_certifications", "self_certification_uid", scuid)) ? Ok() : NotFound("Self-certification");
            });

            // What is known of a horse at a show: its self-certification and its examination on arrival.
            api.MapGet("/horse/{uid:int}/show/{suid:int}/infos", (int uid, int suid) =>
            {
                lock (store.Lock)
                {
                    if (store.Horse(uid) == null || store.Show(suid) == null) return NotFound("Horse or show");
                    var certified = store.All("self_certifications", "horse_uid", uid).Any(x => (int)x["show_uid"] == suid);
                    var exam = store.All("scans", "horse_uid", uid).Where(x => (int?)x["show_uid"] == suid && (string)x["movement_type"] == ExamOnArrival)
                        .OrderBy(x => Store.Date(x["scan_date_time_utc"])).FirstOrDefault();
                    return Json(new JsonObject
                    {
                        ["status"] = certified ? "self_certification_ok" : "self_certification_missing",
                        ["examination_on_arrival_status"] = exam == null ? null : new JsonObject
                        {
                            ["examiner_first_name"] = (string)exam["person_firstname"], ["examiner_last_name"] = (string)exam["person_lastname"],
                            ["examination_date"] = exam["scan_date_time_utc"]?.DeepClone()
                        }
                    });
                }
            });

            // Show report of the horses at the venue: sent by e-mail, or downloaded, as PDF or CSV after the Accept header.
            api.MapPost("/show/{suid:int}/send/report", async (HttpContext c, int suid) =>
            {
                var email = (await ReadBody(c.Request)).Json["email"]?.ToString();
                lock (store.Lock)
                {
                    if (store.Show(suid) == null) return NotFound("Show");
                    if (!c.Me().Can("canDownloadShowDocument")) return Error(403, "api_forbidden", "Not allowed");
                    if (string.IsNullOrWhiteSpace(email) || !email.Contains('@')) return Error(400, "api_invalidEmail", "Invalid e-mail address");
                    var (type, data) = Report(store, suid, c.Request.Headers.Accept.ToString());
                    store["mails"].Add(new JsonObject { ["to"] = email.Trim(), ["subject"] = $"Show report {suid}", ["attachment_type"] = type, ["attachment_size"] = data.Length, ["date"] = Store.Time(DateTime.UtcNow) });
                    Console.WriteLine($"[mail] show report {suid} ({type}, {data.Length} bytes) sent to {email.Trim()}");
                    return Ok();
                }
            });
            api.MapGet("/show/{suid:int}/document/horses", (HttpContext c, int suid) =>
            {
                lock (store.Lock)
                {
                    if (store.Show(suid) == null) return NotFound("Show");
                    if (!c.Me().Can("canDownloadShowDocument")) return Error(403, "api_forbidden", "Not allowed");
                    var (type, data) = Report(store, suid, c.Request.Headers.Accept.ToString());
                    return Results.File(data, type, $"show_{suid}_horses.{(type == "text/csv" ? "csv" : "pdf")}");
                }
            });
        }

        static bool IsCurrent(JsonObject show) =>
            Store.Date(show["show_date_start"]) <= DateTime.Today.AddDays(3) && Store.Date(show["show_date_end"]) >= DateTime.Today.AddDays(-1);

        static double Danger(Store store) => (double?)store.Root["temperature_params"]?["temp_danger_celcius"] ?? 38.4;

        static JsonObject Reading(Store store, int horseUid, DateTime day) =>
            store.All("temperatures", "horse_uid", horseUid).FirstOrDefault(t => Store.Date(t["date"])?.Date == day.Date);

        record Stay(int Uid, DateTime Exam, DateTime? Out);

        /// <summary>Every horse scanned at a show: when it was examined on arrival (MinValue if never) and checked out.</summary>
        static List<Stay> Present(Store store, int showUid) =>
            store.All("scans", "show_uid", showUid).GroupBy(x => (int)x["horse_uid"]).Select(g => new Stay(g.Key,
                g.Where(x => (string)x["movement_type"] == ExamOnArrival).Select(x => Store.Date(x["scan_date_time_utc"]) ?? DateTime.MinValue).DefaultIfEmpty(DateTime.MinValue).Min(),
                g.Where(x => ((string)x["movement_type"])?.EndsWith("check_out") == true).Select(x => Store.Date(x["scan_date_time_utc"])).Max())).ToList();

        static List<Stay> Arrivals(Store store, int showUid) => Present(store, showUid).Where(h => h.Exam != DateTime.MinValue).ToList();

        /// <summary>The horses at a show with their examination and check-out, as CSV or as a one-page PDF.</summary>
        static (string Type, byte[] Data) Report(Store store, int suid, string accept)
        {
            var show = store.Show(suid);
            var lines = new List<string> { $"{show["show_code"]} - {show["venue_name"]} ({Store.Date(show["show_date_start"]):yyyy-MM-dd} - {Store.Date(show["show_date_end"]):yyyy-MM-dd})", "Horse;RENDARIO ID;Microchip;Examined;Checked out" };
            lines.AddRange(Present(store, suid).Select(h =>
            {
                var horse = store.Horse(h.Uid);
                return $"{horse["name"]};{horse["rendario_id"]};{horse["microchip_id"]};{(h.Exam == DateTime.MinValue ? "" : Store.Time(h.Exam))};{(h.Out == null ? "" : Store.Time(h.Out.Value))}";
            }));
            if (accept.Contains("text/csv")) return ("text/csv", Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n"));
            return ("application/pdf", Pdf(lines));
        }

        /// <summary>A minimal PDF: one page, one line of Helvetica per text line.</summary>
        static byte[] Pdf(List<string> lines)
        {
            string Escape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var text = "BT /F1 10 Tf 40 800 Td 14 TL " + string.Concat(lines.Select(l => $"({Escape(l)}) Tj T* ")) + "ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Encoding.Latin1.GetByteCount(text)} >>\nstream\n{text}\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
