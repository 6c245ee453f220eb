/*
 * Holds one microchip scan as it is exchanged with the API, through nullable properties, a table
 * of snake_case JSON names and two converters between them. UpdateProperties reads a JObject and
 * sets only the properties whose keys Has reports, so it can layer a partial payload over an
 * existing instance. SerializeToJObject writes back the non-null properties plus the movement
 * type, which is always present. The nested horse is built with Horse's JObject constructor on the
 * way in and by Json.NET reflection on the way out. MovementTypeEnum and four public constants
 * cover the movement types and their wire strings.
 */
using System;
using System.Collections.Generic;
using DalviZo;
using DalviZo.Enums;
using Newtonsoft.Json.Linq;
using ObdeTix.Extensions;

namespace DalviZo
{
    public class Scan
    {
        /// <summary>
        /// Nullable so a key absent from the payload stays null here and is then left out by
        /// SerializeToJObject; an empty Scan serializes to movement_type alone.
        /// </summary>
        public int? ScanUid { get; set; }
        public double? GpsLat { get; set; }
        public double? GpsLng { get; set; }
        public Horse Horse { get; set; }
        public string LocationMethod { get; set; }
        public string UnableToScanReason { get; set; }
        public bool? Isolation { get; set; }
        public string IsolationReason { get; set; }
        public string IsolationReasonLocalized { get; set; }
        public string IsolationAdditionnalComment { get; set; }
        public double? Temperature { get; set; }
        public DateTime? TestDate { get; set; }
        public string DocumentStatus { get; set; }
        public bool? ShowTestRequired { get; set; }
        /// <summary>
        /// Neither UpdateProperties nor SerializeToJObject touches ImagesData, so it exists only in
        /// memory.
        /// </summary>
        public List<ImageDataToSend> ImagesData { get; set; }

        ///Scan new API parameters
        public string Microchip { get; set; }
        public string LocationCountry { get; set; }
        public string LocationCity { get; set; }
        /// GPS_Location_name is the result of the GeoLocation in localized with city and country, such as:
        /// San Lorenzo de El Escorial ESPN, ES
        public string GpsLocationName { get; set; }
        public string DeviceId { get; set; }
        public DateTime? ScanDateTimeUTC { get; set; }
        public string PersonFEIID { get; set; }
        public string PersonLastname { get; set; }
        public string PersonFirstname { get; set; }
        /// <summary>
        /// Not nullable: it stays Unknown when the payload has no movement_type, and
        /// SerializeToJObject writes it unconditionally.
        /// </summary>
        public MovementTypeEnum MovementType { get; set; }

        #region Serialization
        // Convert API data to attributes
        private string ScanUid_ApiParam = "scan_uid";
        /// <summary>
        /// Like scan_uid above, these fields are the JSON names shared by both converters, so
        /// editing one changes both what is read and what is written.
        /// </summary>
        private string GpsLat_ApiParam = "gps_lat";
        private string GpsLng_ApiParam = "gps_lng";
        private string Horse_ApiParam = "horse";
        private string LocationMethod_ApiParam = "location_method";
        private string UnableToScanReason_ApiParam = "unable_to_scan_reason";
        private string Isolation_ApiParam = "isolation";
        private string IsolationReason_ApiParam = "isolation_reason";
        /// <summary>
        /// IsolationReasonLocalized is read from and written to isolation_reason_conso.
        /// </summary>
        private string IsolationReasonLocalized_ApiParam = "isolation_reason_conso";
        private string IsolationAdditionnalComment_ApiParam = "isolation_additionnal_comment";
        private string Temperature_ApiParam = "temperature";
        private string TestDate_ApiParam = "test_date";
        private string DocumentStatus_ApiParam = "document_status";
        private string ShowTestRequired_ApiParam = "show_test_required";
        private string Microchip_ApiParam = "microchip";
        private string LocationCountry_ApiParam = "gps_location_country";
        private string LocationCity_ApiParam = "gps_location_city";
        private string LocationName_ApiParam = "gps_location_name";
        private string DeviceId_ApiParam = "device_id";
        private string ScanDateTimeUTC_ApiParam = "scan_date_time_utc";
        private string PersonFEIID_ApiParam = "person_feiid";
        private string PersonLastname_ApiParam = "person_lastname";
        private string PersonFirstname_ApiParam = "person_firstname";
        private string MovementTypeKey_ApiParam = "movement_type";

