/*
 * Data for posting a horse association and a report on one. The horse and association ids sit
 * beside the JSON-named fields and carry no JsonProperty name.
 */
using Newtonsoft.Json;
using System;
using DalviZo.Enums;

namespace DalviZo.Payloads
{
    public class PostMyHorsesAssociationPayload
    {
        public MyHorsesRelationship RelationshipEnum { get; set; }
        public int HorseUid { get; set; }

        /// <summary>
        /// Computed on each read from RelationshipEnum and has no setter, so the enum must be set
        /// before serializing.
        /// </summary>
        [JsonProperty("relationship")]
        public String Relationship { get { return RelationshipEnum.GetMyHorsesRelationshipAsString(); } }
        [JsonProperty("relationship_other")]
        public string RelationshipOther { get; set; } 
        [JsonProperty("comment")]
        public string Comment { get; set; }
    }

    public class PostMyHorsesAssociationReportPayload
    {
        public int HorseUid { get; set; }
        public int AssociationUid { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
