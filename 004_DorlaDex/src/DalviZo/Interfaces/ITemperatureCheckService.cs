/*
 * Declares temperature-check queries for shows, each asynchronous and wrapped in TaskResult, plus
 * one synchronous method that turns an overview into text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalviZo.RENDARIO;

namespace DalviZo.Interfaces
{
    /// <summary>
    /// Temperature check of the horses of a show.
    /// </summary>
    public interface ITemperatureCheckService
    {
        Task<TaskResult<List<TemperatureCheckOverview>>> GetTemperatureCheckOverviews(int showUid);

        Task<TaskResult<List<Show>>> GetShowsForTemperatureCheck();

        Task<TaskResult<List<Show>>> GetCurrentShows(string screenName);

        /// <summary>
        /// mobileAction defaults to null and withoutStats to false, so only showUid and mobileView
        /// must be given.
        /// </summary>
        Task<TaskResult<List<TemperatureCheckScannedHorse>>> GetTemperatureCheckScannedHorses(int showUid, string mobileView, string mobileAction = null, bool withoutStats = false);

        Task<TaskResult<List<TemperatureCheckDaily>>> GetTemperatureCheckDaily(int showUid);

        string GetShowDetailsText(TemperatureCheckOverview temperatureCheckOverview);
    }
}
