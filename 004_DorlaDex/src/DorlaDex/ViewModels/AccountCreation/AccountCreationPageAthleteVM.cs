/*
 * Drives athlete account creation. The constructor shows five entry fields. RefreshPageAsync loads
 * the country list for the competing-for field. Submit checks the fields and asks the account
 * service to match an existing account; if no match is found and the user agrees, it then requests
 * a new account. Submit awaits a TaskCompletionSource that every branch of this callback chain
 * completes, so it returns only once the chain ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.Config;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.AccountCreation
{
    public class AccountCreationPageAthleteVM : BaseAccountCreationPageVM
    {
        public AccountCreationPageAthleteVM()
        {
            FirstNameEntryViewIsVisible = true;
            LastNameEntryViewIsVisible = true;
            EmailAddressEntryViewIsVisible = true;
            DateOfBirthEntryViewIsVisible = true;
            CompetingForEntryViewIsVisible = true;
        }

        public override async Task RefreshPageAsync()
        {
            // If the countries download reports failure, an alert is shown and the page is closed,
            // because the competing-for field cannot be filled without the list.
            if (!await _vetAccountCreationHelper.DownloadCountriesAsync(new CountriesService(new CountriesRepository())))
            {
                await Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t());
                // The pop is posted to the main thread and runs only after the alert has been
                // dismissed.
                MainThread.BeginInvokeOnMainThread(() => _nativeNavigationService.PopPage(true));
            }
        }
        
        protected override async Task Submit()
        {
            // The TaskCompletionSource is passed through the callbacks so that the final step can
            // complete it, and awaiting it at the end keeps Submit pending until the service calls
            // finish.
            var tsc = new TaskCompletionSource<TaskResult>();
            if
            (
                !string.IsNullOrWhiteSpace(_firstName) &&
                !string.IsNullOrWhiteSpace(_lastName) &&
                !string.IsNullOrWhiteSpace(_emailAddress) &&
                DateOfBirthDatePickerDT.HasValue &&
                _competingForCountry != null
            )
            {
                ShowLoaderOnMainThread();
                // Only the athlete group is sent. The first callback gets the match outcome. The
                // second handles a service error: it hides the loader, alerts and completes the
                // task with failure.
                _accountService.MatchAccount(_firstName, _lastName, _emailAddress, DateOfBirthDatePickerDT.Value, _competingForCountry, new List<PersonGroup>{PersonGroup.RENDARIOPersonGroupRENDARIOAthlete}, (successMatching) => AccountMatch(successMatching, tsc), async () =>
                {
                    HideLoaderOnMainThread();
                    await Application.Current.MainPage.DisplayAlert(null, "match_account_error".t(), "ok".t());
                    tsc.SetResult(new TaskResult {Success = false});
                });
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(null, "please_complete_all_fields".t(), "ok".t());
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Empty fields get a red placeholder and filled ones are reset to default, so
                    // a repeated submit flags only what is still missing. The date of birth is
                    // judged by its entry text, not by the picker value.
                    FirstNameEntryVM.EntryPlaceholderColor = string.IsNullOrWhiteSpace(_firstName) ? Color.Red : Color.Default;
                    LastNameEntryVM.EntryPlaceholderColor = string.IsNullOrWhiteSpace(_lastName) ? Color.Red : Color.Default;
                    EmailAddressEntryVM.EntryPlaceholderColor = string.IsNullOrWhiteSpace(_emailAddress) ? Color.Red : Color.Default;
                    DateOfBirthEntryPlaceholderColor = string.IsNullOrWhiteSpace(DateOfBirthEntryText) ? Color.Red : Color.Default;
                    CompetingForEntryVM.EntryPlaceholderColor = _competingForCountry == null ? Color.Red : Color.Default;
                });
                // Completed at once so that the await below returns immediately on this path.
                tsc.SetResult(new TaskResult {Success = false});
            }

            await tsc.Task;
        }

        private async Task AccountMatch(bool successMatching, TaskCompletionSource<TaskResult> tsc)
        {
            // Hides the loader that Submit showed before calling MatchAccount.
            HideLoaderOnMainThread();

            if (successMatching)
            {
                await Application.Current.MainPage.DisplayAlert(null, "match_account_success".t(), "ok".t());
                _nativeNavigationService.PopPage(true);
                tsc.SetResult(new TaskResult {Success = false});
            }
            else
            {
                // The two-button alert returns true for the "ok" choice, and only then is a new
                // account requested; cancelling ends the flow.
                if (await Application.Current.MainPage.DisplayAlert(null, "match_account_unknown".t(), "ok".t(), "cancel".t(), Device.FlowDirection))
                {
                    ShowLoaderOnMainThread();
                    _accountService.RequestNewAccount((successNewAccount) => RequestNewAccountResult(successNewAccount, tsc), async () =>
                    {
                        HideLoaderOnMainThread();
                        await Application.Current.MainPage.DisplayAlert(null, "match_account_error".t(), "ok".t());
                        tsc.SetResult(new TaskResult {Success = false});
                    });
                }
                else
                {
                    tsc.SetResult(new TaskResult {Success = false});
                }
            }
        }

        private async Task RequestNewAccountResult(bool successNewAccount, TaskCompletionSource<TaskResult> tsc)
        {
            // Final step of the chain: on success it confirms, pops back to the root page, and
            // completes with Success true, the only path that does.
            HideLoaderOnMainThread();

            if (successNewAccount)
            {
                await Application.Current.MainPage.DisplayAlert(null, "new_account_informations_sent".t(), "ok".t());
                MainThread.BeginInvokeOnMainThread(() => _nativeNavigationService.PopToRootPage(true));
                tsc.SetResult(new TaskResult {Success = true});
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(null, "match_account_error".t(), "ok".t());
                tsc.SetResult(new TaskResult {Success = false});
            }
        }
    }
}
