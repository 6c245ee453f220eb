/*
 * Holds one step of a transportation: its type, name and scan, read from a JSON object by
 * UpdateProperties, which applies only the keys that are present.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json.Linq;
using System;

namespace DalviZo
{
    public class TransportationStep
    {
        #region Vars

        public TransportationStepTypeEnum Type { get; set; }
        public string Name { get; set; }
        public Scan Scan { get; set; }

        #endregion Vars


        #region Getters

        public bool IsDeparture => Type == TransportationStepTypeEnum.Departure;
        public bool IsArrival => Type == TransportationStepTypeEnum.Arrival;

        #endregion Getters


        #region Constructors

        public TransportationStep()
        {
            //Default constructor
        }

        public TransportationStep(JObject jObject)
        {
            UpdateProperties(jObject);
        }

        #endregion


        #region Public methods

        public void UpdateProperties(JObject jObject)
        {
            if (jObject == null)
                return;

            if (jObject.Has("type"))
                Type = (TransportationStepTypeEnum)(int)jObject["type"];

            if (jObject.Has("name"))
                Name = (string)jObject["name"];

            // The nested horse_scan object is handed to Scan's constructor to build the step's
            // scan.
            if (jObject.Has("horse_scan"))
                Scan = new Scan((JObject)jObject["horse_scan"]);
        }

        #endregion
    }
}
