/*
 * Holds one entry made of a gender code, a label and flags, filled from a JSON object through the
 * constructor. LocalizedKeyLabel turns the code into a translation key.
 */
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class HorseIdentityGender
    {
        public int GenderCodeUid { get; set; }
        public string GenderCode { get; set; }
        public string Label { get; set; }
        public bool IsRequired { get; set; }
        public bool IsFull { get; set; }
        public bool IsMultiple { get; set; }

        public HorseIdentityGender(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        /// <summary>
        /// Translation key of the part label, e.g. "document_part_label_FRONT" for genderCode FRONT.
        /// </summary>
        public string LocalizedKeyLabel()
        {
            return $"document_part_label_{GenderCode}";
        }

        // ==================== PRIVATE METHODS ==================== //

        private void UpdateProperties(JObject jObject)
        {
            // Each property is assigned only when its key is present, so a missing key leaves the
            // default 0, null or false. The explicit casts throw if a present value cannot convert
            // to the target type, such as a null genderCodeUid.
            if (jObject.Has("genderCodeUid"))
            {
                GenderCodeUid = (int)jObject["genderCodeUid"];
            }

            if (jObject.Has("genderCode"))
            {
                GenderCode = (string)jObject["genderCode"];
            }

            if (jObject.Has("label"))
            {
                Label = (string)jObject["label"];
            }

            if (jObject.Has("isRequired"))
            {
                IsRequired = (bool)jObject["isRequired"];
            }

            if (jObject.Has("isFull"))
            {
                IsFull = (bool)jObject["isFull"];
            }
        }
    }
}
