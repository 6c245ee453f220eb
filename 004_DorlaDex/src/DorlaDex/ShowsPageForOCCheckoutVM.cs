/*
 * Specializes the base shows page: the constructor sets localized titles and wires selection to
 * ShowSelected, RecoverSelectedShow restores the last chosen show from a stored uid, and picking a
 * show opens a vet exam page.
 */
using System;
using System.Linq;
using ObdeTix.Extensions;
using DalviZo.Enums;
using DorlaDex.ViewModels;

namespace DorlaDex
{
    public class ShowsPageForOCCheckoutVM : ViewModels.ShowsPageVM
    {

        public ShowsPageForOCCheckoutVM()
        {
            PageTitle = "horse_checkout_menu_title".t();
            ShowSelectionLabel = "oc_horsecheckout_showspage_title".t();
            OnShowSelected = ShowSelected;
        }

        protected override async System.Threading.Tasks.Task RecoverSelectedShow()
        {
            var selectedShowUidRecovered = await _vetExaminationService.RecoverSelectedShowUidAsync();

            // RecentSelectedShow is set inside a main-thread call, because the code after the
            // awaited recovery may not run on the UI thread.
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                if (string.IsNullOrWhiteSpace(selectedShowUidRecovered))
                {
                    RecentSelectedShow = null;
                }
                else
                {
                    // The match compares ShowUid.ToString() with the stored string exactly, so a
                    // uid that no longer matches any show leaves RecentSelectedShow null.
                    RecentSelectedShow = _allShows.FirstOrDefault(show => show.ShowUid.ToString().Equals(selectedShowUidRecovered));
                }
            });
        }

        private void ShowSelected(ShowViewModel showVM)
        {
            // The pushed page gets the chosen show, UnableToScanEnum.Other, and the same localized
            // title key as PageTitle.
            _nativeNavigationService.PushPage(
                new Pages.VetExamUnableToScanPage(showVM, UnableToScanEnum.Other, false),
                            "horse_checkout_menu_title".t(),
                            null, true, true
            );
        }
    }
}
