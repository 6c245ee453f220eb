using Android.OS;
using Android.Views;
using Android.Widget;
using DalviZo;
using DalviZo.Enums;
using DorlaDex.Pages.HorseSearch;
using ObdeTix.Extensions;
using ObdeTix.Helpers;

namespace VallaVel
{
    /// <summary>
    /// The home tab to pick a horse: scan its microchip with the reader, search it by name or
    /// RENDARIO id, or scan the barcode of its passport.
    /// </summary>
    public class HorseSelectionTabFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HorseSelectionTab, container, false);

            view.FindViewById<Button>(Resource.Id.scanMicrochipButton).Click += (sender, e) =>
            {
                _scanHorseService.ScanHorse(result => true);
            };

            var searchButton = view.FindViewById<Button>(Resource.Id.searchHorseButton);
            searchButton.Visibility = VetLandingPageHelper.EnableAdvancedSearchAction ? ViewStates.Visible : ViewStates.Gone;
            searchButton.Click += (sender, e) =>
            {
                _nativeNavigationService.PushPage(new SearchHorsePage(), "search_horse".t());
            };

            var barcodeButton = view.FindViewById<Button>(Resource.Id.scanBarcodeButton);
            barcodeButton.Visibility = VetLandingPageHelper.EnableBarcodeScanAction ? ViewStates.Visible : ViewStates.Gone;
            barcodeButton.Click += async (sender, e) =>
            {
                // No show: the barcode only finds the horse.
                await _scanHorseService.ScanQRCode(0, horse =>
                {
                    // The server knows no horse with this barcode.
                    if (horse == null)
                    {
                        Config_And.ShowAlertView(null, "no_horse_search_barcode".t(), Activity);
                        return;
                    }
                    horse.LocationMethod = LocationMethodEnum.QR;
                    _nativeNavigationService.GoToHorseProfileFormsPage(horse, HorseDocumentsOrigin.Search, HorseSelectionMethod.ByBarcodeScan, LocationMethodEnum.QR);
                });
            };

            return view;
        }
    }
}
