using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class Owner
    {
        public int? RendarioId;
        public string FirstName;
        public string FamilyName;
        public string NationalityNoc;

        public Owner(JObject jObject)
        {
            UpdateProperties(jObject);
        }
        
        /// <summary>
        /// Only keys that are present overwrite fields, so calling it again merges partial updates.
        /// A null rendarioId value throws on the int cast.
        /// </summary>
        public void UpdateProperties(JObject jObject)
        {
            if (jObject.Has("rendarioId"))
            {
                RendarioId = (int)jObject["rendarioId"];
            }

            if (jObject.Has("firstName"))
            {
                FirstName = (string)jObject["firstName"];
            }

            if (jObject.Has("familyName"))
            {
                FamilyName = (string)jObject["familyName"];
            }

            if (jObject.Has("codeNoc"))
            {
                NationalityNoc = (string)jObject["codeNoc"];
            }
        }
    }
}
