/*
 * Groups a vaccine with its latest administration date and course, an expiry flag and the list of
 * its vaccinations, read from a snake_case JSON object. The horse uid passed in is not part of
 * that object. UpdateProperties uses it to attach a Horse to each vaccination document, so both
 * the constructor and later updates need it.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace DalviZo
{
    public class VaccinationAggregate
    {
        #region Vars

        public Vaccine Vaccine { get; set; }
        public DateTime? LatestAdministrationDate { get; set; }
        public bool? IsExpired { get; set; }
        /// <summary>
        /// True shows the cancelled icon, false shows the completed one, and a missing flag gives
        /// null.
        /// </summary>
        public string IsExpiredPictoName => IsExpired.HasValue ? (IsExpired.Value ? "ico_cancelled" : "ico_completed") : null; //Red cross or Green 'Valid'
        public VaccineCourse LatestVaccineCourse { get; set; }
        public List<Vaccination> Vaccinations { get; set; }

        #endregion Vars


        #region API params

        readonly string Vaccine_ApiParam = "vaccine";
        readonly string LatestAdministrationDate_ApiParam = "latest_administration_date";
        readonly string IsExpired_ApiParam = "is_expired";
        readonly string LatestVaccineCourse_ApiParam = "latest_vaccine_course";
        readonly string Vaccinations_ApiParam = "vaccinations";

        #endregion API params


        #region Constructors

        public VaccinationAggregate(int horseUid, JObject jObject)
        {
            UpdateProperties(horseUid, jObject);
        }

        #endregion


        #region Public methods

        public void UpdateProperties(int horseUid, JObject jObject)
        {
            if (jObject == null)
                return;

            if (jObject.Has(Vaccine_ApiParam))
                Vaccine = jObject[Vaccine_ApiParam].ToObject<Vaccine>();

            if (jObject.Has(LatestAdministrationDate_ApiParam))
                LatestAdministrationDate = (DateTime?)jObject[LatestAdministrationDate_ApiParam];

            if (jObject.Has(IsExpired_ApiParam))
                IsExpired = (bool?)jObject[IsExpired_ApiParam];

            if (jObject.Has(LatestVaccineCourse_ApiParam))
                LatestVaccineCourse = jObject[LatestVaccineCourse_ApiParam].ToObject<VaccineCourse>();

            if (jObject.Has(Vaccinations_ApiParam))
            {
                Vaccinations = new List<Vaccination>();
                // Every element is cast to JObject, so an entry that is not an object throws an
                // InvalidCastException.
                foreach (var subJToken in (JArray)jObject[Vaccinations_ApiParam])
                {
                    var vaccination = new Vaccination((JObject)subJToken);
                    // Vaccinations without a document are added untouched; for the others, the
                    // document's Horse is replaced by one carrying only horseUid.
                    if (vaccination.Document != null)
                        vaccination.Document.Horse = new Horse { HorseUid = horseUid };
                    Vaccinations.Add(vaccination);
                }
            }
        }


        #endregion
    }
}
