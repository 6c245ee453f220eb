using System;
using System.Collections.Generic;

namespace DalviZo
{
    internal class PonyMeasurementService
    {
        public void SendPonyMeasurement(PonyMeasurement ponyMeasurement, int horseUid, Action<Horse> onSuccess, Action<API.APIError> onFailure)
        {
            API.Instance.SendPonyMeasurement(ponyMeasurement, horseUid, onSuccess, onFailure);
        }

        public void GetPonyMeasurementSession(Action<List<PonyMeasurementSession>> onSuccess, Action<API.APIError> onFailure)
        { 
            API.Instance.GetPonyMeasurementSessions(onSuccess, onFailure);
        }
    }
}
