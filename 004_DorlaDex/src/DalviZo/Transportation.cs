/*
 * Models a transportation built from a camelCase JSON object. UpdateProperties copies each known
 * key that is present into a property and builds TransportationStep objects for the steps array.
 * Computed getters derive the destination label, the date and the step checks, and a companion
 * extension maps the status to an icon name.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace DalviZo
{
    public class Transportation
    {
        #region Vars

        public int TransportationUid { get; set; }
        public DateTime? DepartureDatetimeUtc { get; set; }
        public DateTime? ArrivalDatetimeUtc { get; set; }
        public string DestinationCountry { get; set; }
        public string DestinationCity { get; set; }
        public List<string> Types { get; set; }
        public string Comment { get; set; }
        public TransportationStatusEnum Status { get; set; }
        public List<TransportationStep> Steps { get; set; }
        #endregion Vars


        #region Getters

        /// <summary>
        /// Nulls concatenate as empty text, so a missing city gives "Country - " and both missing
        /// give " - ".
        /// </summary>
        public string Destination => DestinationCountry + " - " + DestinationCity;
        public DateTime? DateUTC => DepartureDatetimeUtc;
        /// <summary>
        /// Both step checks are false when Steps is null and true as soon as one step of the wanted
        /// type exists.
        /// </summary>
        public bool HasDepartureStep => Steps?.Find((step) => step.Type == TransportationStepTypeEnum.Departure) != null;
        public bool HasArrivalStep => Steps?.Find((step) => step.Type == TransportationStepTypeEnum.Arrival) != null;
        public bool IsCancelled => Status == TransportationStatusEnum.Cancelled;

        #endregion Getters


        #region Constructors

        public Transportation()
        {
            //Default constructor
        }

        public Transportation(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Only keys that Has reports are applied, so calling this again with a partial object
        /// keeps earlier values for absent keys; a null object leaves the instance unchanged.
        /// </summary>
        public void UpdateProperties(JObject jObject)
        {
            if (jObject == null)
                return;

            if (jObject.Has("transportationUid"))
                TransportationUid = (int)jObject["transportationUid"];

            if (jObject.Has("departureDatetimeUtc"))
                DepartureDatetimeUtc = (DateTime?)jObject["departureDatetimeUtc"];

            if (jObject.Has("arrivalDatetimeUtc"))
                ArrivalDatetimeUtc = (DateTime?)jObject["arrivalDatetimeUtc"];

            if (jObject.Has("destinationCountry"))
                DestinationCountry = (string)jObject["destinationCountry"];

            if (jObject.Has("destinationCity"))
                DestinationCity = (string)jObject["destinationCity"];

            // A present types array replaces the whole list rather than adding to it; each element
            // is converted to a string.
            if (jObject.Has("types"))
            {
                Types = new List<string>();
                foreach (string type in (JArray)jObject["types"])
                    Types.Add(type);
            }

            if (jObject.Has("comment"))
                Comment = (string)jObject["comment"];

            if (jObject.Has("status"))
                Status = (TransportationStatusEnum)Enum.Parse(typeof(TransportationStatusEnum), (string)jObject["status"], true);

            if (jObject.Has("steps"))
            {
                Steps = new List<TransportationStep>();
                foreach (JObject subJObject in (JArray)jObject["steps"])
                    Steps.Add(new TransportationStep(subJObject));
            }
        }

        #endregion
    }


    public static class TransportationStatusEnumExtensions
    {
        /// <summary>
        /// Ongoing maps to the in-progress icon; any status without a case returns null.
        /// </summary>
        public static string PictoName(this TransportationStatusEnum status)
        {
            switch (status)
            {
                case TransportationStatusEnum.Completed: return "icoCompleted";
                case TransportationStatusEnum.Expired: return "icoExpired";
                case TransportationStatusEnum.Cancelled: return "icoCancelled";
                case TransportationStatusEnum.Ongoing: return "icoInProgress";
                default: return null;
            }
        }
    }
}
