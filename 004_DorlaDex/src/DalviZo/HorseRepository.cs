/*
 * Implements IHorseRepository by passing every call, with its arguments unchanged, to the
 * API.Instance singleton. HorseService can then depend on the interface while the network work,
 * callbacks and caching flags stay in API. No method here adds checks, state or conversions.
 * Results arrive through the supplied onSuccess and onFailed callbacks, except in
 * GetHorseDetailsAsync, which returns the API's own task.
 */
using System;
using System.Net;
using DalviZo.Enums;

namespace DalviZo
{
    public class HorseRepository : IHorseRepository
    {
        public void SearchHorseWithChipID(string chipID, double gpsLat, double gpsLng, string gpsLocationCountry, string gpsLocationCity, string deviceId, int? horseUid, int? showUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum? locationMethod, Action<Horse> onSuccess, Action<HttpStatusCode> onFailed, Scan.MovementTypeEnum? movementType)
        {
            // Scan failures report the HTTP status code, unlike the other lookups here, whose
            // failure callbacks carry a message or nothing.
            API.Instance.PostHorseScan(chipID, gpsLat, gpsLng, gpsLocationCountry, gpsLocationCity, deviceId, horseUid, showUid, unableToScanReason, locationMethod, onSuccess, onFailed, movementType);
        }

        public void SearchHorsesByHorseNameOrFEIID(string searchText, Action<System.Collections.Generic.List<Horse>> onSuccess, Action<string> onFailed)
        {
            API.Instance.SearchHorse(searchText, onSuccess, onFailed);
        }

        public void GetHorseDetails(int horseUID, Action<Horse> onSuccess, Action onFailed)
        {
            API.Instance.GetHorseByUID(horseUID, onSuccess, onFailed);
        }

        public System.Threading.Tasks.Task<TaskResult<Horse>> GetHorseDetailsAsync(int horseUID)
        {
            return API.Instance.GetHorseByUIDAsync(horseUID);
        }

        public void GetHorseDocuments(Horse horse, Action<Horse> onSuccess, Action onFailed, bool updateDocuments = true, bool updateDocumentsParts = true, bool fromCache = false)
        {
            // The updateDocuments, updateDocumentsParts and fromCache flags are only passed on;
            // what they change is decided in API.GetHorseDocuments.
            API.Instance.GetHorseDocuments(horse, onSuccess, onFailed, updateDocuments, updateDocumentsParts, fromCache);
        }

        public void CreateTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed)
        {
            API.Instance.CreateTransportation(horse, transportation, onSuccess, onFailed);
        }

        public void CancelTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed)
        {
            API.Instance.CancelTransportation(horse, transportation, onSuccess, onFailed);
        }

        public void CreateTransportationStep(Horse horse, Transportation transportation, TransportationStep step, Action onSuccess, Action onFailed)
        {
            API.Instance.CreateTransportationStep(horse, transportation, step, onSuccess, onFailed);
        }
    }
}
