/*
 * Backs an account-creation form. It holds one entry view model per field, a visibility flag for
 * each field row, the label texts, and five text spans that make up the terms-and-privacy footer.
 * Tapping a country or language field calls VetAccountCreationHelper with a callback and a title.
 * That callback stores the choice on the helper's CurrentPerson or in _competingForCountry, then
 * writes the chosen name into the field's entry text. Subclasses read the trimmed field values
 * through the protected properties and override Submit, which does nothing here.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DorlaDex.ViewModels.Reusable.CustomFormsVM;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.AccountCreation {
    public class BaseAccountCreationPageVM : BaseViewModel {

        //#########################
        //-------VIEW STATES-------
        //#########################

        bool _genderEntryViewIsVisible;

        /// <summary>
        /// Apart from the date-of-birth placeholder, which the constructor sets, this class never
        /// assigns any of these view-state values, so each visibility flag stays false until
        /// something outside this class sets it.
        /// </summary>
        bool _firstNameEntryViewIsVisible;

        bool _lastNameEntryViewIsVisible;

        /// <summary>
        /// The date-of-birth row keeps its display text, placeholder, placeholder color and the
        /// picker's nullable date as separate bindable values. Of these, only the placeholder gets
        /// a value here: the shared "required" text built in the constructor.
        /// </summary>
        string _dateOfBirthEntryText;

        string _dateOfBirthEntryPlaceholder;

        Color _dateOfBirthEntryPlaceholderColor;

        DateTime? _dateOfBirthDatePickerDT;

        bool _dateOfBirthEntryViewIsVisible;

        bool _competingForEntryViewIsVisible;

        bool _languageEntryViewIsVisible;

        bool _countryOfResidenceEntryViewIsVisible;

        bool _emailAddressEntryViewIsVisible;

        bool _nationalityEntryViewIsVisible;

        bool _phoneNumberEntryViewIsVisible;

        bool _vetInformationLabelIsVisible;

        bool _schoolEntryViewIsVisible;

        bool _countryOfSchoolEntryViewIsVisible;

        bool _yearOfGraduationEntryViewIsVisible;

        bool _licensingBodyEntryViewIsVisible;

        bool _registrationNumbEntryViewIsVisible;

        /// <summary>
        /// The constructor fills these five span texts once from the footer template. The second
        /// and fourth hold the bare link phrases, and the first, third and fifth hold the text
        /// around them.
        /// </summary>
        string _termsAndPrivacyFirstPartLabelSpanText;

        string _termsAndConditionsLineLabelSpanText;

        string _termsAndPrivacyThirdPartLabelSpanText;

        string _privacyPolicyLineLabelSpanText;

        string _termsAndPrivacyEndPartLabelSpanText;

        //##########################
        //-----Fields and Props-----
        //##########################

        protected readonly VetAccountCreationHelper _vetAccountCreationHelper;

        /// <summary>
        /// These hold choices for subclasses. Only the competing-for selection callback sets
        /// _competingForCountry, and this class never assigns _selectedGenderPickerItem or
        /// _birthdateDateTime, so the gender picker is built with a null selection.
        /// </summary>
        protected PickerItem _selectedGenderPickerItem;

        protected DateTime? _birthdateDateTime;

        protected Country _competingForCountry;

        public string TitleLabelText => "new_account_page_title".t();

        public string VetInformationLabelText => "veterinarian_information".t();

        /// <summary>
        /// All fourteen field view models are created in the constructor and must stay non-null.
        /// The trimmed-value properties below read EntryText from them without checking the view
        /// model itself.
        /// </summary>
        public InlinePickerVM GenderPickerVM { get; set; }

        public InlineEntryVM FirstNameEntryVM { get; set; }

        public InlineEntryVM LastNameEntryVM { get; set; }

        public InlineEntryVM EmailAddressEntryVM { get; set; }

        public InlineEntryVM CompetingForEntryVM { get; set; }

        public InlineEntryVM NationalityEntryVM { get; set; }

        public InlineEntryVM LanguageEntryVM { get; set; }

        public InlineEntryVM CountryOfResidenceEntryVM { get; set; }

        public InlineEntryVM PhoneNumberEntryVM { get; set; }

        public TwoLinesEntryVM SchoolEntryVM { get; private set; }

        public TwoLinesEntryVM CountryOfSchoolEntryVM { get; private set; }

        public TwoLinesEntryVM YearOfGraduationEntryVM { get; private set; }

        public TwoLinesEntryVM LicensingBodyEntryVM { get; private set; }

        public TwoLinesEntryVM RegistrationNumbEntryVM { get; private set; }


        //##########################
        //-------UI BINDINGS--------
        //##########################

        public bool GenderEntryViewIsVisible { get => _genderEntryViewIsVisible; set => SetProperty(ref _genderEntryViewIsVisible, value); }

        /// <summary>
        /// Each binding property pairs one backing field above with the base class's SetProperty. A
        /// new form row needs both a field and a property written the same way.
        /// </summary>
        public bool FirstNameEntryViewIsVisible { get => _firstNameEntryViewIsVisible; set => SetProperty(ref _firstNameEntryViewIsVisible, value); }

        public bool LastNameEntryViewIsVisible { get => _lastNameEntryViewIsVisible; set => SetProperty(ref _lastNameEntryViewIsVisible, value); }

        public string DateOfBirthEntryText { get => _dateOfBirthEntryText; set => SetProperty(ref _dateOfBirthEntryText, value); }

        public string DateOfBirthEntryPlaceholder { get => _dateOfBirthEntryPlaceholder; set => SetProperty(ref _dateOfBirthEntryPlaceholder, value); }

        public Color DateOfBirthEntryPlaceholderColor { get => _dateOfBirthEntryPlaceholderColor; set => SetProperty(ref _dateOfBirthEntryPlaceholderColor, value); }

        public DateTime? DateOfBirthDatePickerDT { get => _dateOfBirthDatePickerDT; set => SetProperty(ref _dateOfBirthDatePickerDT, value); }

        public bool DateOfBirthEntryViewIsVisible { get => _dateOfBirthEntryViewIsVisible; set => SetProperty(ref _dateOfBirthEntryViewIsVisible, value); }

        public bool CompetingForEntryViewIsVisible { get => _competingForEntryViewIsVisible; set => SetProperty(ref _competingForEntryViewIsVisible, value); }

        public bool LanguageEntryViewIsVisible { get => _languageEntryViewIsVisible; set => SetProperty(ref _languageEntryViewIsVisible, value); }

        public bool CountryOfResidenceEntryViewIsVisible { get => _countryOfResidenceEntryViewIsVisible; set => SetProperty(ref _countryOfResidenceEntryViewIsVisible, value); }

        public bool EmailAddressEntryViewIsVisible { get => _emailAddressEntryViewIsVisible; set => SetProperty(ref _emailAddressEntryViewIsVisible, value); }

        public bool NationalityEntryViewIsVisible { get => _nationalityEntryViewIsVisible; set => SetProperty(ref _nationalityEntryViewIsVisible, value); }

        public bool PhoneNumberEntryViewIsVisible { get => _phoneNumberEntryViewIsVisible; set => SetProperty(ref _phoneNumberEntryViewIsVisible, value); }

        //Vet-personal specific:

        public bool VetInformationLabelIsVisible { get => _vetInformationLabelIsVisible; set => SetProperty(ref _vetInformationLabelIsVisible, value); }

        public bool SchoolEntryViewIsVisible { get => _schoolEntryViewIsVisible; set => SetProperty(ref _schoolEntryViewIsVisible, value); }

        public bool CountryOfSchoolEntryViewIsVisible { get => _countryOfSchoolEntryViewIsVisible; set => SetProperty(ref _countryOfSchoolEntryViewIsVisible, value); }

        public bool YearOfGraduationEntryViewIsVisible { get => _yearOfGraduationEntryViewIsVisible; set => SetProperty(ref _yearOfGraduationEntryViewIsVisible, value); }

        public bool LicensingBodyEntryViewIsVisible { get => _licensingBodyEntryViewIsVisible; set => SetProperty(ref _licensingBodyEntryViewIsVisible, value); }

        //End of Vet

        public bool RegistrationNumbEntryViewIsVisible { get => _registrationNumbEntryViewIsVisible; set => SetProperty(ref _registrationNumbEntryViewIsVisible, value); }

        public string TermsAndPrivacyFirstPartLabelSpanText { get => _termsAndPrivacyFirstPartLabelSpanText; set => SetProperty(ref _termsAndPrivacyFirstPartLabelSpanText, value); }

        public string TermsAndConditionsLineLabelSpanText { get => _termsAndConditionsLineLabelSpanText; set => SetProperty(ref _termsAndConditionsLineLabelSpanText, value); }

        public string TermsAndPrivacyThirdPartLabelSpanText { get => _termsAndPrivacyThirdPartLabelSpanText; set => SetProperty(ref _termsAndPrivacyThirdPartLabelSpanText, value); }

        public string PrivacyPolicyLineLabelSpanText { get => _privacyPolicyLineLabelSpanText; set => SetProperty(ref _privacyPolicyLineLabelSpanText, value); }

        public string TermsAndPrivacyEndPartLabelSpanText { get => _termsAndPrivacyEndPartLabelSpanText; set => SetProperty(ref _termsAndPrivacyEndPartLabelSpanText, value); }

        //###########################
        //--------COMMANDS------------
        //###########################

        public AsyncCommand TermsAndConditionsLabelCommand => new AsyncCommand(() => ShowTheTermsAndConditions(), arg => CanExecuteAsyncCommand);

        /// <summary>
        /// Each read of this property, like the terms command above and the submit command below,
        /// builds a new AsyncCommand. All three check the base class's CanExecuteAsyncCommand. The
        /// submit command calls the virtual Submit, so a subclass override is what runs.
        /// </summary>
        public AsyncCommand PrivacyPolicyLabelCommand => new AsyncCommand(() => ShowThePrivacyPolicy(), arg => CanExecuteAsyncCommand);

        public AsyncCommand SubmitButtonCommand => new AsyncCommand(() => Submit(), arg => CanExecuteAsyncCommand);

        /// <summary>
        /// Each label text calls t() on its key again on every read; nothing is cached.
        /// </summary>
        public string GenderLabelText => "gender".t();

        public string FirstNameLabelText => "firstname".t();

        public string LastNameLabelText => "lastname".t();

        public string DateOfBirthLabelText => "birthdate".t();

        public string CompetingForLabelText => "competing_for".t();

        public string LanguageLabelText => "spoken_language_s".t();

        public string CountryOfResidenceLabelText => "country_of_residence".t();

        public string EmailAddressLabelText => "email_address".t();

        public string PhoneNumberLabelText => "phone_number".t();

        public string SchoolLabelText => "vet_school_univ".t();

        public string CountryOfSchoolLabelText => "vet_school_univ_country".t();

        public string YearOfGraduationLabelText => "year_of_graduation".t();

        public string LicensingBodyLabelText => "licensing_body".t();

        public string RegistrationNumbLabelText => "registration_number".t();

        public string SubmitButtonText => "submit".t();


        /// <summary>
        /// These hand subclasses trimmed field values. A null EntryText yields null instead of
        /// throwing, "  Anna " yields "Anna", and whitespace-only text yields an empty string
        /// rather than null.
        /// </summary>
        protected string _firstName => FirstNameEntryVM.EntryText?.Trim();

        protected string _lastName => LastNameEntryVM.EntryText?.Trim();

        protected string _phoneNumber => PhoneNumberEntryVM.EntryText?.Trim();

        protected string _registrationNumb => RegistrationNumbEntryVM.EntryText?.Trim();

        protected string _yearOfGraduation => YearOfGraduationEntryVM.EntryText?.Trim();

        protected string _language => LanguageEntryVM.EntryText?.Trim();

        protected string _emailAddress => EmailAddressEntryVM.EntryText?.Trim();

        protected string _licensingBody => LicensingBodyEntryVM.EntryText?.Trim();

        protected string _school => SchoolEntryVM.EntryText?.Trim();

        protected string _countryOfSchool => CountryOfSchoolEntryVM.EntryText?.Trim();

        /// <summary>
        /// Builds every field view model with the same "required" placeholder text, then splits the
        /// footer sentence into spans. The competing-for, nationality, language, residence and
        /// school-country fields get a tapped command wired to the selection handlers below.
        /// </summary>
        public BaseAccountCreationPageVM() {
            _vetAccountCreationHelper = new VetAccountCreationHelper();
            string placeHolderText = "required".t();
            DateOfBirthEntryPlaceholder = placeHolderText;
            // Each PickerItem gets a gender's Code and its NameKey run through t(). The picker's
            // starting selection is _selectedGenderPickerItem, which is still null during
            // construction.
            GenderPickerVM = new InlinePickerVM("gender".t(), placeHolderText, CustomColors.HorseAppTextColorGrey, Gender.List.Select(gender =>
            new PickerItem(gender.Code, gender.NameKey.t())).ToList(), _selectedGenderPickerItem, null);

            FirstNameEntryVM = new InlineEntryVM("firstname".t(), placeHolderText);
            LastNameEntryVM = new InlineEntryVM("lastname".t(), placeHolderText);
            // The email and year-of-graduation rows are the only ones given a keyboard type, Email
            // and Numeric. The other rows take the default of InlineEntryVM or TwoLinesEntryVM.
            EmailAddressEntryVM = new InlineEntryVM("email_address".t(), placeHolderText, true,
                entryKeyboardType: Keyboard.Email);
            CompetingForEntryVM = new InlineEntryVM("competing_for".t(), placeHolderText, false, tappedCommand: new Command(ShowTheCompetingForListView));
            NationalityEntryVM = new InlineEntryVM("nationality_ies".t(), placeHolderText, false, tappedCommand: new Command(ShowTheNationalityListView));
            LanguageEntryVM = new InlineEntryVM("spoken_language_s".t(), placeHolderText, false, tappedCommand: new Command(ShowTheLanguagePicker));
            CountryOfResidenceEntryVM = new InlineEntryVM("country_of_residence".t(), placeHolderText, false, tappedCommand: new Command(ShowTheCountryOfResidenceListView));
            PhoneNumberEntryVM = new InlineEntryVM("phone_number".t(), placeHolderText);
            SchoolEntryVM = new TwoLinesEntryVM("vet_school_univ".t(), placeHolderText);
            CountryOfSchoolEntryVM = new TwoLinesEntryVM("vet_school_univ_country".t(), placeHolderText, false, tappedCommand: new Command(ShowTheVetCountryOfResidenceListView));
            YearOfGraduationEntryVM = new TwoLinesEntryVM("year_of_graduation".t(), placeHolderText, true, entryKeyboardType: Keyboard.Numeric);
            LicensingBodyEntryVM = new TwoLinesEntryVM("licensing_body".t(), placeHolderText);
            RegistrationNumbEntryVM = new TwoLinesEntryVM("registration_number".t(), placeHolderText);

            string termsAndConditions = "terms_and_conditions".t();
            string privacyPolicy = "privacy_policy".t();
            //I need to get positions of some strings in my text and save them accordingly:
            string fullFooterSentence = string.Format("terms_and_privacy".t(), termsAndConditions, privacyPolicy);

            // The footer is built from a single translated template so each language can order its
            // words freely, then cut back into five spans so the two link phrases can be styled
            // and tapped on their own. The cuts rely on each link phrase appearing in the
            // formatted sentence; if a translation omits a placeholder or puts privacy first, the
            // whole sentence becomes the first span and the two link phrases follow it.
            int indexOfTerms = fullFooterSentence.IndexOf(termsAndConditions);
            // IndexOf finds only the first occurrence and returns -1 when the phrase is missing.
            // For a 20-character phrase that gives an end index of 19, pointing inside the
            // sentence; the cutsFit check below catches this.
            int endingIndexOfTerms = indexOfTerms + termsAndConditions.Length;

            int indexOfPrivacy = fullFooterSentence.IndexOf(privacyPolicy);
            int endingIndexOfPrivacy = indexOfPrivacy + privacyPolicy.Length;

            // Example: in "Read the Terms and the Privacy." (31 characters), terms starts at 9 and
            // ends at 14, and privacy starts at 23. Since 23 >= 14, cutsFit is true, part1 is the
            // first 9 characters, and part2 is the 9 characters from 14 to 23.
            bool cutsFit = indexOfTerms >= 0 && indexOfPrivacy >= endingIndexOfTerms;
            string part1 = cutsFit ? fullFooterSentence.Substring(0, indexOfTerms) : fullFooterSentence + " ";
            // The middle span's length assumes the privacy phrase comes after the terms phrase. A
            // template that puts privacy first takes the whole-sentence layout above. Example: terms
            // at 10..30 and privacy at 40 give a middle span of 40 - 30 = 10 characters.
            string part2 = cutsFit ? fullFooterSentence.Substring(endingIndexOfTerms, indexOfPrivacy - endingIndexOfTerms) : " ";
            // Continuing the example, privacy ends at 30, so part3 is Substring(30, 31 - 30), the
            // final period. When privacy ends the sentence, part3 is an empty string.
            string part3 = cutsFit ? fullFooterSentence.Substring(endingIndexOfPrivacy, fullFooterSentence.Length - endingIndexOfPrivacy) : string.Empty;

            // When cutsFit is false, part1 gets a trailing space and part2 is a single space. The
            // spans then read: sentence, space, terms phrase, space, privacy phrase, empty end
            // span.
            TermsAndPrivacyFirstPartLabelSpanText = part1;

            // The link phrases go into their own spans whether or not the cuts fit, so the two
            // tappable spans always hold exactly those phrases.
            TermsAndConditionsLineLabelSpanText = termsAndConditions;
            TermsAndPrivacyThirdPartLabelSpanText = part2;

            PrivacyPolicyLineLabelSpanText = privacyPolicy;
            TermsAndPrivacyEndPartLabelSpanText = part3;
        }

        /// <summary>
        /// The callback receives the chosen country. Unlike the other country fields, this choice
        /// is kept in _competingForCountry instead of on CurrentPerson, and only the entry text
        /// update is posted to the main thread.
        /// </summary>
        void ShowTheCompetingForListView(object obj)
        {
            _vetAccountCreationHelper.SelectCountry(country =>
            {
                _competingForCountry = country;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.CompetingForEntryVM.EntryText = country.Name;
                });
            }, "competing_for".t());
        }

        /// <summary>
        /// Nationality is set on CurrentPerson. The entry then shows GetNationalityName() from the
        /// person rather than country.Name, so it displays whatever the person object reports after
        /// SetNationality.
        /// </summary>
        void ShowTheNationalityListView(object obj)
        {
            _vetAccountCreationHelper.SelectCountry(country =>
            {
                this._vetAccountCreationHelper.CurrentPerson.SetNationality(country);
                this.NationalityEntryVM.EntryText = this._vetAccountCreationHelper.CurrentPerson.GetNationalityName();
            }, "nationality_ies".t());
        }

        /// <summary>
        /// Residence is stored on CurrentPerson as soon as the callback runs, before the
        /// main-thread block that sets the entry text.
        /// </summary>
        void ShowTheCountryOfResidenceListView(object obj)
        {
            _vetAccountCreationHelper.SelectCountry(country =>
            {
                _vetAccountCreationHelper.CurrentPerson.SetCountryOfResidence(country);
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.CountryOfResidenceEntryVM.EntryText = country.Name;
                });
            }, "country_of_residence".t());
        }
        
        /// <summary>
        /// Both the person update and the entry text run inside the main-thread block, so the
        /// school country is recorded on CurrentPerson only when that block executes.
        /// </summary>
        void ShowTheVetCountryOfResidenceListView(object obj)
        {
            _vetAccountCreationHelper.SelectCountry(country =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _vetAccountCreationHelper.CurrentPerson.SetVetSchoolCountry(country);
                    this.CountryOfSchoolEntryVM.EntryText = country.Name;
                });
            }, "vet_school_univ_country".t());
        }

        /// <summary>
        /// Same pattern with SelectLanguage: the chosen language is set on CurrentPerson and its
        /// Name is shown, both inside the main-thread block.
        /// </summary>
        void ShowTheLanguagePicker(object obj)
        {
            _vetAccountCreationHelper.SelectLanguage(language => {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _vetAccountCreationHelper.CurrentPerson.SetSpokenLanguage(language);
                    this.LanguageEntryVM.EntryText = language.Name;
                });
            }, "spoken_language_s".t());
        }

        /// <summary>
        /// Both link handlers pass a URL from Config to TryToOpenUrl, which shows an alert instead
        /// when the link cannot be opened.
        /// </summary>
        async Task ShowTheTermsAndConditions()
        {
            await TryToOpenUrl(Config.TermsAndConditionsUrl);
        }

        async Task ShowThePrivacyPolicy()
        {
            await TryToOpenUrl(Config.PrivacyPolicyUrl);
        }

        /// <summary>
        /// Builds a Uri from the string, asks Launcher.CanOpenAsync first, and opens the link only
        /// when that returns true. If the platform cannot open it, or new Uri throws
        /// UriFormatException, the same "url_cannot_be_opened" alert is posted without being
        /// awaited. The method therefore returns before the alert is dismissed.
        /// </summary>
        async Task TryToOpenUrl(string url)
        {
            try
            {
                if (await Launcher.CanOpenAsync(new Uri(url)))
                    await Launcher.OpenAsync(new Uri(url));
                else {
                    // Posting the alert to the main thread keeps the DisplayAlert call on the UI
                    // thread, whichever thread the awaited launcher call resumed on.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage.DisplayAlert(string.Empty, "url_cannot_be_opened".t(), "ok".t());
                    });
                } 
            }
            catch (UriFormatException) //Invalid URI: The URI is empty
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert(string.Empty, "url_cannot_be_opened".t(), "ok".t());
                });
            }
        }

        /// <summary>
        /// Returns a completed task, so the submit button has no effect unless a subclass overrides
        /// this. An override can read the trimmed protected values, _competingForCountry and the
        /// helper's CurrentPerson.
        /// </summary>
        protected virtual Task Submit()
        {
            return Task.CompletedTask;
        }
    }
}
