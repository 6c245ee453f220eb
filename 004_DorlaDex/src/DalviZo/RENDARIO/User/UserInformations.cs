/*
 * User details read from JSON: an id, a first and family name, and a list of email addresses. Each
 * address may be flagged as the main one through the nullable IsMain.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo.RENDARIO.User
{
    public class UserEmail
    {
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("is_main")]
        public bool? IsMain { get; set; }
    }

    public class UserInformations
    {
        [JsonProperty("person_rendario_id")]
        public int? RendarioId { get; set; }
        [JsonProperty("person_first_name")]
        public string FirstName { get; set; }
        [JsonProperty("person_family_name")]
        public string LastName { get; set; }
        [JsonProperty("emails")]
        public List<UserEmail> Emails { get; set; }
    }
}
