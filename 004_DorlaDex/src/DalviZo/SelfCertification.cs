using System;
using System.Collections.Generic;
using DalviZo.Enums;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A self-certification of a horse for a show: its contacts and the confirmation steps signed.
    /// </summary>
    public class SelfCertification
    {
        /// <summary>
        /// Null until the server has stored it.
        /// </summary>
        [JsonProperty("self_certification_uid")]
        public int? SelfCertificationUid { get; set; }
        [JsonProperty("show")]
        public Show Show { get; set; }
        [JsonProperty("contacts")]
        public List<SelfCertificationContact> Contacts { get; set; }
        [JsonProperty("confirmations")]
        public List<SelfCertificationConfirmation> Confirmations { get; set; }
        /// <summary>
        /// The person who submitted it.
        /// </summary>
        [JsonProperty("person_confirmations")]
        public SelfCertificationPerson PersonConfirmations { get; set; }
    }

    public class SelfCertificationPerson
    {
        [JsonProperty("person_display_name")]
        public string PersonDisplayName { get; set; }
        [JsonProperty("person_rendario_id")]
        public int? PersonRendarioId { get; set; }
    }

    /// <summary>
    /// A contact person; on the wire its type is the text of SelfCertificationEnumsExtensions, empty
    /// for Other.
    /// </summary>
    public class SelfCertificationContact
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("contact_number")]
        public string ContactNumber { get; set; }
        [JsonProperty("type")]
        private string Type
        {
            get => TypeEnum.GetSelfCertificationContactTypeAsString();
            set => TypeEnum = value.GetSelfCertificationContactType();
        }
        [JsonIgnore]
        public SelfCertificationContactType TypeEnum { get; set; }
    }

    /// <summary>
    /// One confirmation step with the UTC time it was signed.
    /// </summary>
    public class SelfCertificationConfirmation
    {
        [JsonProperty("date")]
        public DateTime? Date { get; set; }
        [JsonProperty("type")]
        private string Type
        {
            get => TypeEnum.GetSelfCertificationConfirmationTypeAsString();
            set => TypeEnum = value.GetSelfCertificationConfirmationType();
        }
        [JsonIgnore]
        public SelfCertificationConfirmationType TypeEnum { get; set; }
    }

    public class SelfCertificationStatus
    {
        /// <summary>
        /// When false, Status holds the key of the reason, e.g. "api_horseAlreadyCertifiedOnShow".
        /// </summary>
        [JsonProperty("self_certification_allowed")]
        public bool? SelfCertificationAllowed { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