        /// <summary>
        /// Wire strings for the four movement types other than Unknown; Unknown has no constant
        /// here.
        /// </summary>
        public const string MovementType_SelfCheckIn_Key = "self_check_in";
        public const string MovementType_CheckOut_Key = "check_out";
        public const string MovementType_ExamOnArrival_Key = "examination_on_arrival";
        public const string MovementType_OCCheckOut_Key = "oc_check_out";

        /// <summary>
        /// Constructor
        /// </summary>
        public Scan()
        {

        }

        /// <summary>
        /// Constructor
        /// Parse the new data
        /// </summary>
        public Scan(JObject jObject)
        {
            // Delegates to UpdateProperties, so a null object leaves every property at its
            // default.
            UpdateProperties(jObject);
        }

        // Convert JSON data to attributes
        public void UpdateProperties(JObject jObject)
        {
            // A null payload does nothing instead of throwing, which the JObject constructor
            // relies on.
            if (jObject == null)
                return;

            // Each block sets a property only when Has reports its key, so absent keys keep the
            // current value instead of resetting it to null.
            if (jObject.Has(Microchip_ApiParam))
                this.Microchip = (string)jObject[Microchip_ApiParam];

            if (jObject.Has(LocationCountry_ApiParam))
                this.LocationCountry = (string)jObject[LocationCountry_ApiParam];

            if (jObject.Has(LocationCity_ApiParam))
                this.LocationCity = (string)jObject[LocationCity_ApiParam];

            if (jObject.Has(LocationName_ApiParam))
                this.GpsLocationName = (string)jObject[LocationName_ApiParam];

            if (jObject.Has(DeviceId_ApiParam))
                this.DeviceId = (string)jObject[DeviceId_ApiParam];

            if (jObject.Has(ScanDateTimeUTC_ApiParam))
                this.ScanDateTimeUTC = (DateTime)jObject[ScanDateTimeUTC_ApiParam];

            if (jObject.Has(PersonFEIID_ApiParam))
                this.PersonFEIID = (string)jObject[PersonFEIID_ApiParam];

            if (jObject.Has(PersonLastname_ApiParam))
                this.PersonLastname = (string)jObject[PersonLastname_ApiParam];

            if (jObject.Has(PersonFirstname_ApiParam))
                this.PersonFirstname = (string)jObject[PersonFirstname_ApiParam];

            //old Scan
            if (jObject.Has(ScanUid_ApiParam))
                this.ScanUid = (int)jObject[ScanUid_ApiParam];

            if (jObject.Has(GpsLat_ApiParam))
                this.GpsLat = (double)jObject[GpsLat_ApiParam];

            if (jObject.Has(GpsLng_ApiParam))
                this.GpsLng = (double)jObject[GpsLng_ApiParam];

            if (jObject.Has(Horse_ApiParam))
            {
                // The nested horse object is handed to Horse's own JObject constructor, so its
                // field names are read there, not in this class.
                var horseJObj = (JObject)jObject[Horse_ApiParam];
                this.Horse = new Horse(horseJObj);
            }

            if (jObject.Has(LocationMethod_ApiParam))
                this.LocationMethod = (string)jObject[LocationMethod_ApiParam];

            if (jObject.Has(UnableToScanReason_ApiParam))
                this.UnableToScanReason = (string)jObject[UnableToScanReason_ApiParam];

            // The nullable cast turns a JSON null into a null Isolation; the same holds for
            // ShowTestRequired and TestDate below.
            if (jObject.Has(Isolation_ApiParam))
                this.Isolation = (bool?)jObject[Isolation_ApiParam];

            if (jObject.Has(IsolationReason_ApiParam))
                this.IsolationReason = (string)jObject[IsolationReason_ApiParam];

            if (jObject.Has(IsolationReasonLocalized_ApiParam))
                this.IsolationReasonLocalized = (string)jObject[IsolationReasonLocalized_ApiParam];

            if (jObject.Has(IsolationAdditionnalComment_ApiParam))
                this.IsolationAdditionnalComment = (string)jObject[IsolationAdditionnalComment_ApiParam];

            if (jObject.Has(Temperature_ApiParam))
                this.Temperature = (double)jObject[Temperature_ApiParam];

            if (jObject.Has(TestDate_ApiParam))
                this.TestDate = (DateTime?)jObject[TestDate_ApiParam];

            if (jObject.Has(DocumentStatus_ApiParam))
                this.DocumentStatus = (string)jObject[DocumentStatus_ApiParam];

            if (jObject.Has(ShowTestRequired_ApiParam))
                this.ShowTestRequired = (bool?)jObject[ShowTestRequired_ApiParam];

            // The string is mapped by the ToMovementType extension; a key present with a JSON null
            // still reaches that call as a null string.
            if (jObject.Has(MovementTypeKey_ApiParam))
                this.MovementType = ((string)jObject[MovementTypeKey_ApiParam]).ToMovementType();
        }

