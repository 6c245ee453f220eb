using System;
using System.Collections.Generic;
using System.Linq;
using DalviZo.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    /// <summary>
    /// A horse as the HorseApp and mobile APIs send it. JSON keys (snake_case, absent or null keys
    /// leave the default):
    /// horse_uid, name, rendario_id, studbook_code, sex_code ("M" male, "F" mare, "S" stallion,
    /// "G" gelding), rendario_id_type_display_code, rendario_id_type_display_label, microchip_id,
    /// date_of_birth, age, certificate_type, has_grandfather_right, is_horse_document_for_entries,
    /// is_pony, last_measurement_date, is_associated, association_id, is_suspended,
    /// suspension_date, suspension_reason, sanction_number, temperature_current_count,
    /// temperature_expected_count, temperature_status ("horse_temp_ok", "horse_temp_not_complete",
    /// "horse_temp_high_temp", "horse_temp_not_found"), allow_temperature_backdating_date,
    /// is_registered_current_year_in_s, _d, _c, _a, _e, _r, _v, _ped, _pea,
    /// scans [Scan keys, see Scan], owners [Owner keys: rendarioId, firstName, familyName, codeNoc],
    /// documents [HorseDocument, see there], vaccination_aggregates [VaccinationAggregate keys:
    /// vaccine, latest_administration_date, is_expired, latest_vaccine_course, vaccinations].
    /// The lists are read but not serialized, so a scan that carries its horse sends only the
    /// plain fields.
    /// </summary>
    public class Horse
    {
        /// <summary>
        /// Reads JSON onto an existing object: null values are skipped and lists replaced.
        /// </summary>
        internal static readonly JsonSerializer PopulateSerializer = new JsonSerializer
        {
            NullValueHandling = NullValueHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        [JsonProperty("horse_uid")]
        public int HorseUid { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("rendario_id")]
        public string RendarioId { get; set; }
        [JsonProperty("studbook_code")]
        public string StudbookCode { get; set; }
        [JsonProperty("sex_code")]
        public string SexCode { get; set; }
        [JsonProperty("rendario_id_type_display_code")]
        public string RendarioIdTypeDisplayCode { get; set; }
        [JsonProperty("rendario_id_type_display_label")]
        public string RendarioIdTypeDisplayLabel { get; set; }
        [JsonProperty("microchip_id")]
        public string MicrochipID { get; set; }
        [JsonProperty("date_of_birth")]
        public DateTime DateOfBirth { get; set; }
        [JsonProperty("age")]
        public int? Age { get; set; }
        [JsonProperty("certificate_type")]
        public string CertificateType { get; set; }
        [JsonProperty("has_grandfather_right")]
        public bool HasGrandfatherRight { get; set; }
        [JsonProperty("is_horse_document_for_entries")]
        public bool IsHorseDocumentForEntries { get; set; }
        [JsonProperty("is_pony")]
        public bool IsPony { get; set; }
        [JsonProperty("last_measurement_date")]
        public DateTime? LastMeasurementDate { get; set; }
        [JsonProperty("is_associated")]
        public bool IsAssociated { get; set; }
        [JsonProperty("association_id")]
        public int? AssociationId { get; set; }
        [JsonProperty("is_suspended")]
        public bool IsSuspended { get; set; }
        [JsonProperty("suspension_date")]
        public DateTime? SuspensionDate { get; set; }
        [JsonProperty("suspension_reason")]
        public string SuspensionReason { get; set; }
        [JsonProperty("sanction_number")]
        public int? SanctionNumber { get; set; }
        [JsonProperty("temperature_current_count")]
        public int? TemperatureCurrentCount { get; set; }
        [JsonProperty("temperature_expected_count")]
        public int? TemperatureExpectedCount { get; set; }
        [JsonProperty("temperature_status")]
        private string TemperatureStatusKey { get; set; }
        [JsonProperty("allow_temperature_backdating_date")]
        public DateTime? AllowTemperatureBackdatingDate { get; set; }
        [JsonProperty("is_registered_current_year_in_s")]
        public bool IsRegisteredCurrentYearInS { get; set; }
        [JsonProperty("is_registered_current_year_in_d")]
        public bool IsRegisteredCurrentYearInD { get; set; }
        [JsonProperty("is_registered_current_year_in_c")]
        public bool IsRegisteredCurrentYearInC { get; set; }
        [JsonProperty("is_registered_current_year_in_a")]
        public bool IsRegisteredCurrentYearInA { get; set; }
        [JsonProperty("is_registered_current_year_in_e")]
        public bool IsRegisteredCurrentYearInE { get; set; }
        [JsonProperty("is_registered_current_year_in_r")]
        public bool IsRegisteredCurrentYearInR { get; set; }
        [JsonProperty("is_registered_current_year_in_v")]
        public bool IsRegisteredCurrentYearInV { get; set; }
        [JsonProperty("is_registered_current_year_in_ped")]
        public bool IsRegisteredCurrentYearInPED { get; set; }
        [JsonProperty("is_registered_current_year_in_pea")]
        public bool IsRegisteredCurrentYearInPEA { get; set; }

        [JsonIgnore]
        public List<Scan> Scans { get; set; }
        /// <summary>
        /// Null when the horse has no owner.
        /// </summary>
        [JsonIgnore]
        public List<Owner> Owners { get; set; }
        [JsonIgnore]
        public List<HorseDocument> Documents { get; set; }
        [JsonIgnore]
        public List<VaccinationAggregate> VaccinationAggregates { get; set; }

        /// <summary>
        /// How the user found the horse; set by the app, not by the server.
        /// </summary>
        [JsonIgnore]
        public LocationMethodEnum LocationMethod { get; set; }

        /// <summary>
        /// From SexCode; an unknown code gives no HorseSex member.
        /// </summary>
        [JsonIgnore]
        public HorseSex Sex
        {
            get
            {
                switch (SexCode)
                {
                    case "M": return HorseSex.Male;
                    case "F": return HorseSex.Mare;
                    case "S": return HorseSex.Stallion;
                    case "G": return HorseSex.Gelding;
                    default: return default;
                }
            }
        }

        [JsonIgnore]
        public HorseTemperatureStatus TemperatureStatus => TemperatureStatusKey.GetHorseTemperatureStatus();

        public Horse()
        {
        }

        public Horse(JObject jObject)
        {
            using (var reader = jObject.CreateReader())
                PopulateSerializer.Populate(reader, this);

            if (jObject["scans"] is JArray scans)
                Scans = scans.Select(scan => new Scan((JObject)scan)).ToList();

            if (jObject["owners"] is JArray owners)
                Owners = owners.Select(owner => new Owner((JObject)owner)).ToList();

            if (jObject["vaccination_aggregates"] is JArray aggregates)
                VaccinationAggregates = aggregates.Select(aggregate => new VaccinationAggregate(HorseUid, (JObject)aggregate)).ToList();

            UpdateProperties(jObject, true, true);
        }

        /// <summary>
        /// Reads the "documents" array of json, as the mobile /horse/{uid}/documents reply sends
        /// it: {"documents": [HorseDocument, ...]}, each with its "parts", which replace the parts
        /// held (so a refresh shows a new page's status). Documents already held are updated in
        /// place (matched by horse_document_uid), so screens holding one see the change. Without
        /// updateDocuments nothing changes; updateDocumentsParts (PDFs of several pages cut into one
        /// part a page) asks for nothing more here, as the reply's parts are shown as they come.
        /// </summary>
        public void UpdateProperties(JObject json, bool updateDocuments, bool updateDocumentsParts)
        {
            if (!updateDocuments || !(json?["documents"] is JArray documentsJson))
                return;

            var documents = new List<HorseDocument>();
            foreach (JObject documentJson in documentsJson)
            {
                var document = Documents?.Find(held => held.HorseDocumentUid == (int?)documentJson["horse_document_uid"]) ?? new HorseDocument();
                document.Update(documentJson, this);
                documents.Add(document);
            }
            Documents = documents;
        }

        /// <summary>
        /// Translation key of the horse's identity document type, e.g. "document_label_PASS".
        /// </summary>
        public string LocalizedKeyHorseDocumentType()
        {
            return $"document_label_{RendarioIdTypeDisplayCode}";
        }

        /// <summary>
        /// "First Family" of each owner, joined with separator.
        /// </summary>
        public string OwnersNameAsString(string separator)
        {
            return string.Join(separator, Owners?.Select(owner => $"{owner.FirstName} {owner.FamilyName}".Trim()) ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// Two horses are equal when they have the same HorseUid.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Horse horse && horse.HorseUid == HorseUid;
        }

        public override int GetHashCode()
        {
            return HorseUid;
        }
    }
}
