/*
 * Parses an API object's "scans" array into a list of Scan instances, each built by Scan's JObject
 * constructor.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class ScannedHorses
    {
        public List<Scan> Scans { get; set; }

        private string Scans_ApiParam = "scans";

        public ScannedHorses(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        #region Serialization
        // Convert JSON data to attributes
        public void UpdateProperties(JObject jObject)
        {
            if (jObject == null)
                return;

            // Scans
            if (jObject.Has(Scans_ApiParam))
            {
                // Scans stays null when the key is missing, and is replaced, not appended to, when
                // it is present.
                Scans = new List<Scan>();
                foreach (JObject scanJObj in (JArray)jObject[Scans_ApiParam])
                {
                    Scans.Add(new Scan(scanJObj));
                }
            }
        }
        #endregion
    }
}
