/*
 * Converts temperatures between Fahrenheit and Celsius using factor 1.8 and offset 32, so 212
 * gives 100.
 */
namespace ObdeTix.Extensions
{
    public static class TemperatureExtensions
    {
        public static double ToCelcius(this double temperatureInFahrenheit)
        {
            return (temperatureInFahrenheit - 32) / 1.8;
        }

        public static double ToFahrenheit(this double temperatureInCelcius)
        {
            return (temperatureInCelcius * 1.8) + 32;
        }
    }
}
