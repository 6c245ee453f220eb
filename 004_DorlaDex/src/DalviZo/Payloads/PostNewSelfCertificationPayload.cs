/*
 * Data for a new self-certification of one horse at one show. The contact list and the
 * confirmation list are written as JSON arrays.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo.Payloads
{
    public class PostNewSelfCertificationPayload
    {
        public int HorseUid { get; set; }
        public int ShowUid { get; set; }

        [JsonProperty("contacts")]
        public List<SelfCertificationContact> Contacts { get; set; } 
        [JsonProperty("certification_confirmations")]
        public List<SelfCertificationConfirmation> CertificationConfirmations { get; set; } 
    }
}
