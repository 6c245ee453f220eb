/*
 * Holds one vaccination log entry read from a camelCase JSON object. UpdateProperties copies each
 * of the four keys only when it is present, so a later call with a partial object keeps the
 * earlier values. Unlike in Vaccination, the brand here is a plain string.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json.Linq;
using System;

namespace DalviZo
{
    public class VaccinationLog
    {
        #region Vars

        public DateTime? AdministrationDatetimeUtc { get; set; }
        public DateTime? ExpirationDatetimeUtc { get; set; }
        public string VaccineBrand { get; set; }
        public string LotNumber { get; set; }

        #endregion Vars


        #region Constructors

        public VaccinationLog()
        {
            //Default constructor
        }

        public VaccinationLog(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        #endregion


        #region Public methods

        /// <summary>
        /// A null object returns at once and leaves every property as it was.
        /// </summary>
        public void UpdateProperties(JObject jObject)
        {
            if (jObject == null)
                return;

            if (jObject.Has("administrationDatetimeUtc"))
                AdministrationDatetimeUtc = (DateTime?)jObject["administrationDatetimeUtc"];

            if (jObject.Has("expirationDatetimeUtc"))
                ExpirationDatetimeUtc = (DateTime?)jObject["expirationDatetimeUtc"];

            if (jObject.Has("vaccineBrand"))
                VaccineBrand = (string)jObject["vaccineBrand"];

            if (jObject.Has("lotNumber"))
                LotNumber = (string)jObject["lotNumber"];
        }

        #endregion
    }
}
