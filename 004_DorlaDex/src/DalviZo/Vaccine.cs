/*
 * Represents a vaccine bound to its snake_case JSON keys, with a name, code and uid text form and
 * with equality based on the uid alone.
 */
using Newtonsoft.Json;
using System;

namespace DalviZo
{
    public class Vaccine
    {
        #region Vars

        [JsonProperty("vaccine_uid")]
        public int? Uid { get; set; }

        [JsonProperty("vaccine_name")]
        public string Name { get; set; }

        [JsonProperty("vaccine_code")]
        public string Code { get; set; }

        #endregion Vars

        public override string ToString()
        {
            return $"{Name} ({Code}) - {Uid}";
        }

        public Vaccine()
        {
            // Default constructor
        }

        //cf: https://docs.microsoft.com/fr-fr/dotnet/standard/base-types/best-practices-strings
        public override bool Equals(object obj)
        {
            // The result is true only when this Uid has a value and the other Vaccine's Uid holds
            // the same number; a null Uid never matches, not even on the same instance.
            Vaccine p = obj as Vaccine;
            if (p != null)
            {
                if (this.Uid != null)
                    return this.Uid.Value.Equals(p.Uid);
            }
            return false;
        }
    }
}
