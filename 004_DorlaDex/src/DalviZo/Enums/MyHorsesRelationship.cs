/*
 * Converts horse relationships between lowercase keys, enum values and translated labels, and
 * builds the picker list. Parsing and formatting are inverse for the six named values, and
 * anything unrecognised collapses to Other. The picker walks every enum value and labels each one
 * with its translation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdeTix.Extensions;

namespace DalviZo.Enums
{
    /// <summary>
    /// A person's relationship to a horse; the picker lists the values in this order.
    /// </summary>
    public enum MyHorsesRelationship
    {
        Athlete,
        Groom,
        Owner,
        Trainer,
        Veterinarian,
        AthleteManager,
        Other
    }

    public static class MyHorsesExtensions {
        /// <summary>
        /// Matching is exact and case-sensitive, so any other input, including null or "Owner",
        /// falls to Other.
        /// </summary>
        public static MyHorsesRelationship GetMyHorsesRelationship(this string relationship) {
            switch (relationship) {
                case "athlete": return MyHorsesRelationship.Athlete;
                case "groom": return MyHorsesRelationship.Groom;
                case "owner": return MyHorsesRelationship.Owner;
                case "trainer": return MyHorsesRelationship.Trainer;
                case "veterinarian": return MyHorsesRelationship.Veterinarian;
                case "athlete_manager": return MyHorsesRelationship.AthleteManager;
                default: return MyHorsesRelationship.Other;
            }
        }
        /// <summary>
        /// Other and any out-of-range cast value both give "other", so "xyz" parses to Other and
        /// formats back as "other".
        /// </summary>
        public static string GetMyHorsesRelationshipAsString(this MyHorsesRelationship relationship) {
            switch (relationship) {
                case MyHorsesRelationship.Athlete: return "athlete";
                case MyHorsesRelationship.Groom: return "groom";
                case MyHorsesRelationship.Owner: return "owner";
                case MyHorsesRelationship.Trainer: return "trainer";
                case MyHorsesRelationship.Veterinarian: return "veterinarian";
                case MyHorsesRelationship.AthleteManager: return "athlete_manager";
                default: return "other";
            }
        }
        public static string GetMyHorsesRelationshipTranslation(this MyHorsesRelationship relationship) {
            switch (relationship) {
                case MyHorsesRelationship.Athlete: return StringExtensions.t("athlete");
                case MyHorsesRelationship.Groom: return StringExtensions.t("groom");
                // For Owner only, colons are removed from the translation and surrounding
                // whitespace is trimmed, so "Owner:" becomes "Owner".
                case MyHorsesRelationship.Owner: return StringExtensions.t("owner").Replace(":", "").Trim();
                case MyHorsesRelationship.Trainer: return StringExtensions.t("trainer");
                case MyHorsesRelationship.Veterinarian: return StringExtensions.t("veterinarian");
                case MyHorsesRelationship.AthleteManager: return StringExtensions.t("athlete_manager");
                default: return StringExtensions.t("other");
            }
        }
        public static List<MyHorsesEnumVM> GetMyHorsesRelationshipPicker() {
            // Enum.GetValues orders by underlying value; since no values are assigned, that
            // follows declaration order, so reordering the members reorders the picker. Each Text
            // is translated at call time.
            return Enum.GetValues(typeof(MyHorsesRelationship)).Cast<MyHorsesRelationship>().Select(x => new MyHorsesEnumVM {
                Value = x,
                Text = x.GetMyHorsesRelationshipTranslation()
            }).ToList();
        }
    }
    /// <summary>
    /// One picker row: the enum value and its display text.
    /// </summary>
    public class MyHorsesEnumVM {
        public MyHorsesRelationship Value { get; set; }
        public string Text { get; set; }
    }
}
