using System;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A person linked to a horse through "my horses".
    /// </summary>
    public class PersonAssociated
    {
        [JsonProperty("association_uid")]
        public int AssociationUid { get; set; }
        [JsonProperty("familyname")]
        public string Familyname { get; set; }
        [JsonProperty("firstname")]
        public string Firstname { get; set; }
        [JsonProperty("person_rendario_id")]
        public string PersonRendarioId { get; set; }
        /// <summary>
        /// The relationship key, as MyHorsesExtensions.GetMyHorsesRelationshipAsString writes it.
        /// </summary>
        [JsonProperty("relationship")]
        public string Relationship { get; set; }
        [JsonProperty("picture")]
        public string Picture { get; set; }
        [JsonProperty("association_date")]
        public DateTime AssociationDate { get; set; }
    }
}
