/*
 * Translates keys through AndroidUtils.T, truncates strings and builds slugs, with
 * RemoveDiacritics feeding GenerateSlug.
 */
using VallaVel;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace ObdeTix.Extensions
{
    public static class StringExtensions
    {
        #region Public methods

        public static string t(this string strLoc)
        {
            return AndroidUtils.T(strLoc);
        }

        public static string WithMaxLength(this string value, int maxLength)
        {
            // A null value stays null, so "abcdef" with 3 gives "abc" and with 10 gives "abcdef".
            return value?.Substring(0, Math.Min(value.Length, maxLength));
        }

        public static string GenerateSlug(this string phrase)
        {
            // Example: "Épée  Club!" becomes "epee  club!", loses the "!", collapses to "epee
            // club" and ends as "epee-club"; the 45-character cut comes before hyphenation.
            var str = phrase.RemoveDiacritics().ToLower();
            // invalid chars           
            str = Regex.Replace(str, @"[^a-z0-9\s-]", "");
            // convert multiple spaces into one space   
            str = Regex.Replace(str, @"\s+", " ").Trim();
            // cut and trim 
            str = str.Substring(0, str.Length <= 45 ? str.Length : 45).Trim();
            str = Regex.Replace(str, @"\s", "-"); // hyphens   
            return str;
        }

        public static string RemoveDiacritics(this string text)
        {
            // FormD splits é into e plus a combining accent, a NonSpacingMark that the loop drops.
            var s = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                var c = s[i];
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }

            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
        #endregion
    }
}
