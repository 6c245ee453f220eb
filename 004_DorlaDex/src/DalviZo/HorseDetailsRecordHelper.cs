/*
 * A single shared instance whose feature flags all report true and which fetches one horse's
 * scans.
 */
using System;
using System.Collections.Generic;

namespace DalviZo
{
    public class HorseDetailsRecordHelper
    {
        public static HorseDetailsRecordHelper Global = new HorseDetailsRecordHelper();

        public bool EnableMap => true;

        public bool EnableCheckAllButton => true;

        public bool EnableRecordsList => true;

        /// <summary>
        /// Takes the Horse that the service hands to its callback and passes only its Scans list
        /// on; failure goes straight to onFailed.
        /// </summary>
        public void RetrieveHorseRecords(HorseService horseService, int horseUid, Action<List<Scan>> onSuccess,
            Action onFailed)
            => horseService.GetHorseDetails(horseUid, (Horse horse) =>
                onSuccess(horse.Scans), onFailed);
    }
}
