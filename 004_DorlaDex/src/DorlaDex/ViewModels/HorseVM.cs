/*
 * Wraps a Horse for display in lists. The constructor copies the horse's fields into settable
 * properties, while the age, the labels, the ID colour and the action-button visibility are
 * computed on each read. An optional show view model decides whether the missing-registration
 * warning appears, and a flag decides whether the suspension label is shown.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ObdeTix.Extensions;
using DalviZo;

namespace DorlaDex.ViewModels
{
    public class HorseVM : BaseViewModel
    {
        public string Name { get; set; }
        public string NameWithAge => $"{Name} {Age}";
        /// <summary>
        /// Uses the bare name when the horse is null or has no age, which avoids the trailing space
        /// NameWithAge would get from an empty Age.
        /// </summary>
        public string NameLabelText => (Horse?.Age == null ? Name : NameWithAge);
        public string RendarioId { get; set; }
        public int HorseUid { get; set; }
        public string StudbookCode { get; set; }
        public string RendarioIdTypeDisplayCode { get; set; }
        /// <summary>
        /// Throws if RendarioIdTypeDisplayCode is null, since Equals is called on it.
        /// </summary>
        public Color RendarioIdTypeColor => RendarioIdTypeDisplayCode.Equals("ID") ? HorseAppSkyBlue : Color.Black;
        public string Sex { get; set; }
        public Horse Horse { get; set; }
        public bool IsAssociated { get; set; }
        public string ActionButtonIcon { get; set; }
        public ICommand ActionButtonCommand { get; set; }
        public bool ShowActionButton => !string.IsNullOrEmpty(ActionButtonIcon);
        public bool HideActionButton => !ShowActionButton;
        public int ChevronRotationY => 0;
        /// <summary>
        /// Gives the age in brackets followed by the localized year abbreviation, or an empty
        /// string when there is no horse or no age.
        /// </summary>
        public string Age => Horse?.Age != null ? $"({Horse.Age}{"year_abbreviation".t()})" : "";

        private bool _isRegisteredOnADisciplineForTheCurrentYear;
        /// <summary>
        /// The backing flag stays false unless the constructor received a show with discipline
        /// codes, so without them this label is visible.
        /// </summary>
        public bool IsNotRegisteredOnADisciplineForTheCurrentYearLabelIsVisible => !_isRegisteredOnADisciplineForTheCurrentYear;
        /// <summary>
        /// Fills the localized format with the current UTC year, which can differ from the local
        /// year around New Year.
        /// </summary>
        public string RegistrationMissingForTheCurrentYearLabelText => string.Format("registration_missing_current_year".t(), DateTime.UtcNow.Year);

        public bool HorseSuspensionLabelIsVisible { get; set; }
        public string HorseSuspensionLabelText { get; set; }

        public HorseVM(Horse horse, ShowViewModel showViewModel = null, bool displaySuspensionIfAny = false)
        {
            Horse = horse;
            Name = horse.Name;
            RendarioId = horse.RendarioId;
            HorseUid = horse.HorseUid;
            // A null studbook code is replaced by a localized placeholder.
            StudbookCode = horse.StudbookCode ?? "no_horse_studbook_code".t();
            RendarioIdTypeDisplayCode = horse.RendarioIdTypeDisplayCode;
            Sex = horse.Sex.ToString();
            IsAssociated = horse.IsAssociated;

            if (showViewModel?.DisciplinesCodes?.Any() == true)
            {
                _isRegisteredOnADisciplineForTheCurrentYear = showViewModel.HorseIsRegisteredOnADiscipline(horse);
            }

            // The text is built for every suspended horse, but the label only becomes visible when
            // the caller passed displaySuspensionIfAny as true.
            if (horse.IsSuspended)
            {
                HorseSuspensionLabelIsVisible = displaySuspensionIfAny;
                HorseSuspensionLabelText = string.Format("suspended_from".t(), Horse.SuspensionDate?.Formatted());
            }
        }
    }
}
