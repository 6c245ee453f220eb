// Stand-in for the backend's serializers: the stored records as the app's models read them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace HorseApp.Server
{
    static class Views
    {
        static readonly string[] ServerOnly = { "barcode", "documents" };

        public static IEnumerable<JsonObject> All(this Store s, string collection, string key, int id) =>
            s[collection].OfType<JsonObject>().Where(o => o[key]?.GetValue<int>() == id);

        public static JsonObject Copy(JsonObject o, params string[] without)
        {
            var copy = o.DeepClone().AsObject();
            foreach (var key in without) copy.Remove(key);
            return copy;
        }

        /// <summary>
        /// A horse as the HorseApp and mobile APIs send it: stored fields, plus what depends on the caller (association),
        /// on its scans, temperatures and sanctions. withScans adds its scans, newest first.
        /// </summary>
        public static JsonObject Horse(HttpContext c, Store s, JsonObject horse, bool withScans = true)
        {
            var uid = (int)horse["horse_uid"];
            var me = (int)c.Me()["rendario_id"];
            var json = Copy(horse, ServerOnly);
            var birth = Store.Date(horse["date_of_birth"]);
            if (birth != null) json["age"] = DateTime.Today.Year - birth.Value.Year - (DateTime.Today.DayOfYear < birth.Value.DayOfYear ? 1 : 0);
            var association = s.All("associations", "horse_uid", uid).FirstOrDefault(a => (int)a["person_rendario_id"] == me);
            json["is_associated"] = association != null;
            json["association_id"] = (int?)association?["association_uid"];
            var sanctions = s.All("sanctions", "horse_uid", uid).Count();
            json["sanction_number"] = sanctions == 0 ? null : sanctions;
            Temperatures(s, horse, json);
            if (withScans)
                json["scans"] = new JsonArray(ScansOf(s, uid).Select(scan => (JsonNode)Scan(c, s, scan, false)).ToArray());
            return json;
        }

        public static IEnumerable<JsonObject> ScansOf(Store s, int horseUid) =>
            s.All("scans", "horse_uid", horseUid).OrderByDescending(x => Store.Date(x["scan_date_time_utc"]));

        /// <summary>Temperature status over the last days the app lets one submit: two readings a day expected.</summary>
        static void Temperatures(Store s, JsonObject horse, JsonObject json)
        {
            var days = (int?)s.Root["config"]?["temperature"]?["nb_days_allow_submit"] ?? 3;
            var danger = (double?)s.Root["temperature_params"]?["temp_danger_celcius"] ?? 38.4;
            var recent = s.All("temperatures", "horse_uid", (int)horse["horse_uid"])
                .Where(t => Store.Date(t["date"]) > DateTime.Today.AddDays(-days)).ToList();
            var values = recent.SelectMany(t => new[] { t["temperature_am"]?["value"], t["temperature_pm"]?["value"] }).Where(v => v != null).Select(v => (double)v).ToList();
            json["temperature_current_count"] = values.Count;
            json["temperature_expected_count"] = 2 * days;
            json["temperature_status"] = !s.All("temperatures", "horse_uid", (int)horse["horse_uid"]).Any() ? "horse_temp_not_found"
                : values.Any(v => v >= danger) ? "horse_temp_high_temp" : values.Count < 2 * days ? "horse_temp_not_complete" : "horse_temp_ok";
        }

        /// <summary>A scan with its horse (without that horse's scans, which would point back at it).</summary>
        public static JsonObject Scan(HttpContext c, Store s, JsonObject scan, bool withHorse = true)
        {
            var json = Copy(scan, "horse_uid", "show_uid", "images");
            if (withHorse) json["horse"] = Horse(c, s, s.Horse((int)scan["horse_uid"]), false);
            return json;
        }

        /// <summary>A show as seen by the caller: assignment, OC membership and scan totals are the caller's own.</summary>
        public static JsonObject Show(Store s, JsonObject show, int me)
        {
            var uid = (int)show["show_uid"];
            var json = Copy(show, "assigned", "oc_members");
            var scans = s.All("scans", "show_uid", uid).ToList();
            int Count(Func<JsonObject, bool> which) => scans.Where(which).Select(x => (int)x["horse_uid"]).Distinct().Count();
            bool Mine(JsonObject x) => (string)x["person_feiid"] == me.ToString();
            bool OcOut(JsonObject x) => (string)x["movement_type"] == "oc_check_out";
            json["total_scanned_horses"] = Count(x => !OcOut(x));
            json["total_user_scanned_horses"] = Count(x => !OcOut(x) && Mine(x));
            json["oc_checkout_scanned_horses"] = Count(OcOut);
            json["oc_checkout_user_scanned_horses"] = Count(x => OcOut(x) && Mine(x));
            json["is_assigned"] = show["assigned"]?.AsArray().Any(id => (int)id == me) == true;
            json["is_oc_on_show"] = show["oc_members"]?.AsArray().Any(id => (int)id == me) == true;
            return json;
        }

        /// <summary>A stored document part with its absolute download URL on this server.</summary>
        public static JsonObject Part(HttpContext c, JsonObject part, string path)
        {
            var json = Copy(part, "file");
            json["url"] = c.Absolute(path);
            return json;
        }
    }
}
