/*
 * Turns a bool into the translated yes or no text through t().
 */
using static ObdeTix.Extensions.StringExtensions;

namespace ObdeTix.Extensions
{
    public static class BoolExtensions
    {
        public static string ToLocalizedString(this bool boolean)
        {
            return boolean ? "yes".t() : "no".t();
        }
    }
}
