/*
 * Backs the contact step of a horse's self-certification form, where the person responsible, the
 * groom and the veterinarian each get a name and a contact number. The constructor fills the
 * fields from the SelfCertification it is handed and, by DisplayType, makes the page read-only or
 * editable. The two role switches and their name entries drive each other: a name equal to the
 * current user's turns a switch on, and a switch turned on writes that name and empties the
 * number. A swipe with all six fields filled writes the contacts and a new confirmation onto the
 * SelfCertification and pushes the next step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Pages;
using DorlaDex.Popups;
using DorlaDex.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class SelfCertificationFormContactInfoPageVM : BaseViewModel
    {
        /// <summary>
        /// Consultation shows a certification already submitted, read-only and with its
        /// submitted-at details; New lets the six fields be edited and confirmed by swipe.
        /// </summary>
        public enum DisplayType
        {
            Consultation,
            New
        }

        private bool _iAmThePersonResponsibleSwitchToggled;
        private bool _iAmTheGroomSwitchToggled;
        private string _personResponsibleNameEntryText;
        private ICommand _personResponsibleNameEntryTapped;
        private Color _personResponsibleNameEntryPlaceholderColor;
        private string _personResponsibleContactNumberEntryText;
        private Color _personResponsibleContactNumberEntryPlaceholderColor;
        private string _groomNameEntryText;
        private ICommand _groomNameEntryTapped;
        private Color _groomNameEntryPlaceholderColor;
        private string _groomContactNumberEntryText;
        private Color _groomContactNumberEntryPlaceholderColor;
        private string _veterinarianNameEntryText;
        private Color _veterinarianNameEntryPlaceholderColor;
        private ICommand _veterinarianNameEntryTapped;
        private string _veterinarianContactNumberEntryText;
        private Color _veterinarianContactNumberEntryPlaceholderColor;
        private bool _swipeToConfirmButtonIsVisible;
        private SwipeToConfirmButtonVM _swipeToConfirmButtonVM;

        #region Public Properties

        /// <summary>
        /// Labelled OK in Consultation and Cancel in New; either way it only pops the page.
        /// </summary>
        public ICommand BottomButtonCommand { get; set; }

        /// <summary>
        /// Filled by FillView only when a Confirmation_4 confirmation with a Date exists; otherwise
        /// it stays null, as SubmittedBy does when PersonConfirmations is null.
        /// </summary>
        public string SubmittedAtDate { get; set; }
        public string SubmittedBy { get; set; }

        /// <summary>
        /// Turning this on writes the current user's name into the person-responsible entry;
        /// turning it off clears that name if it is the user's. Both ways the contact number is
        /// emptied.
        /// </summary>
        public bool IAmThePersonResponsibleSwitchToggled
        {
            get => _iAmThePersonResponsibleSwitchToggled;
            set
            {
                // The old value is read before SetProperty so the handler runs only on a real
                // change; the handler sets the name, whose setter sets this property again with
                // the same value, and that repeat returns here instead of recursing.
                var oldValue = _iAmThePersonResponsibleSwitchToggled;
                SetProperty(ref _iAmThePersonResponsibleSwitchToggled, value);
                if (oldValue == value)
                {
                    return;
                }

                OnIAmThePersonResponsibleSwitchToggled();
            }
        }
        
        /// <summary>
        /// Same behaviour as the person-responsible switch, applied to the groom's name and number.
        /// </summary>
        public bool IAmTheGroomSwitchToggled
        {
            get => _iAmTheGroomSwitchToggled;
            set
            {
                var oldValue = _iAmTheGroomSwitchToggled;
                SetProperty(ref _iAmTheGroomSwitchToggled, value);
                if (oldValue == value)
                {
                    return;
                }

                OnIAmTheGroomSwitchToggled();
            }
        }

        /// <summary>
        /// This setter can flip the switch, and the switch handler empties the contact number, so
        /// code that loads a name and a number sets the name first; in the other order a name equal
        /// to the user's would wipe the number just loaded.
        /// </summary>
        public string PersonResponsibleNameEntryText
        {
            get => _personResponsibleNameEntryText;
            set
            {
                SetProperty(ref _personResponsibleNameEntryText, value);
                // Typing or picking the current user's name, in any letter case and ignoring
                // surrounding spaces, turns the switch on; any other name turns it off.
                IAmThePersonResponsibleSwitchToggled =
                    _currentUserName.Equals(_personResponsibleNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase);
            }
            
        }

        public ICommand PersonResponsibleNameEntryTapped
        {
            get => _personResponsibleNameEntryTapped;
            set => SetProperty(ref _personResponsibleNameEntryTapped, value);
        }

        public Color PersonResponsibleNameEntryPlaceholderColor
        {
            get => _personResponsibleNameEntryPlaceholderColor;
            set => SetProperty(ref _personResponsibleNameEntryPlaceholderColor, value);
        }
        
        public string PersonResponsibleContactNumberEntryText
        {
            get => _personResponsibleContactNumberEntryText;
            set => SetProperty(ref _personResponsibleContactNumberEntryText, value);
        }

        public Color PersonResponsibleContactNumberEntryPlaceholderColor
        {
            get => _personResponsibleContactNumberEntryPlaceholderColor;
            set => SetProperty(ref _personResponsibleContactNumberEntryPlaceholderColor, value);
        }
        
        /// <summary>
        /// Mirrors the person-responsible name: equality with the current user's name, ignoring
        /// case and surrounding spaces, sets the groom switch.
        /// </summary>
        public string GroomNameEntryText
        {
            get => _groomNameEntryText;
            set
            {
                SetProperty(ref _groomNameEntryText, value);
                IAmTheGroomSwitchToggled =
                    _currentUserName.Equals(_groomNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase);
            }
        }

        public ICommand GroomNameEntryTapped
        {
            get => _groomNameEntryTapped;
            set => SetProperty(ref _groomNameEntryTapped, value);
        }

        public Color GroomNameEntryPlaceholderColor
        {
            get => _groomNameEntryPlaceholderColor;
            set => SetProperty(ref _groomNameEntryPlaceholderColor, value);
        }
        
        public string GroomContactNumberEntryText
        {
            get => _groomContactNumberEntryText;
            set => SetProperty(ref _groomContactNumberEntryText, value);
        }

        public Color GroomContactNumberEntryPlaceholderColor
        {
            get => _groomContactNumberEntryPlaceholderColor;
            set => SetProperty(ref _groomContactNumberEntryPlaceholderColor, value);
        }
        
        /// <summary>
        /// The veterinarian has no switch, so this setter only stores the text.
        /// </summary>
        public string VeterinarianNameEntryText
        {
            get => _veterinarianNameEntryText;
            set => SetProperty(ref _veterinarianNameEntryText, value);
        }

        public Color VeterinarianNameEntryPlaceholderColor
        {
            get => _veterinarianNameEntryPlaceholderColor;
            set => SetProperty(ref _veterinarianNameEntryPlaceholderColor, value);
        }
        
        public ICommand VeterinarianNameEntryTapped
        {
            get => _veterinarianNameEntryTapped;
            set => SetProperty(ref _veterinarianNameEntryTapped, value);
        }

        public string VeterinarianContactNumberEntryText
        {
            get => _veterinarianContactNumberEntryText;
            set => SetProperty(ref _veterinarianContactNumberEntryText, value);
        }
        
        public Color VeterinarianContactNumberEntryPlaceholderColor
        {
            get => _veterinarianContactNumberEntryPlaceholderColor;
            set => SetProperty(ref _veterinarianContactNumberEntryPlaceholderColor, value);
        }

        public bool SwipeToConfirmButtonIsVisible
        {
            get => _swipeToConfirmButtonIsVisible;
            set => SetProperty(ref _swipeToConfirmButtonIsVisible, value);
        }

        public SwipeToConfirmButtonVM SwipeToConfirmButtonVM
        {
            get => _swipeToConfirmButtonVM;
            set => SetProperty(ref _swipeToConfirmButtonVM, value);
        }
        
        /// <summary>
        /// Built in FillView from the certification's Show.
        /// </summary>
        public ShowViewModel ShowVM { get; set; }
        /// <summary>
        /// The horse's Name and RendarioId joined by " - ": a horse named Star with RendarioId 123
        /// gives "Star - 123".
        /// </summary>
        public string HorseName { get; set; }
        
        /// <summary>
        /// These flags are plain auto-properties that raise no change notification; FillView sets
        /// them once during construction, and later assignments would not reach a bound view.
        /// </summary>
        public bool ProgressIndicatorIsVisible { get; set; }
        public bool InformativeTextIsVisible { get; set; }
        public bool IAmThePersonResponsibleLayoutIsVisible { get; set; }
        public bool PersonResponsibleNameEntryIsEnabled { get; set; }
        public bool PersonResponsibleContactNumberEntryIsEnabled { get; set; }
        public bool IAmTheGroomLayoutIsVisible { get; set; }
        public bool GroomNameEntryIsEnabled { get; set; }
        public bool GroomContactNumberEntryIsEnabled { get; set; }
        public bool IAmTheVeterinarianLayoutIsVisible { get; set; }
        public bool VeterinarianNameEntryIsEnabled { get; set; }
        public bool VeterinarianContactNumberEntryIsEnabled { get; set; }
        public bool SubmittedAtLayoutIsVisible { get; set; }
        public string BottomButtonText { get; set; }
        #endregion
        
        #region Labels

        /// <summary>
        /// Each label is looked up by key through the localization extension on every read.
        /// </summary>
        public string InformativeText => StringExtensions.t("self_certification_form_please_confirm_text");
        public string HorseLabelText => StringExtensions.t("horse");
        public string IAmThePersonResponsibleLabelText => StringExtensions.t("self_certification_i_am_the_person_responsible");
        public string PersonResponsibleLabelText => StringExtensions.t("self_certification_person_responsible");
        public string IAmTheGroomLabelText => StringExtensions.t("self_certification_i_am_the_groom");
        public string GroomLabelText => StringExtensions.t("groom");
        public string VeterinarianLabelText => StringExtensions.t("veterinarian");
        public string SubmittedAtTitle => StringExtensions.t("submitted_at");
        
        #endregion

        #region Public Variables

        /// <summary>
        /// A public field, not a property, so it raises no change notification; the previous-users
        /// lookup, the picker popup and the next page all read it.
        /// </summary>
        public Horse CurrentHorse;

        #endregion
        
        /// <summary>
        /// Set once at construction; FillView switches on it to set the visibility and enabled
        /// flags.
        /// </summary>
        private readonly DisplayType _currentDisplayType;

        /// <summary>
        /// Shared with the pages pushed from here: a successful swipe replaces its Confirmations
        /// and Contacts lists before it is handed on.
        /// </summary>
        private readonly SelfCertification _currentSelfCertification;

        /// <summary>
        /// Read once from User.Instance; the name setters and switch handlers compare entries with
        /// it, ignoring case and surrounding spaces.
        /// </summary>
        private readonly string _currentUserName;

        /// <summary>
        /// Null until LoadPreviousUsers succeeds; whatever it holds when a name entry is tapped is
        /// what the picker popup receives.
        /// </summary>
        private List<SelfCertificationContact> _previousUsers;

        /// <summary>
        /// The step this page confirms: it stamps the confirmation made on swipe and, through
        /// GetNext, picks the page and number shown next.
        /// </summary>
        private readonly SelfCertificationConfirmationType _currentSelfCertificationConfirmationType 
            = SelfCertificationConfirmationType.ContactInfo;

        /// <summary>
        /// Wires the swipe button and the three tap commands, then fills the view from the
        /// certification; previous users are not loaded here and need a separate call to
        /// LoadPreviousUsers.
        /// </summary>
        public SelfCertificationFormContactInfoPageVM(
            DisplayType displayType, Horse horse, SelfCertification selfCertification)
        {
            CurrentHorse = horse;
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;

            _currentDisplayType = displayType;
            _currentSelfCertification = selfCertification;
            // Must be set before FillView runs, because the name setters that FillView triggers
            // compare against it.
            _currentUserName = User.Instance.FullName;

            // A confirmed swipe runs the validation and submit in OnSwipeToConfirmButtonConfirmed.
            SwipeToConfirmButtonVM = new SwipeToConfirmButtonVM
            {
                IsEnabled = true,
                ConfirmedCommand = new Command(OnSwipeToConfirmButtonConfirmed)
            };
            
            // Each name entry opens the picker for its own role; CanExecuteAsyncCommand gates all
            // three commands.
            PersonResponsibleNameEntryTapped = new AsyncCommand(async () =>
            {
                await OpenAutocompletePopup(SelfCertificationContactType.Responsible);
            }, () => CanExecuteAsyncCommand);

            GroomNameEntryTapped = new AsyncCommand(async () =>
            {
                await OpenAutocompletePopup(SelfCertificationContactType.Groom);
            }, () => CanExecuteAsyncCommand);

            VeterinarianNameEntryTapped = new AsyncCommand(async () =>
            {
                await OpenAutocompletePopup(SelfCertificationContactType.Veterinarian);
            }, () => CanExecuteAsyncCommand);
            
            // Nothing typed on the page is written to the certification by this button, since that
            // happens only on a confirmed swipe.
            BottomButtonCommand = new Command(() => _nativeNavigationService.PopPage(animated: true));
            
            FillView();
        }

        /// <summary>
        /// Asks the self-certification service for the horse's previous contacts. On success they
        /// replace _previousUsers; on failure the list keeps its earlier value and the service's
        /// message is shown in an alert.
        /// </summary>
        public async Task LoadPreviousUsers()
        {
            var getPreviousUsersResult = await _selfCertificationService.GetPreviousUsersForHorse(CurrentHorse.HorseUid);
            if (getPreviousUsersResult.Success)
            {
                _previousUsers = getPreviousUsersResult.Result;
            }
            else
            {
                // The alert is posted with BeginInvokeOnMainThread and not awaited, so
                // LoadPreviousUsers returns before it is shown or dismissed.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(null, getPreviousUsersResult.Message,
                        StringExtensions.t("ok"));
                });
            }
        }
        
        /// <summary>
        /// Opens the picker seeded with the current entries for the given role. Whatever contact is
        /// chosen is written back to the fields of the role that opened the popup.
        /// </summary>
        private async Task OpenAutocompletePopup(SelfCertificationContactType selfCertificationContactType)
        {
            // The entry's current name and number go to the popup as one contact tagged with the
            // role; a role outside the three sends an empty contact.
            var contacts = selfCertificationContactType switch
            {
                SelfCertificationContactType.Responsible => new SelfCertificationContact
                {
                    Name = PersonResponsibleNameEntryText,
                    ContactNumber = PersonResponsibleContactNumberEntryText,
                    TypeEnum = SelfCertificationContactType.Responsible
                },
                SelfCertificationContactType.Groom => new SelfCertificationContact
                {
                    Name = GroomNameEntryText,
                    ContactNumber = GroomContactNumberEntryText,
                    TypeEnum = SelfCertificationContactType.Groom
                },
                SelfCertificationContactType.Veterinarian => new SelfCertificationContact
                {
                    Name = VeterinarianNameEntryText,
                    ContactNumber = VeterinarianContactNumberEntryText,
                    TypeEnum = SelfCertificationContactType.Veterinarian
                },
                _ => new SelfCertificationContact()
            };

            // The popup gets the horse, the previous users (null if not yet loaded) and a
            // callback; the callback closes over selfCertificationContactType, so a choice lands
            // in the role that opened the popup.
            await PushPopupFunction.Invoke(new SelfCertificationFormAutocompletePopupPage(
                new SelfCertificationFormAutocompletePopupPageVM(
                    CurrentHorse,
                    _previousUsers,
                    contacts,
                    selectedContact =>
                    {
                        switch (selfCertificationContactType)
                        {
                            case SelfCertificationContactType.Responsible:
                                // The name is written before the number: setting the name may flip
                                // the role's switch, whose handler empties the number, so the
                                // number must come last.
                                PersonResponsibleNameEntryText = selectedContact.Name;
                                PersonResponsibleContactNumberEntryText = selectedContact.ContactNumber;
                                break;
                            
                            case SelfCertificationContactType.Groom:
                                GroomNameEntryText = selectedContact.Name;
                                GroomContactNumberEntryText = selectedContact.ContactNumber;
                                break;
                            
                            case SelfCertificationContactType.Veterinarian:
                                VeterinarianNameEntryText = selectedContact.Name;
                                VeterinarianContactNumberEntryText = selectedContact.ContactNumber;
                                break;
                            
                            default: return;
                        }
                    }
                )));
        }

        /// <summary>
        /// Copies the certification into the page: the show and horse heading, each contact into
        /// its role's entries, the submitted-at and submitted-by texts, then the flags for the
        /// display type.
        /// </summary>
        private void FillView()
        {
            ShowVM = new ShowViewModel(_currentSelfCertification.Show);
            HorseName = CurrentHorse.Name + " - " + CurrentHorse.RendarioId;

            // Contacts are applied in list order, so with two contacts of one role the later one
            // wins; a contact of any other role is ignored.
            if (_currentSelfCertification.Contacts?.Any() == true)
            {
                foreach (var existingContact in _currentSelfCertification.Contacts)
                {
                    switch (existingContact.TypeEnum)
                    {
                        case SelfCertificationContactType.Responsible:
                            // Name before number, as in the picker callback: a name equal to the
                            // user's turns the switch on, and its handler empties the number.
                            PersonResponsibleNameEntryText = existingContact.Name;
                            PersonResponsibleContactNumberEntryText = existingContact.ContactNumber;
                            break;
                            
                        case SelfCertificationContactType.Groom:
                            GroomNameEntryText = existingContact.Name;
                            GroomContactNumberEntryText = existingContact.ContactNumber;
                            break;
                            
                        case SelfCertificationContactType.Veterinarian:
                            VeterinarianNameEntryText = existingContact.Name;
                            VeterinarianContactNumberEntryText = existingContact.ContactNumber;
                            break;
                    }
                }
            }

            // Only the first confirmation of type Confirmation_4 is shown; with none, or one
            // without a Date, SubmittedAtDate stays null.
            var confirmation = _currentSelfCertification.Confirmations?.FirstOrDefault(
                confirmation => confirmation.TypeEnum == SelfCertificationConfirmationType.Confirmation_4);
            if (confirmation != null)
            {
                if (confirmation.Date != null)
                {
                    var timeZone = TimeZoneInfo.Local;
                    // The confirmation is signed in UTC: it is shown in local time, with the
                    // offset of that moment, its minutes included: a +5:30 zone is shown as
                    // "+05:30".
                    var localDate = confirmation.Date.Value.ToLocalTime();
                    // The offset is taken at the confirmation's own moment, so the daylight-saving
                    // state on that date is used, not today's.
                    var hours = timeZone.GetUtcOffset(localDate).Hours;
                    var hoursString = hours > 0 ? $"+{hours}" : $"{hours}";
                    // Pads a single digit: +2 becomes "+02" and -5 becomes "-05", as the sign
                    // makes both two characters long; ten hours or more stay as they are. Minutes
                    // are printed as an absolute value, so a -3:30 zone shows "-03:30".
                    hoursString = hoursString.Length == 2 ? hoursString.Insert(1,"0") : hoursString;
                    // Example: a confirmation at 12:05 UTC on 3 March 2024 with a +2 hour local
                    // offset shows "03/03/2024", a line break, then "14:05 (UTC+02:00)".
                    SubmittedAtDate = $"{localDate:dd/MM/yyyy\nHH:mm} (UTC{hoursString}:{Math.Abs(timeZone.GetUtcOffset(localDate).Minutes):00})";
                }
            }

            // The localized submitted_by template receives the display name and the RendarioId as
            // its two arguments.
            if (_currentSelfCertification.PersonConfirmations != null)
            {
                SubmittedBy = string.Format(
                    StringExtensions.t("submitted_by"), 
                    _currentSelfCertification.PersonConfirmations.PersonDisplayName,
                    _currentSelfCertification.PersonConfirmations.PersonRendarioId);
            }

            // Consultation shows the stored data read-only with the submitted-at block and an OK
            // button; New shows the informative text, progress and switches, enables all six
            // entries and shows the swipe button with Cancel.
            switch (_currentDisplayType)
            {
                case DisplayType.Consultation:
                    ProgressIndicatorIsVisible = false;
                    InformativeTextIsVisible = false;
                    IAmThePersonResponsibleLayoutIsVisible = false;
                    PersonResponsibleNameEntryIsEnabled = false;
                    PersonResponsibleContactNumberEntryIsEnabled = false;
                    IAmTheGroomLayoutIsVisible = false;
                    GroomNameEntryIsEnabled = false;
                    GroomContactNumberEntryIsEnabled = false;
                    VeterinarianNameEntryIsEnabled = false;
                    VeterinarianContactNumberEntryIsEnabled = false;
                    SubmittedAtLayoutIsVisible = true;
                    SwipeToConfirmButtonIsVisible = false;
                    BottomButtonText = StringExtensions.t("ok");
                    break;
                
                case DisplayType.New:
                    ProgressIndicatorIsVisible = true;
                    InformativeTextIsVisible = true;
                    IAmThePersonResponsibleLayoutIsVisible = true;
                    PersonResponsibleNameEntryIsEnabled = true;
                    PersonResponsibleContactNumberEntryIsEnabled = true;
                    IAmTheGroomLayoutIsVisible = true;
                    GroomNameEntryIsEnabled = true;
                    GroomContactNumberEntryIsEnabled = true;
                    VeterinarianNameEntryIsEnabled = true;
                    VeterinarianContactNumberEntryIsEnabled = true;
                    SubmittedAtLayoutIsVisible = false;
                    SwipeToConfirmButtonIsVisible = true;
                    BottomButtonText = StringExtensions.t("cancel");
                    break;
            }
            
            // The veterinarian switch layout is hidden in both display types.
            IAmTheVeterinarianLayoutIsVisible = false;
        }

        /// <summary>
        /// Submits only when all six fields hold more than white space. Otherwise it shows an alert
        /// and recolours every placeholder, red for a blank field and default for a filled one, so
        /// earlier red marks clear once a field is filled.
        /// </summary>
        private void OnSwipeToConfirmButtonConfirmed()
        {
            if (!(string.IsNullOrWhiteSpace(PersonResponsibleNameEntryText) ||
                string.IsNullOrWhiteSpace(PersonResponsibleContactNumberEntryText) ||
                string.IsNullOrWhiteSpace(GroomNameEntryText) ||
                string.IsNullOrWhiteSpace(GroomContactNumberEntryText) ||
                string.IsNullOrWhiteSpace(VeterinarianNameEntryText) ||
                string.IsNullOrWhiteSpace(VeterinarianContactNumberEntryText)))
            {
                // Replaces any existing confirmations with one new ContactInfo confirmation
                // stamped with the current UTC time.
                _currentSelfCertification.Confirmations = new List<SelfCertificationConfirmation>
                {
                    new SelfCertificationConfirmation{TypeEnum = _currentSelfCertificationConfirmationType, Date=DateTime.UtcNow},
                };

                // Contacts are rebuilt as exactly one per role, in responsible, groom,
                // veterinarian order, from the raw entry texts without trimming.
                _currentSelfCertification.Contacts = new List<SelfCertificationContact>
                {
                    new SelfCertificationContact
                    {
                        TypeEnum = SelfCertificationContactType.Responsible,
                        Name = PersonResponsibleNameEntryText,
                        ContactNumber = PersonResponsibleContactNumberEntryText
                    },
                    new SelfCertificationContact
                    {
                        TypeEnum = SelfCertificationContactType.Groom,
                        Name = GroomNameEntryText,
                        ContactNumber = GroomContactNumberEntryText
                    },
                    new SelfCertificationContact
                    {
                        TypeEnum = SelfCertificationContactType.Veterinarian,
                        Name = VeterinarianNameEntryText,
                        ContactNumber = VeterinarianContactNumberEntryText
                    }
                };
                
                // The next step is ContactInfo's GetNext value, given to the text page's view
                // model and, cast to int, to the page itself; the horse name goes along with the
                // pushed page.
                _nativeNavigationService.PushPage(new SelfCertificationFormTextPage(
                        new SelfCertificationFormTextPageVM(
                            CurrentHorse, 
                            _currentSelfCertification,
                            _currentSelfCertificationConfirmationType.GetNext()), (int)_currentSelfCertificationConfirmationType.GetNext()), 
                    CurrentHorse.Name);
            }
            else
            {
                _nativeFeaturesService.ShowAlertView(null, StringExtensions.t("self_certification_fill_all_fields"));

                PersonResponsibleNameEntryPlaceholderColor = string.IsNullOrWhiteSpace(PersonResponsibleNameEntryText) 
                    ? Color.Red 
                    : Color.Default;
                
                PersonResponsibleContactNumberEntryPlaceholderColor = string.IsNullOrWhiteSpace(PersonResponsibleContactNumberEntryText) 
                    ? Color.Red 
                    : Color.Default;
                
                GroomNameEntryPlaceholderColor = string.IsNullOrWhiteSpace(GroomNameEntryText) 
                    ? Color.Red 
                    : Color.Default;
                
                GroomContactNumberEntryPlaceholderColor = string.IsNullOrWhiteSpace(GroomContactNumberEntryText) 
                    ? Color.Red 
                    : Color.Default;
                
                VeterinarianNameEntryPlaceholderColor = string.IsNullOrWhiteSpace(VeterinarianNameEntryText) 
                    ? Color.Red 
                    : Color.Default;
                
                VeterinarianContactNumberEntryPlaceholderColor = string.IsNullOrWhiteSpace(VeterinarianContactNumberEntryText) 
                    ? Color.Red 
                    : Color.Default;
            }
        }

        /// <summary>
        /// Runs only on a real change of the switch. On: writes the user's name unless the entry
        /// already holds it. Off: empties the name only if it is the user's, so a name typed by
        /// hand stays.
        /// </summary>
        private void OnIAmThePersonResponsibleSwitchToggled()
        {
            if (IAmThePersonResponsibleSwitchToggled)
            {
                // The name is set only when it is not already the user's: set again in another
                // letter case while its own setter runs, the entry's bindings would send the two
                // spellings back and forth for ever.
                if (!_currentUserName.Equals(PersonResponsibleNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    PersonResponsibleNameEntryText = _currentUserName;
                }

                // The number is emptied even when the name already matched, so switching on never
                // keeps an earlier number.
                PersonResponsibleContactNumberEntryText = string.Empty;
            }
            else
            {
                if (_currentUserName.Equals(PersonResponsibleNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    PersonResponsibleNameEntryText = string.Empty;
                }

                PersonResponsibleContactNumberEntryText = string.Empty;
            }
        }

        /// <summary>
        /// Same rules as the person-responsible handler, applied to the groom's name and number.
        /// </summary>
        private void OnIAmTheGroomSwitchToggled()
        {
            if (IAmTheGroomSwitchToggled)
            {
                if (!_currentUserName.Equals(GroomNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    GroomNameEntryText = _currentUserName;
                }

                GroomContactNumberEntryText = string.Empty;
            }
            else
            {
                if (_currentUserName.Equals(GroomNameEntryText?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    GroomNameEntryText = string.Empty;
                }

                GroomContactNumberEntryText = string.Empty;
            }
        }
    }
}
