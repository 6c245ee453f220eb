/*
 * Defines the JSON shape of a global message and its translations, and the app-side form that
 * turns the string codes into enums. Json.NET fills GlobalMessageResponse and TranslationResponse
 * by their JsonProperty names. GlobalMessageEntity then copies the values, maps each code to an
 * enum with a fallback for unknown text, and picks the translation to show from the current
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace PribeNia.Essentials.GlobalMessage {
    /// <summary>
    /// Preserve keeps the linker from stripping members that Json.NET reaches only through
    /// reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class GlobalMessageResponse {
        [JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// valid_from and valid_to are optional, and a missing or null value stays null.
        /// </summary>
        [JsonProperty("valid_from")]
        public DateTime? ValidFrom { get; set; }
        [JsonProperty("valid_to")]
        public DateTime? ValidTo { get; set; }
        [JsonProperty("message_type")]
        public string MessageType { get; set; }
        [JsonProperty("ignore_type")]
        public string IgnoreType { get; set; }
        [JsonProperty("display_type")]
        public string DisplayType { get; set; }
        [JsonProperty("translations")]
        public List<TranslationResponse> Translations { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class TranslationResponse {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("ok")]
        public string Ok { get; set; }
        [JsonProperty("ignore")]
        public string Ignore { get; set; }
        [JsonProperty("language")]
        public string Language { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class GlobalMessageEntity {
        public int Id { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public MessageTypeEnum MessageType { get; set; }
        public IgnoreTypeEnum IgnoreType { get; set; }
        public DisplayTypeEnum DisplayType { get; set; }

        public List<TranslationEntity> Translations { get; set; }
        /// <summary>
        /// Matches the culture's two-letter code without regard to case, then falls back to "en",
        /// and yields null when neither exists. For example, under de-AT with only "en" and "fr"
        /// translations, the "en" one is returned.
        /// </summary>
        public TranslationEntity CurrentTranslation => Translations.FirstOrDefault(translation => translation.language.ToLower() == CultureInfo.CurrentCulture.TwoLetterISOLanguageName?.ToLower()) ?? 
                                                       Translations.FirstOrDefault(translation => translation.language.ToLower() == "en");

        public GlobalMessageEntity(GlobalMessageResponse response) {
            // With a null response every property keeps its default: Id 0, Translations null, and
            // each enum its first member (Informative, Default, Page). These differ from the
            // switch fallbacks below.
            if (response == null) return;
            Id = response.Id;
            ValidFrom = response.ValidFrom;
            ValidTo = response.ValidTo;
            // Matching is case-sensitive, so "Informative" or a missing value becomes Maintenance,
            // not Informative.
            switch (response.MessageType) {
                case "informative":
                    MessageType = MessageTypeEnum.Informative;
                    break;
                case "maintenance":
                    MessageType = MessageTypeEnum.Maintenance;
                    break;
                default:
                    MessageType = MessageTypeEnum.Maintenance;
                    break;
            }

            // Anything other than exactly "checkbox" yields Default.
            switch (response.IgnoreType) {
                case "checkbox":
                    IgnoreType = IgnoreTypeEnum.Checkbox;
                    break;
                case "default":
                    IgnoreType = IgnoreTypeEnum.Default;
                    break;
                default:
                    IgnoreType = IgnoreTypeEnum.Default;
                    break;
            }

            // Anything other than exactly "page", null included, yields Popups.
            switch (response.DisplayType) {
                case "page":
                    DisplayType = DisplayTypeEnum.Page;
                    break;
                case "popups":
                    DisplayType = DisplayTypeEnum.Popups;
                    break;
                default:
                    DisplayType = DisplayTypeEnum.Popups;
                    break;
            }

            // A missing translations array becomes an empty list, and CurrentTranslation then
            // returns null.
            Translations = response.Translations?.Select(translation => new TranslationEntity(translation)).ToList() ?? new List<TranslationEntity>();
        }

        public enum DisplayTypeEnum {
            Page,
            Popups
        }

        public enum IgnoreTypeEnum {
            Default,
            Checkbox
        }

        public enum MessageTypeEnum {
            Informative,
            Maintenance
        }
    }

    [Preserve(AllMembers = true)]
    public class TranslationEntity {
        public string Message { get; set; }
        public string Ok { get; set; }
        public string Ignore { get; set; }
        /// <summary>
        /// Holds the Language code that CurrentTranslation compares against.
        /// </summary>
        public string language { get; set; }

        public TranslationEntity(TranslationResponse translations) {
            Message = translations.Message;
            Ok = translations.Ok;
            Ignore = translations.Ignore;
            language = translations.Language;
        }
    }
}