        /// <summary>
        /// Serialize datas to an JSON object
        /// </summary>
        /// <returns></returns>
        public JObject SerializeToJObject()
        {
            // Keys are added in the same order UpdateProperties reads them, and each is added only
            // once, so Add never meets a duplicate name.
            JObject jObject = new JObject();

            if (this.Microchip != null)
                jObject.Add(Microchip_ApiParam, this.Microchip);

            if (this.LocationCountry != null)
                jObject.Add(LocationCountry_ApiParam, this.LocationCountry);

            if (this.LocationCity != null)
                jObject.Add(LocationCity_ApiParam, this.LocationCity);

            if (this.GpsLocationName != null)
                jObject.Add(LocationName_ApiParam, this.GpsLocationName);

            if (this.DeviceId != null)
                jObject.Add(DeviceId_ApiParam, this.DeviceId);

            // The nullable value reaches Add through Json.NET's implicit conversion to a JSON
            // token.
            if (this.ScanDateTimeUTC != null)
                jObject.Add(ScanDateTimeUTC_ApiParam, this.ScanDateTimeUTC);

            if (this.PersonFEIID != null)
                jObject.Add(PersonFEIID_ApiParam, this.PersonFEIID);

            if (this.PersonLastname != null)
                jObject.Add(PersonLastname_ApiParam, this.PersonLastname);

            if (this.PersonFirstname != null)
                jObject.Add(PersonFirstname_ApiParam, this.PersonFirstname);

            //Old Scan
            if (this.ScanUid != null)
                jObject.Add(ScanUid_ApiParam, this.ScanUid);

            if (this.GpsLat != null)
                jObject.Add(GpsLat_ApiParam, this.GpsLat);

            if (this.GpsLng != null)
                jObject.Add(GpsLng_ApiParam, this.GpsLng);

            // The horse is serialized by JObject.FromObject, reflecting over Horse's public
            // members, not by a Horse method.
            if (this.Horse != null)
                jObject.Add(Horse_ApiParam, JObject.FromObject(this.Horse));

            if (this.LocationMethod != null)
                jObject.Add(LocationMethod_ApiParam, this.LocationMethod);

            if (this.UnableToScanReason != null)
                jObject.Add(UnableToScanReason_ApiParam, this.UnableToScanReason);

            if (this.Isolation != null)
                jObject.Add(Isolation_ApiParam, this.Isolation);

            if (this.IsolationReason != null)
                jObject.Add(IsolationReason_ApiParam, this.IsolationReason);

            if (this.IsolationReasonLocalized != null)
                jObject.Add(IsolationReasonLocalized_ApiParam, this.IsolationReasonLocalized);

            if (this.IsolationAdditionnalComment != null)
                jObject.Add(IsolationAdditionnalComment_ApiParam, this.IsolationAdditionnalComment);

            if (this.Temperature != null)
                jObject.Add(Temperature_ApiParam, this.Temperature);

            if (this.TestDate != null)
                jObject.Add(TestDate_ApiParam, this.TestDate);

            if (this.DocumentStatus != null)
                jObject.Add(DocumentStatus_ApiParam, this.DocumentStatus);

            if (this.ShowTestRequired != null)
                jObject.Add(ShowTestRequired_ApiParam, this.ShowTestRequired);

            // Written even for Unknown, so every serialized scan carries movement_type.
            jObject.Add(MovementTypeKey_ApiParam, MovementType.ToKey());

            return jObject;
        }

        #endregion

        /// <summary>
        /// Unknown = 0 is the value a new Scan holds until movement_type is read.
        /// </summary>
        public enum MovementTypeEnum
        {
            Unknown = 0,
            SelfCheckIn = 1,
            CheckOut = 2,
            ExamOnArrival = 3,
            OCCheckOut = 4,
        }
    }
}
