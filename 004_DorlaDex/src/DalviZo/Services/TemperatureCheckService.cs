/*
 * Exposes temperature-check data for shows by forwarding each query to the shared API instance and
 * returning its task as is, with no caching or error handling of its own. It also builds a
 * three-line summary text from one overview record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo.RENDARIO;
using DalviZo.Interfaces;

namespace DalviZo.Services
{
    public class TemperatureCheckService : ITemperatureCheckService
    {
        public Task<TaskResult<List<TemperatureCheckOverview>>> GetTemperatureCheckOverviews(int showUid)
        {
            return API.Instance.GetTemperatureCheckOverviews(showUid);
        }

        public Task<TaskResult<List<Show>>> GetShowsForTemperatureCheck()
        {
            return API.Instance.GetShowsForTemperatureCheck();
        }

        public Task<TaskResult<List<Show>>> GetCurrentShows(string screenName)
        {
            return API.Instance.GetCurrentShows(screenName);
        }

        /// <summary>
        /// The optional mobileAction and withoutStats arguments are passed through unchanged, so
        /// callers that omit them send null and false.
        /// </summary>
        public Task<TaskResult<List<TemperatureCheckScannedHorse>>> GetTemperatureCheckScannedHorses(int showUid, string mobileView, string mobileAction = null, bool withoutStats = false)
        {
            return API.Instance.GetTemperatureCheckScannedHorses(showUid, mobileView, mobileAction, withoutStats);
        }

        public Task<TaskResult<List<TemperatureCheckDaily>>> GetTemperatureCheckDaily(int showUid)
        {
            return API.Instance.GetTemperatureCheckDaily(showUid);
        }

        public string GetShowDetailsText(TemperatureCheckOverview temperatureCheckOverview)
        {
            // The string returned by .t() is used as the format pattern, and a null overview makes
            // each count fall back to its type's default value.
            var examinedHorsesText = string.Format("number_examined_horses".t(), temperatureCheckOverview?.ExaminedHorses ?? default);
            var horsesNotMeasured = string.Format("horses_no_measurements_since_arrival".t(), temperatureCheckOverview?.HorsesWithoutMeasurementSinceArrival ?? default);
            var checkedOutHorsesText = string.Format("checked_out_horses_in_total".t(), temperatureCheckOverview?.TotalCheckedOutHorses ?? default);

            // Lines are joined with "\n" in a fixed order, with no trailing newline.
            return examinedHorsesText + "\n" + horsesNotMeasured + "\n" + checkedOutHorsesText;
        }
    }
}
