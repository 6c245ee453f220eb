/*
 * Holds a vaccination record and converts it in both directions with the API's snake_case JSON.
 * UpdateProperties reads each key named by the readonly _ApiParam fields, only when it is present,
 * building nested course, brand, vaccine, scan and document objects. SerializeToJObject writes the
 * same keys back and leaves out every field without a value. The two methods share the key fields,
 * so renaming one changes both directions.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace DalviZo
{
    public class Vaccination //Same as ApiVaccination (also: VaccinationNotification, VaccinationAlert)
    {
        #region Business vars

        public int? Uid { get; set; }
        public DateTime? AdministrationDate { get; set; }
        public VaccineCourse Course { get; set; }
        public VaccineBrand Brand { get; set; }
        public string OtherBrand { get; set; }
        public Vaccine Vaccine { get; set; }
        public string BatchNumber { get; set; }
        public Scan HorseScan { get; set; }
        public VaccinationStatusEnum? Status { get; set; }
        /// <summary>
        /// With no access modifier this is private, so only UpdateProperties fills it and only
        /// SerializeToJObject reads it back.
        /// </summary>
        bool? HasPhoto { get; set; }
        public bool? IsHistory { get; set; }
        public HorseDocument Document { get; set; }

        #endregion Business vars


        #region API params

        readonly string Uid_ApiParam = "vaccination_uid";
        readonly string AdministrationDate_ApiParam = "administration_date";
        readonly string Course_ApiParam = "vaccine_course";
        readonly string Brand_ApiParam = "vaccine_brand";
        readonly string OtherBrand_ApiParam = "vaccine_brand_other_name";
        readonly string Vaccine_ApiParam = "vaccine";
        readonly string BatchNumber_ApiParam = "batch_number";
        readonly string Scan_ApiParam = "scan";
        readonly string Status_ApiParam = "status";
        readonly string HasPhoto_ApiParam = "has_photo";
        readonly string IsHistory_ApiParam = "is_history";
        readonly string Document_ApiParam = "horse_document";

        #endregion API params


        #region Constructors

        public Vaccination()
        {
            //Default constructor
        }

        public Vaccination(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Update the properties of this instance, from the values of a distant API Vaccination JObject (received)
        /// </summary>
        /// <param name="jObject">ApiVaccination JObject</param>
        public void UpdateProperties(JObject jObject)
        {
            if (jObject == null)
                return;

            if (jObject.Has(Uid_ApiParam))
                Uid = (int)jObject[Uid_ApiParam];

            if (jObject.Has(AdministrationDate_ApiParam))
                AdministrationDate = (DateTime?)jObject[AdministrationDate_ApiParam];

            // Course, brand and vaccine are bound through their JsonProperty names by ToObject,
            // and each call builds a new instance.
            if (jObject.Has(Course_ApiParam))
                Course = jObject[Course_ApiParam].ToObject<VaccineCourse>();

            if (jObject.Has(Brand_ApiParam))
                Brand = jObject[Brand_ApiParam].ToObject<VaccineBrand>();

            if (jObject.Has(OtherBrand_ApiParam))
                OtherBrand = (string)jObject[OtherBrand_ApiParam];

            if (jObject.Has(Vaccine_ApiParam))
                Vaccine = jObject[Vaccine_ApiParam].ToObject<Vaccine>();

            if (jObject.Has(BatchNumber_ApiParam))
                BatchNumber = (string)jObject[BatchNumber_ApiParam];

            if (jObject.Has(Scan_ApiParam))
                HorseScan = new Scan((JObject)jObject[Scan_ApiParam]);

            // Parsing ignores case, so the lowercased name written by SerializeToJObject, such as
            // "accepted", reads back as Accepted; an unknown name throws.
            if (jObject.Has(Status_ApiParam))
                Status = (VaccinationStatusEnum)Enum.Parse(typeof(VaccinationStatusEnum), (string)jObject[Status_ApiParam], true);

            if (jObject.Has(HasPhoto_ApiParam))
                HasPhoto = (bool?)jObject[HasPhoto_ApiParam];

            if (jObject.Has(IsHistory_ApiParam))
                IsHistory = (bool?)jObject[IsHistory_ApiParam];

            if (jObject.Has(Document_ApiParam))
                Document = JsonConvert.DeserializeObject<HorseDocument>(jObject[Document_ApiParam].ToString());
        }

        /// <summary>
        /// Create a JObject that will be sent to the API for its management
        /// Here, we don't send the Status and IsHistory parameters, which are editable business fields but not really used.
        /// Moreover, all NULL fields are not sent, and booleans will ALWAYS be sent LOWERCASED
        /// </summary>
        /// <returns></returns>
        public JObject SerializeToJObject()
        {
            // Only fields with a value are added, so a freshly constructed Vaccination serializes
            // to an empty object.
            JObject jObject = new JObject();

            if (Uid.HasValue)
                jObject.Add(Uid_ApiParam, Uid);
            if (AdministrationDate.HasValue)
                jObject.Add(AdministrationDate_ApiParam, AdministrationDate);
            // Nested objects go out through JToken.FromObject, which uses their JsonProperty
            // names, the same names UpdateProperties reads.
            if (Course != null)
                jObject.Add(Course_ApiParam, JToken.FromObject(Course));
            if (Brand != null)
                jObject.Add(Brand_ApiParam, JToken.FromObject(Brand));
            if (OtherBrand != null)
                jObject.Add(OtherBrand_ApiParam, OtherBrand);
            if (Vaccine != null)
                jObject.Add(Vaccine_ApiParam, JToken.FromObject(Vaccine));
            if (BatchNumber != null)
                jObject.Add(BatchNumber_ApiParam, BatchNumber);
            if (HorseScan != null)
                jObject.Add(Scan_ApiParam, HorseScan.SerializeToJObject());
            // Status goes out as its lowercased enum name; for example, Pending becomes "pending".
            if (Status.HasValue)
                jObject.Add(Status_ApiParam, Status.Value.ToString("G").ToLower());
            // Booleans are sent as the strings "true" or "false", because bool.ToString gives True
            // or False before lowering, and not as JSON booleans.
            if (HasPhoto.HasValue)
                jObject.Add(HasPhoto_ApiParam, HasPhoto.Value.ToString().ToLower());
            if (IsHistory.HasValue)
                jObject.Add(IsHistory_ApiParam, IsHistory.Value.ToString().ToLower());
            if (Document != null)
                jObject.Add(Document_ApiParam, JToken.FromObject(Document));

            return jObject;
        }

        #endregion
    }
}
