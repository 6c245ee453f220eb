/*
 * Reads the country list from the locally stored JSON array file and delegates downloading to
 * API.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class CountriesRepository : ICountriesRepository
    {
        public Task<TaskResult<List<Country>>> GetCountries()
        {
            // Runs the file read and parse on the thread pool and never lets an exception escape.
            // A missing file, unreadable JSON or an element that fails to convert all end in the
            // catch, which yields Success false with an empty list rather than a partial one.
            return Task.Run(() =>
            {
                var countries = new List<Country>();
                
                try
                {
                    var actualLanguage = JArray.Parse(System.IO.File.ReadAllText(Config.LocalCountriesFile));

                    for (var i = 0; i < actualLanguage.Count; i++)
                    {
                        var country = actualLanguage[i].ToObject<Country>();
                        countries.Add(country);
                    }

                    return new TaskResult<List<Country>>
                    {
                        Success = true,
                        Result = countries
                    };
                }
                catch {}
                
                return new TaskResult<List<Country>>
                {
                    Success = false,
                    Result = new List<Country>()
                };
            });
        }

        public void DownloadCountries(Action onSuccess, Action onFailed)
        {
            API.Instance.DownloadCountries(onSuccess, onFailed);
        }
    }
}
