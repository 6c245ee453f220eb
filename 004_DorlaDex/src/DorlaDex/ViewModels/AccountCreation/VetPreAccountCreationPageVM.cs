/*
 * A view model for the vet pre-account-creation page, which splits a localized warning into three
 * spans around the support email and offers two choices. Users without the ID get a vet account
 * creation page whose view model is loaded before it is pushed; users who already have one are
 * sent back to the root page. As on the intermediate warning page, each command property builds a
 * new command object every time it is read.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using DorlaDex.Pages.AccountCreation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.AccountCreation
{
    public class VetPreAccountCreationPageVM : BaseViewModel
    {
        public string DescriptionFirstLineLabelSpanText { get => _descriptionFirstLineLabelSpanText; set => SetProperty(ref _descriptionFirstLineLabelSpanText, value); }
        string _descriptionFirstLineLabelSpanText;

        public string DescriptionSecondLineLabelSpanText { get => _descriptionSecondLineLabelSpanText; set => SetProperty(ref _descriptionSecondLineLabelSpanText, value); }
        string _descriptionSecondLineLabelSpanText;

        public string DescriptionThirdLineLabelSpanText { get => _descriptionThirdLineLabelSpanText; set => SetProperty(ref _descriptionThirdLineLabelSpanText, value); }
        string _descriptionThirdLineLabelSpanText;

        public string DontHaveRendarioIDButtonText { get => _dontHaveRendarioIDButtonText; set => SetProperty(ref _dontHaveRendarioIDButtonText, value); }
        string _dontHaveRendarioIDButtonText;

        public string AlreadyHaveRendarioIDButtonText { get => _alreadyHaveRendarioIDButtonText; set => SetProperty(ref _alreadyHaveRendarioIDButtonText, value); }
        string _alreadyHaveRendarioIDButtonText;

        /// <summary>
        /// Gated by CanExecuteAsyncCommand; opens the mail app addressed to the support email shown
        /// in the middle span.
        /// </summary>
        public IAsyncCommand UserSupportEmailLabelCommand => new AsyncCommand(() => OpenMailAppWithContactInformation(_userSupportEmail),
                    (_) => CanExecuteAsyncCommand,
                    null, false, false);

        /// <summary>
        /// Async so the view model refresh in ShowTheAccountCreationPage is awaited before the page
        /// is pushed.
        /// </summary>
        public IAsyncCommand DontHaveRendarioIDButtonCommand => new AsyncCommand(() => ShowTheAccountCreationPage(),
            (_) => CanExecuteAsyncCommand,
            null, false, false);

        public ICommand AlreadyHaveRendarioIDButtonCommand => new Command(() => GoBack());

        private string _userSupportEmail = "usersupport_mail_contact".t();

        public VetPreAccountCreationPageVM()
        {
            DontHaveRendarioIDButtonText = "dont_have_rendario_id".t();
            AlreadyHaveRendarioIDButtonText = "already_have_rendario_id".t();

            // Same split as on the intermediate page: the format needs a {0} placeholder, or
            // IndexOf yields -1 and Substring throws. Example: "Mail {0}." with "a@b" gives "Mail
            // ", "a@b", ".".
            string text = string.Format("vet_account_creation_warning".t(), _userSupportEmail);
            int indexOfEmail = text.IndexOf(_userSupportEmail);
            int indexOfRightSideAfterEmail = indexOfEmail + _userSupportEmail.Length;
            string firstSegment = text.Substring(0, indexOfEmail);
            string thirdSegment = text.Substring(indexOfRightSideAfterEmail, text.Length - indexOfRightSideAfterEmail);

            DescriptionFirstLineLabelSpanText = firstSegment;
            DescriptionSecondLineLabelSpanText = _userSupportEmail;
            DescriptionThirdLineLabelSpanText = thirdSegment;
        }

        private async Task ShowTheAccountCreationPage()
        {
            var vetVM = new AccountCreationPageVetVM();
            // The account creation page is pushed only after this refresh completes.
            await vetVM.RefreshPageShowingLoaderAsync();
            _nativeNavigationService.PushPage(new AccountCreationPage(vetVM), "new_account_title".t());
        }

        private void GoBack()
        {
            // Returns to the root of the navigation stack rather than one page back, which also
            // leaves the intermediate warning page.
            _nativeNavigationService.PopToRootPage(true);
        }
    }
}
