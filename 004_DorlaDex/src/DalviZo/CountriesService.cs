/*
 * Service over ICountriesRepository that passes the list and download calls through and adds a
 * lookup of one country by its CodeNoc.
 */
using System;
using System.Collections.Generic;
using DalviZo.RENDARIO;
using System.Threading.Tasks;

namespace DalviZo
{
    // ==================== CLASS CountriesService ==================== //
    
    public class CountriesService
    {
        #region My Private Members

        private ICountriesRepository CountriesRepository;

        #endregion

        #region Constructor
        
        public CountriesService(ICountriesRepository countriesRepository)
        {
            this.CountriesRepository = countriesRepository;
        }
        
        #endregion 
        
        #region Public Methods

        public Task<TaskResult<List<Country>>> GetCountries()
        {
            return this.CountriesRepository.GetCountries();
        }
        
        public void DownloadCountries(Action onSuccess, Action onFailed)
        {
            this.CountriesRepository.DownloadCountries(onSuccess, onFailed);
        }

        public Country GetCountryForCodeNoc(string codeNoc)
        {
            // Runs the asynchronous read on the thread pool and blocks on Result, so the caller
            // waits for the whole file read. Find uses case-sensitive string Equals and returns
            // the first match; it returns null when nothing matches or when a failed read gave an
            // empty list.
            var task = Task.Run(async () =>
            {
                var countries = ((TaskResult<List<Country>>) await CountriesRepository.GetCountries()).Result;
                return countries.Find(obj => obj.CodeNoc.Equals(codeNoc));
            });
            
            return task?.Result;
        }
        #endregion
    }
}
