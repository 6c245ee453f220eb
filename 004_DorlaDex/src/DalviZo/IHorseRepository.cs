/*
 * Declares horse lookups and transport actions; most report through callbacks, while
 * GetHorseDetailsAsync returns a Task of TaskResult, so horse details can be fetched either way.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using DalviZo.Enums;

namespace DalviZo
{
    /// <summary>
    /// Horse data source behind HorseService.
    /// </summary>
    public interface IHorseRepository
    {
        /// <summary>
        /// Nullable parameters such as horseUid, showUid, unableToScanReason, locationMethod and
        /// movementType may be passed as null; a failure hands back only the HTTP status code.
        /// </summary>
        void SearchHorseWithChipID(string chipID, double gpsLat, double gpsLng, string gpsLocationCountry, string gpsLocationCity, string deviceId, int? horseUid, int? showUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum? locationMethod, Action<Horse> onSuccess, Action<HttpStatusCode> onFailed, Scan.MovementTypeEnum? movementType);

        void SearchHorsesByHorseNameOrFEIID(string searchText, Action<List<Horse>> onSuccess, Action<string> onFailed);

        void GetHorseDetails(int horseUID, Action<Horse> onSuccess, Action onFailed);

        Task<TaskResult<Horse>> GetHorseDetailsAsync(int horseUID);

        /// <summary>
        /// updateDocuments and updateDocumentsParts default to true and fromCache to false;
        /// onSuccess receives a Horse, and onFailed gets no detail.
        /// </summary>
        void GetHorseDocuments(Horse horse, Action<Horse> onSuccess, Action onFailed, bool updateDocuments = true, bool updateDocumentsParts = true, bool fromCache = false);

        void CreateTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed);

        void CancelTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed);

        void CreateTransportationStep(Horse horse, Transportation transportation, TransportationStep step, Action onSuccess, Action onFailed);
    }
}
