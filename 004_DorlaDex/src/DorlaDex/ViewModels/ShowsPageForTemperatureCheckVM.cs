/*
 * Configures the shared show-selection page for temperature checks with fixed titles and messages,
 * no search bar and no recently selected show. Shows come from the temperature-check service.
 * Selecting a show loads a TemperatureCheckOverviewVM while the loader is visible, then builds and
 * pushes the overview page on the main thread, so the page opens with its data already fetched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalviZo;
using DorlaDex.Pages;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowsPageForTemperatureCheckVM: ShowsPageVM
    {
        public ShowsPageForTemperatureCheckVM()
        {
            PageTitle = "temperature_check".t();
            PageSubtitle = "select_show".t();
            ShowSelectionLabel = "assigned_shows_message".t();
            ShowSelectionLabelIfNoShows = "assigned_shows_empty".t();
            ShowSearchBar = false;
            DisplayRecentlySelectedShow = false;
            
            OnShowSelected = async showVM =>
            {
                ShowLoaderOnMainThread();
                
                var vm = new TemperatureCheckOverviewVM(showVM);
                await vm.RefreshPageAsync();
                
                HideLoaderOnMainThread();
                
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    var page = new TemperatureCheckOverviewPage(vm);
                    _nativeNavigationService.PushPage(page, "temperature_check".t(), "overview".t());
                });
            };
        }

        public override async Task<TaskResult<List<Show>>> GetShows()
        {
            return await _temperatureCheckService.GetShowsForTemperatureCheck();
        }
    }
}
