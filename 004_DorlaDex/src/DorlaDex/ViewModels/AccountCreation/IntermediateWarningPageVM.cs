/*
 * A view model for a warning page where the user picks a role before creating an account. The
 * constructor fills localized texts and splits one description into three spans around the support
 * email, so the view can style the email span and bind UserSupportEmailLabelCommand to it. Each
 * role button runs ChooseRole, which pushes a page, opens an external URL, or pushes the vet
 * pre-creation page. Every command property builds a new command object each time it is read.
 */
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages.AccountCreation;

namespace DorlaDex.ViewModels.AccountCreation
{
    public class IntermediateWarningPageVM : BaseViewModel
    {
        public string TitleLabelText { get => _titleLabelText; set => SetProperty(ref _titleLabelText, value); }
        string _titleLabelText;

        public string DescriptionFirstLineLabelSpanText { get => _descriptionFirstLineLabelSpanText; set => SetProperty(ref _descriptionFirstLineLabelSpanText, value); }
        string _descriptionFirstLineLabelSpanText;

        public string DescriptionSecondLineLabelSpanText { get => _descriptionSecondLineLabelSpanText; set => SetProperty(ref _descriptionSecondLineLabelSpanText, value); }
        string _descriptionSecondLineLabelSpanText;

        public string DescriptionThirdLineLabelSpanText { get => _descriptionThirdLineLabelSpanText; set => SetProperty(ref _descriptionThirdLineLabelSpanText, value); }
        string _descriptionThirdLineLabelSpanText;

        public string AthleteRoleButtonText { get => _athleteRoleButtonText; set => SetProperty(ref _athleteRoleButtonText, value); }
        string _athleteRoleButtonText;

        public string GroomRoleButtonText { get => _groomRoleButtonText; set => SetProperty(ref _groomRoleButtonText, value); }
        string _groomRoleButtonText;

        public string VetRoleButtonText { get => _vetRoleButtonText; set => SetProperty(ref _vetRoleButtonText, value); }
        string _vetRoleButtonText;

        /// <summary>
        /// Runs only while CanExecuteAsyncCommand is true and opens the mail app addressed to the
        /// support email.
        /// </summary>
        public IAsyncCommand UserSupportEmailLabelCommand => new AsyncCommand(() => OpenMailAppWithContactInformation(_userSupportEmail),
                    (_) => CanExecuteAsyncCommand,
                    null, false, false);

        public ICommand AthleteButtonCommand => new Command(() => ChooseRole(Role.Athlete));

        public ICommand GroomButtonCommand => new Command(() => ChooseRole(Role.Groom));

        public ICommand VetButtonCommand => new Command(() => ChooseRole(Role.Veterinarian));

        /// <summary>
        /// Field initializers run before the constructor body, so the email is already set when the
        /// description is split.
        /// </summary>
        private string _userSupportEmail = "usersupport_mail_contact".t();

        public IntermediateWarningPageVM()
        {
            TitleLabelText = "intermediate_warning_page_title".t();
            AthleteRoleButtonText = "i_am_athlete".t();
            GroomRoleButtonText = "i_am_groom".t();
            VetRoleButtonText = "i_am_vet".t();

            // The localized format must contain the {0} placeholder; otherwise IndexOf returns -1
            // and Substring throws. Example: "Write to {0} now" with email "a@b" gives "Write to
            // a@b now", indexOfEmail 9, right side 12, first segment "Write to ", third segment "
            // now".
            string text = string.Format("intermediate_warning_page_description_3".t(), _userSupportEmail);
            int indexOfEmail = text.IndexOf(_userSupportEmail);
            int indexOfRightSideAfterEmail = indexOfEmail + _userSupportEmail.Length;
            string firstSegment = text.Substring(0, indexOfEmail);
            string thirdSegment = text.Substring(indexOfRightSideAfterEmail, text.Length - indexOfRightSideAfterEmail);

            // The first span also holds two other localized lines, each followed by a newline,
            // before the text that leads up to the email.
            DescriptionFirstLineLabelSpanText = "intermediate_warning_page_description_1".t() + "\n" +
                "intermediate_warning_page_description_2".t() + "\n" +
                firstSegment;
            DescriptionSecondLineLabelSpanText = _userSupportEmail;
            DescriptionThirdLineLabelSpanText = thirdSegment;
        }

        private enum Role
        {
            Athlete,
            Groom,
            Veterinarian
        }

        /// <summary>
        /// async void, so the button command does not await it and exceptions raised after an await
        /// are not passed back to the caller.
        /// </summary>
        private async void ChooseRole(Role role)
        {
            switch (role)
            {
                case Role.Athlete:
                    var athleteVM = new AccountCreationPageAthleteVM();
                    // The page is pushed only after this refresh finishes, so the new account page
                    // gets a view model that has already been loaded.
                    await athleteVM.RefreshPageShowingLoaderAsync();
                    _nativeNavigationService.PushPage(new AccountCreationPage(athleteVM), "new_account_title".t());
                    break;
                case Role.Groom:
                    // Groom registration leaves the app for the configured URL instead of pushing
                    // a page.
                    await Launcher.OpenAsync(Config.UrlGroomSelfRegistration);
                    break;
                case Role.Veterinarian:
                    _nativeNavigationService.PushPage(new VetPreAccountCreationPage(), "new_account_title".t());
                    break;
                default:
                    break;
            }
            
        }
    }
}
