using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    /// <summary>
    /// A horse document (passport, PCR test, vaccination photos) and its parts. JSON keys:
    /// horse_document_uid, code, date, upload_date, horse_document_status ("ACCEPTED", "REFUSED",
    /// "EXPIRED" or "N/A"), is_required, is_validated, is_horse_blocked_for_entries,
    /// number_parts_required, number_parts_required_uploaded, parts [HorseDocumentPart],
    /// uploadable_identities_gender [HorseIdentityGender: genderCodeUid, genderCode, label,
    /// isRequired, isFull].
    /// </summary>
    public class HorseDocument
    {
        [JsonProperty("horse_document_uid")]
        public int HorseDocumentUid { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("date")]
        public DateTime Date { get; set; }
        [JsonProperty("upload_date")]
        public DateTime UploadDate { get; set; }
        [JsonProperty("horse_document_status")]
        public string HorseDocumentStatus { get; set; }
        [JsonProperty("is_required")]
        public bool IsRequired { get; set; }
        [JsonProperty("is_validated")]
        public bool IsValidated { get; set; }
        [JsonProperty("is_horse_blocked_for_entries")]
        public bool IsHorseBlockedForEntries { get; set; }
        [JsonProperty("number_parts_required")]
        public int NumberPartsRequired { get; set; }
        [JsonProperty("number_parts_required_uploaded")]
        public int NumberPartsRequiredUploaded { get; set; }
        [JsonProperty("parts")]
        public List<HorseDocumentPart> Parts { get; set; } = new List<HorseDocumentPart>();

        /// <summary>
        /// Identity kinds that may still get a new part.
        /// </summary>
        [JsonIgnore]
        public List<HorseIdentityGender> UploadableIdentitiesGender { get; private set; } = new List<HorseIdentityGender>();

        [JsonProperty("uploadable_identities_gender")]
        private JArray UploadableIdentitiesGenderJson
        {
            set => UploadableIdentitiesGender = value?.Select(gender => new HorseIdentityGender((JObject)gender)).ToList() ?? new List<HorseIdentityGender>();
        }

        /// <summary>
        /// The horse the document belongs to; not serialized, as it points back up.
        /// </summary>
        [JsonIgnore]
        public Horse Horse { get; set; }

        /// <summary>
        /// The PCR tests and vaccinations name the same values so.
        /// </summary>
        [JsonIgnore]
        public DateTime HorseDocumentDate => Date;
        [JsonIgnore]
        public List<HorseDocumentPart> HorseDocumentParts => Parts;

        /// <summary>
        /// All required parts are there and none of the parts was refused.
        /// </summary>
        [JsonIgnore]
        public bool IsFullDocumentUploadedAndNotRefused => NumberPartsRequiredUploaded >= NumberPartsRequired && !Parts.Any(part => part.Status == DocumentPartStatus.Refused);

        public string LocalizedKeyHorseDocumentType()
        {
            return $"document_label_{Code}";
        }

        /// <summary>
        /// A new part to upload for the given identity kind.
        /// </summary>
        public HorseDocumentPart GetUploadableHorseDocumentPartForHorseIdentityGender(HorseIdentityGender horseIdentityGender)
        {
            return new HorseDocumentPart
            {
                HorseIdentityGender = horseIdentityGender,
                HorseDocument = this,
                HorseUid = Horse?.HorseUid ?? 0,
                IsUploadable = true
            };
        }

        /// <summary>
        /// Adds the part to Parts unless it is already there; true when it was added.
        /// </summary>
        public bool AddPartToUploadIfNeeded(HorseDocumentPart horseDocumentPart)
        {
            if (Parts.Contains(horseDocumentPart))
                return false;

            Parts.Add(horseDocumentPart);
            return true;
        }

        /// <summary>
        /// Sets the fields present in json on this instance and points the parts back at it.
        /// </summary>
        internal void Update(JObject json, Horse horse)
        {
            using (var reader = json.CreateReader())
                Horse.PopulateSerializer.Populate(reader, this);

            Horse = horse;
            foreach (var part in Parts)
            {
                part.HorseDocument = this;
                part.HorseUid = horse.HorseUid;
            }
        }
    }
}
