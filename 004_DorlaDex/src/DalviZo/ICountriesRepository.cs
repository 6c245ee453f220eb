using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalviZo
{
    /// <summary>
    /// Country list source behind CountriesService.
    /// </summary>
    public interface ICountriesRepository
    {
        Task<TaskResult<List<Country>>> GetCountries();

        void DownloadCountries(Action onSuccess, Action onFailed);
    }
}
