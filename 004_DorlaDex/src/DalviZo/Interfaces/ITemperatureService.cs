using System;
using System.Threading.Tasks;

namespace DalviZo.Interfaces
{
    /// <summary>
    /// Temperature limits and the Celsius or Fahrenheit choice.
    /// </summary>
    public interface ITemperatureService
    {
        Task GetTemperatureParams(Action<TemperatureParams> onSuccess, Action<API.APIError> onError);

        Task<TemperatureParams> GetTempetureParamsWithCache();

        Task<bool> GetShowTempInCelsius();

        Task SetShowTempInCelsius(bool showTempInCelsius);
    }
}
