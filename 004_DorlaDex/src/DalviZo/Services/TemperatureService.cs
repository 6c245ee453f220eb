/*
 * Supplies temperature parameters and the Celsius display preference through static fields. Every
 * instance, including the one registered with the Xamarin.Forms dependency service, therefore
 * shares one cached parameter set and one preference. Parameters come from the API and are
 * refetched once the fetch time kept in SecureStorage is over 120 minutes old. The preference is
 * read from SecureStorage once and written back only when it changes.
 */
using System;
using System.Threading.Tasks;
using ObdeTix;
using DalviZo.Interfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(DalviZo.Services.TemperatureService))]
namespace DalviZo.Services
{
    public class TemperatureService : ITemperatureService
    {
        public static TemperatureParams TempParams;
        public static bool? ShowTempInCelsius;
        public static TimeZoneInfo PreferedTimeZone;

        public async Task GetTemperatureParams(Action<TemperatureParams> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetTemperatureParams(onSuccess, onError);
        }

        public async Task<TemperatureParams> GetTempetureParamsWithCache()
        {
            var lastGet = await SecureStorage.GetAsync("TempParamsLastGetKey");
            var isParsed = DateTime.TryParse(lastGet, out var lastGetAsDate);
            var nowUtc = DateTime.UtcNow;

            // Refetch when nothing is cached, no time was stored, the stored time does not parse,
            // or it is over 120 minutes old. Example: stored 10:00 and now 12:01 UTC gives 121
            // minutes, so the API is called.
            if (TempParams == null || !isParsed || string.IsNullOrEmpty(lastGet) || (nowUtc - lastGetAsDate).TotalMinutes > 120)
            {
                await GetTemperatureParams(tempParams => {
                    TempParams = tempParams;
                    SecureStorage.SetAsync("TempParamsLastGetKey", DateTime.UtcNow.ToString());
                }, apiError => {
                    // On failure, fixed defaults are cached but no fetch time is stored, so the
                    // next call tries the API again.
                    TempParams = new TemperatureParams
                    {
                        TempMinCelcius = 35,
                        TempMaxCelcius = 45,
                        TempDefaultCelcius = 37.5,
                        TempDangerCelcius = 38.4,
                        TempMinFahrenheit = 95,
                        TempMaxFahrenheit = 113,
                        TempDefaultFahrenheit = 99.5,
                        TempDangerFahrenheit = 101.2
                    };
                });
            }

            return TempParams;
        }

        public async Task<bool> GetShowTempInCelsius()
        {
            if (!ShowTempInCelsius.HasValue)
            {
                var showTempInCelsiusString = await SecureStorage.GetAsync("ShowTempInCelsiusKey");

                if (!String.IsNullOrEmpty(showTempInCelsiusString))
                {
                    // The stored text is what bool.ToString writes, "True" or "False", which
                    // Convert.ToBoolean reads back; with no stored value the preference defaults
                    // to true.
                    ShowTempInCelsius = Convert.ToBoolean(showTempInCelsiusString);
                }
                else
                {
                    ShowTempInCelsius = true;
                }
            }
     
            return ShowTempInCelsius.Value;
        }

        public async Task SetShowTempInCelsius(bool showTempInCelsius)
        {
            if (!ShowTempInCelsius.HasValue || (ShowTempInCelsius.HasValue && ShowTempInCelsius.Value != showTempInCelsius))
            {
                await SecureStorage.SetAsync("ShowTempInCelsiusKey", showTempInCelsius.ToString());

                ShowTempInCelsius = showTempInCelsius;
            }
        }
    }
}
