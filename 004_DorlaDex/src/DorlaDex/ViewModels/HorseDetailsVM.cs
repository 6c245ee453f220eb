/*
 * Backs a horse details view by turning one Horse record into bindable display strings, flags and
 * colors, and drives a loading/content layout state. UpdateFromApi fetches the horse card by uid
 * through the vet examination service and, on success, stores the horse and calls UpdateView.
 * UpdateView can also be called directly with a horse already in hand. It writes every label and
 * flag in one pass and only then switches LoadingState to None, so the view shows content after
 * all values are set. A constructor flag can hide the EHV1 requirements violations section
 * whatever the user role or horse association.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using ObdeTix;
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.API;
using DalviZo.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace DorlaDex.ViewModels
{
    public class HorseDetailsVM : BaseViewModel
    {
        /// <summary>
        /// Bound visibility of the EHV1 requirements violations section; only UpdateView sets it,
        /// and it forces the value to false when the constructor flag asks to hide it.
        /// </summary>
        private bool _showEHV1RequirementsViolations;
        public bool ShowEHV1RequirementsViolations
        {
            get
            {
                return _showEHV1RequirementsViolations;
            }
            set
            {
                SetProperty(ref _showEHV1RequirementsViolations, value);
            }
        }
        /// <summary>
        /// Starts as Loading so the view shows its loader until UpdateView, or the error callback
        /// in UpdateFromApi, sets None.
        /// </summary>
        private LayoutState _loadingState = LayoutState.Loading;
        public LayoutState LoadingState
        {
            get
            {
                return _loadingState;
            }
            set
            {
                SetProperty(ref _loadingState, value);
            }
        }
        #region Text Labels
        private string _horseNameTextLabel;
        public string HorseNameTextLabel
        {
            get
            {
                return _horseNameTextLabel;
            }
            set
            {
                SetProperty(ref _horseNameTextLabel, value);
            }
        }

        private string _horseChipTextLabel;
        public string HorseChipTextLabel
        {
            get
            {
                return _horseChipTextLabel;
            }
            set
            {
                SetProperty(ref _horseChipTextLabel, value);
            }
        }

        private string _firstCodeTextLabel;
        public string FirstCodeTextLabel
        {
            get
            {
                return _firstCodeTextLabel;
            }
            set
            {
                SetProperty(ref _firstCodeTextLabel, value);
            }
        }
        private bool _hasName;
        public bool HasName
        {
            get
            {
                return _hasName;
            }
            set
            {
                SetProperty(ref _hasName, value);
            }
        }

        private bool _isHorseDocumentForEntries;
        public bool IsHorseDocumentForEntries
        {
            get
            {
                return _isHorseDocumentForEntries;
            }
            set
            {
                SetProperty(ref _isHorseDocumentForEntries, value);

                // EntriesStatus and EntriesColor are computed from this flag and have no setters,
                // so the view is told to reread them here; these two notifications are raised on
                // every assignment, even when the value is unchanged.
                OnPropertyChanged(nameof(EntriesStatus));
                OnPropertyChanged(nameof(EntriesColor));
            }
        }
        /// <summary>
        /// Localized entries text: the unlocked key when the horse document is valid for entries,
        /// the locked key otherwise.
        /// </summary>
        public string EntriesStatus
        {
            get
            {
                if (!IsHorseDocumentForEntries) return "entries_locked".t();

                return "entries_unlocked".t();
            }
        }
        /// <summary>
        /// Red when the document is not valid for entries, green otherwise, matching EntriesStatus.
        /// </summary>
        public Color EntriesColor
        {
            get
            {
                if (!IsHorseDocumentForEntries) return CustomColors.HorseAppRed;

                return CustomColors.HorseAppGreenRENDARIO;
            }
        }
        private string _horseGenderTextLabel;
        public string HorseGenderTextLabel
        {
            get
            {
                return _horseGenderTextLabel;
            }
            set
            {
                SetProperty(ref _horseGenderTextLabel, value);
            }
        }

        private string _horseBirthdayTextLabel;
        public string HorseBirthdayTextLabel
        {
            get
            {
                return _horseBirthdayTextLabel;
            }
            set
            {
                SetProperty(ref _horseBirthdayTextLabel, value);
            }
        }
        private bool _hasOwner;
        public bool HasOwner
        {
            get
            {
                return _hasOwner;
            }
            set
            {
                SetProperty(ref _hasOwner, value);
            }
        }

        private string _horseOwnerTitleTextLabel;
        public string HorseOwnerTitleTextLabel
        {
            get
            {
                return _horseOwnerTitleTextLabel;
            }
            set
            {
                SetProperty(ref _horseOwnerTitleTextLabel, value);
            }
        }
        private string _horseOwnerValueTextLabel;
        public string HorseOwnerValueTextLabel
        {
            get
            {
                return _horseOwnerValueTextLabel;
            }
            set
            {
                SetProperty(ref _horseOwnerValueTextLabel, value);
            }
        }

        private string _horsePassportTextLabel;
        public string HorsePassportTextLabel
        {
            get
            {
                return _horsePassportTextLabel;
            }
            set
            {
                SetProperty(ref _horsePassportTextLabel, value);
            }
        }
        private bool _hasMicrochip;
        public bool HasMicrochip
        {
            get
            {
                return _hasMicrochip;
            }
            set
            {
                SetProperty(ref _hasMicrochip, value);
            }
        }

        private string _horseMicrochipTitleTextLabel;
        public string HorseMicrochipTitleTextLabel
        {
            get
            {
                return _horseMicrochipTitleTextLabel;
            }
            set
            {
                SetProperty(ref _horseMicrochipTitleTextLabel, value);
            }
        }
        private string _horseMicrochipValueTextLabel;
        public string HorseMicrochipValueTextLabel
        {
            get
            {
                return _horseMicrochipValueTextLabel;
            }
            set
            {
                SetProperty(ref _horseMicrochipValueTextLabel, value);
            }
        }

        private string _isPonyTextLabel;
        public string IsPonyTextLabel
        {
            get
            {
                return _isPonyTextLabel;
            }
            set
            {
                SetProperty(ref _isPonyTextLabel, value);
            }
        }

        private string _lastMeasurementTextLabel;
        public string LastMeasurementTextLabel
        {
            get
            {
                return _lastMeasurementTextLabel;
            }
            set
            {
                SetProperty(ref _lastMeasurementTextLabel, value);
            }
        }

        private string _certificateTypeTextLabel;
        public string CertificateTypeTextLabel
        {
            get
            {
                return _certificateTypeTextLabel;
            }
            set
            {
                SetProperty(ref _certificateTypeTextLabel, value);
            }
        }

        private bool _isPony;
        public bool IsPony
        {
            get
            {
                return _isPony;
            }
            set
            {
                SetProperty(ref _isPony, value);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilt in horse profile mode on every UpdateView call, so the bound child view follows
        /// the current horse.
        /// </summary>
        private RequirementsViolationsCountVM _requirementsViolationsCountVM;
        public RequirementsViolationsCountVM RequirementsViolationsCountVM
        {
            get
            {
                return _requirementsViolationsCountVM;
            }
            set
            {
                SetProperty(ref _requirementsViolationsCountVM, value);
            }
        }

        /// <summary>
        /// Horse being shown; set by the UpdateFromApi success callback or by UpdateView's
        /// argument, and read by every assignment in UpdateView.
        /// </summary>
        private Horse _horse;
        private bool _forceHideEHV1RequirementsViolations = false;

        /// <summary>
        /// The hide flag is fixed for the life of this view model; when true, UpdateView never
        /// shows the EHV1 section.
        /// </summary>
        public HorseDetailsVM(bool forceHideEHV1RequirementsViolations = false)
        {
            _forceHideEHV1RequirementsViolations = forceHideEHV1RequirementsViolations;
        }

        /// <summary>
        /// Switches to the loader, then asks the service for the horse card. On success the horse
        /// is stored and UpdateView fills the labels and ends loading; on an API error loading ends
        /// with no label changes, so whatever was shown before stays.
        /// </summary>
        public async Task UpdateFromApi(int horseUid)
        {
            // Set Loading view
            this.LoadingState = LayoutState.Loading;

            // Call service to fetch Api
            await _vetExaminationService.GetHorseCard(horseUid,
                (horse) =>   //Success callback
                {
                    this._horse = horse;
                    this.UpdateView();
                },
                (apiError) => //Error callback
                {
                    this.LoadingState = LayoutState.None;
                });
        }

        /// <summary>
        /// Passing null keeps the stored horse, so a call with no argument redisplays the last one
        /// loaded; either way a horse must already be set, since every assignment below reads
        /// _horse.
        /// </summary>
        public void UpdateView(Horse horse = null)
        {
            if (horse != null)
                this._horse = horse;
            
            #region Assignment of variables
            HorseNameTextLabel = _horse.Name;
            HorseChipTextLabel = _horse.MicrochipID;
            FirstCodeTextLabel = _horse.RendarioId;
            IsHorseDocumentForEntries = _horse.IsHorseDocumentForEntries;
            // HasName and HasMicrochip treat both null and empty strings as absent.
            HasName = !string.IsNullOrEmpty(_horse.Name);
            // Only null counts as no owner; a non-null owner collection, even an empty one, sets
            // HasOwner.
            HasOwner = _horse.Owners != null;
            HorsePassportTextLabel = _horse.LocalizedKeyHorseDocumentType().t();
            HasMicrochip = !string.IsNullOrEmpty(_horse.MicrochipID);
            IsPony = _horse.IsPony;
            RequirementsViolationsCountVM = new RequirementsViolationsCountVM(_horse, RequirementsViolationsMode.HorseProfile);
            // The invariant culture keeps the separator as '/' on any device locale; for example a
            // birth date of 5 March 2015 with Age 9 gives "05/03/2015 (9y)".
            HorseBirthdayTextLabel = $"{_horse.DateOfBirth.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)} ({_horse.Age:D}y)";
            // The constructor's hide flag overrides the role and association check below.
            if (this._forceHideEHV1RequirementsViolations)
                this.ShowEHV1RequirementsViolations = false;
            else
                this.ShowEHV1RequirementsViolations = this.UserService.ActAsVet || this._horse.IsAssociated; //At the moment when acting as OC no EHV1 rule should be applied
            // Any sex value outside the four listed cases leaves the gender label null.
            switch (_horse.Sex)
            {
                case HorseSex.Male:
                    HorseGenderTextLabel = "horsesex_male".t();
                    break;
                case HorseSex.Mare:
                    HorseGenderTextLabel = "horsesex_mare".t();
                    break;
                case HorseSex.Stallion:
                    HorseGenderTextLabel = "horsesex_stallion".t();
                    break;
                case HorseSex.Gelding:
                    HorseGenderTextLabel = "horsesex_gelding".t();
                    break;
                default:
                    HorseGenderTextLabel = null;
                    break;
            }

            // The title gets a trailing space so it reads as a prefix before the value, and the
            // owners' names are joined with " - "; with no owner both labels are cleared.
            if (HasOwner)
            {
                HorseOwnerTitleTextLabel = "owner".t() + " ";
                HorseOwnerValueTextLabel = _horse.OwnersNameAsString(" - ");
            }
            else
            {
                HorseOwnerTitleTextLabel = null;
                HorseOwnerValueTextLabel = null;
            }

            // Microchip labels are written only when a chip ID exists.
            if (HasMicrochip)
            {
                HorseMicrochipTitleTextLabel = "microchip".t() + " ";
                HorseMicrochipValueTextLabel = _horse.MicrochipID;
            }

            // Each pony label fills a localized format string with one value: the pony flag as
            // localized text, the last measurement date (or an empty string when none is
            // recorded), and the certificate type (or the localized missing-certificate text when
            // it is null).
            if (IsPony)
            {
                IsPonyTextLabel = string.Format("pony".t(), _horse.IsPony.ToLocalizedString());
                LastMeasurementTextLabel = string.Format("last_measurement".t(), _horse.LastMeasurementDate == null ? "" : _horse.LastMeasurementDate.Value.ToFormattedDate());
                CertificateTypeTextLabel = string.Format("certificate_type".t(), _horse.CertificateType == null ? "missing_certificate".t() : _horse.CertificateType);
            }

            #endregion

            // Set Content view
            this.LoadingState = LayoutState.None;
        }
    }
}
