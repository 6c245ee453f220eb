/*
 * Represents a vaccine course read from snake_case JSON, where each course may name the course
 * that comes before it. Equality by Uid lets GetNextVaccineCourse follow that chain, and
 * GetTranslatedName picks a display name from the translation key or falls back to the plain name.
 */
using ObdeTix.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DalviZo
{
    public class VaccineCourse
    {
        #region Vars

        [JsonProperty("vaccine_course_uid")]
        public int? Uid { get; set; }

        [JsonProperty("vaccine_course_name")]
        public string Name { get; set; }

        [JsonProperty("is_active")]
        public bool? IsActive { get; set; }

        [JsonProperty("can_be_previous_of_itself")]
        public bool? CanBePreviousOfItself { get; set; }

        [JsonProperty("translation_key")]
        public string TranslationKey { get; set; }

        [JsonProperty("previous_vaccine_course")]
        public VaccineCourse PreviousVaccineCourse { get; set; }

        #endregion Vars

        public override string ToString()
        {
            return $"{Name} - {Uid}";
        }

        public VaccineCourse()
        {
            // Default constructor
        }

        //cf: https://docs.microsoft.com/fr-fr/dotnet/standard/base-types/best-practices-strings
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is VaccineCourse))
                return false;

            // This compares nullable uids, so two courses that both have a null Uid count as
            // equal.
            return Uid.Equals(((VaccineCourse)obj).Uid);
        }

        /// <summary>
        /// Returns null for a null or empty list and the first course when there is no latest one;
        /// otherwise it returns the first course whose PreviousVaccineCourse equals the latest. For
        /// example, with A (uid 1) and B (previous A), latest A gives B, while latest B, with no
        /// course after it, gives B back.
        /// </summary>
        public static VaccineCourse GetNextVaccineCourse(VaccineCourse latestVaccineCourse, List<VaccineCourse> vaccineCourses)
        {
            if (vaccineCourses == null || vaccineCourses.Count == 0)
                return null;

            if (latestVaccineCourse == null)
                return vaccineCourses[0];

            foreach (var course in vaccineCourses)
            {
                if (course.PreviousVaccineCourse != null && latestVaccineCourse.Equals(course.PreviousVaccineCourse))
                    return course;
            }

            return latestVaccineCourse; //Fallback
        }

        public string GetTranslatedName()
        {
            string translatedName = TranslationKey?.t();

            // Falls back to Name when there is no key, or when the translation is blank or
            // identical to the key.
            if (string.IsNullOrWhiteSpace(translatedName) || translatedName == TranslationKey)
                return Name;

            return translatedName;
        }
    }
}
