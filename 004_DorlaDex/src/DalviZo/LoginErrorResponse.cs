/*
 * Carries a login error code with an optional date and renders that date for display.
 */
using System;
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class LoginErrorResponse
    {
        public enum ErrorCode
        {
            HorseAppAthleteAllowLogin = 0
        }

        public ErrorCode MyErrorCode { get; set; }
        
        public DateTime? MyDateTime { get; set; }
        
        #region Formatted Date

        public string DateTimeFormatted
        {
            get
            {
                if (!MyDateTime.HasValue)
                {
                    return string.Empty;
                }
                
                // Uses the fixed en-US culture from Config, so the month name is English on every
                // device. The day has no leading zero and the year has four digits.
                return MyDateTime.Value.ToString("d MMMM yyyy", Config.DefaultLocalization);
            }
        }

        #endregion
    }
}
