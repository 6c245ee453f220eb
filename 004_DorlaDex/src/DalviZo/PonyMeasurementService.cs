/*
 * Forwards pony measurement uploads and session lookups to the API singleton, passing callbacks
 * through unchanged; a successful upload yields a Horse.
 */
using System;
using System.Collections.Generic;

namespace DalviZo
{
    internal class PonyMeasurementService
    {
        public void SendPonyMeasurement(PonyMeasurement ponyMeasurement, int horseUid, Action<Horse> onSuccess, Action<API.APIError> onError)
        {
            API.Instance.SendPonyMeasurement(ponyMeasurement, horseUid, onSuccess, onError);
        }

        public void GetPonyMeasurementSession(Action<List<PonyMeasurementSession>> onSuccess, Action<API.APIError> onError)
        { 
            API.Instance.GetPonyMeasurementSessions(onSuccess, onError);
        }
    }
}
