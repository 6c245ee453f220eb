/*
 * Drives the veterinarian sign-up form. The constructor turns on the personal and vet entry views.
 * RefreshPageAsync loads the country and language lists in parallel, and closes the page if either
 * load fails. Submit copies the form's fields onto the helper's CurrentPerson, checks the
 * mandatory fields, then asks the helper to create the account. A failed creation shows the
 * message from the result and leaves the form open, so the user can correct it and submit again.
 */
using ObdeTix.Extensions;
using DalviZo;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.AccountCreation
{
    public class AccountCreationPageVetVM : BaseAccountCreationPageVM
    {
        /// <summary>
        /// Personal and veterinary fields are shown together, along with the vet information label.
        /// </summary>
        public AccountCreationPageVetVM()
        {
            GenderEntryViewIsVisible = true;
            FirstNameEntryViewIsVisible = true;
            LastNameEntryViewIsVisible = true;
            DateOfBirthEntryViewIsVisible = true;
            NationalityEntryViewIsVisible = true;
            LanguageEntryViewIsVisible = true;
            CountryOfResidenceEntryViewIsVisible = true;
            EmailAddressEntryViewIsVisible = true;
            PhoneNumberEntryViewIsVisible = true;
            SchoolEntryViewIsVisible = true;
            CountryOfSchoolEntryViewIsVisible = true;
            YearOfGraduationEntryViewIsVisible = true;
            LicensingBodyEntryViewIsVisible = true;
            RegistrationNumbEntryViewIsVisible = true;
            VetInformationLabelIsVisible = true;
        }

        public override async Task RefreshPageAsync()
        {
            // Both downloads start before either is awaited, so they run at the same time and
            // WhenAll waits only for the slower one.
            var downloadCountriesTask = _vetAccountCreationHelper.DownloadCountriesAsync(new CountriesService(new CountriesRepository()));
            var downloadLanguagesTask = _vetAccountCreationHelper.DownloadLanguagesAsync(new LanguagesService(new LanguagesRepository()));

            await Task.WhenAll(downloadCountriesTask, downloadLanguagesTask);

            // Each task yields a success flag, and a null task or a false result from either
            // download counts as failure. The alert is awaited, so the page is popped only after
            // the user dismisses it, and the pop is posted to the main thread.
            if (!(downloadCountriesTask?.Result ?? false) || !(downloadLanguagesTask?.Result ?? false))
            {
                await Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t());
                MainThread.BeginInvokeOnMainThread(()=> _nativeNavigationService.PopPage(true));
            }
        }
        protected override async Task Submit()
        {
            // The loader must be hidden on every exit: before the mandatory-field alert and after
            // the create call returns.
            ShowLoaderOnMainThread();

            // Gender is set only when a picker item is chosen. The item's Key is matched against
            // Gender.Code, and no match passes null to SetGender.
            if (GenderPickerVM.PickerSelectedItem != null)
            {
                _vetAccountCreationHelper.CurrentPerson.SetGender(DalviZo.Gender.List.FirstOrDefault(gender =>
                    gender.Code == GenderPickerVM.PickerSelectedItem.Key));
            }
            
            // Values are written to CurrentPerson before validation, so MandatoryFieldsAreFilled
            // judges exactly what was just entered.
            _vetAccountCreationHelper.CurrentPerson.FirstName = _firstName;
            _vetAccountCreationHelper.CurrentPerson.FamilyName = _lastName;
            _vetAccountCreationHelper.CurrentPerson.Email = _emailAddress;
            _vetAccountCreationHelper.CurrentPerson.BirthDate = DateOfBirthDatePickerDT;
            _vetAccountCreationHelper.CurrentPerson.PhoneNumber = _phoneNumber;
            _vetAccountCreationHelper.CurrentPerson.SetVetLicensingBody(_licensingBody);
            _vetAccountCreationHelper.CurrentPerson.VetSchool = _school;
            // A year left empty or not a number becomes null, which the mandatory check below reports.
            _vetAccountCreationHelper.CurrentPerson.VetYearOfGraduation = int.TryParse(_yearOfGraduation, out int year) ? year : (int?)null;
            _vetAccountCreationHelper.CurrentPerson.VetRegistrationNumber = _registrationNumb;

            // The loader is hidden before the alert so it does not cover it, and the method
            // returns without calling CreateVetAccount.
            if (!_vetAccountCreationHelper.CurrentPerson.MandatoryFieldsAreFilled)
            {
                HideLoaderOnMainThread();
                await Application.Current.MainPage.DisplayAlert(null, "vet_account_mandatory_fields".t(), "ok".t());
                return;
            }
            
            var result = await _vetAccountCreationHelper.CreateVetAccount();

            HideLoaderOnMainThread();
            // On success the user confirms the message and the stack is popped to its root. On
            // failure the result's own message is shown and the entered values stay on the form.
            if (result.Success)
            {
                await Application.Current.MainPage.DisplayAlert(null, "vet_account_created_message".t(), "ok".t());
                MainThread.BeginInvokeOnMainThread(()=> _nativeNavigationService.PopToRootPage(false));
            }
            else
                await Application.Current.MainPage.DisplayAlert(null, result.Message, "ok".t());
        }
    }
}
