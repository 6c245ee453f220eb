/*
 * View model for a horse search page. Each keystroke sets the list's layout state and clears the
 * list on blank input; other input is trimmed and passed to a HorseSearchHelper, which was built
 * with this object as its delegate. Results come back through OnSearchFinished or OnSearchFailed,
 * which fill SearchedHorses and set the layout state. _isLastQueryEmpty links the two sides, so
 * results that arrive after the box was cleared are dropped. Choosing a horse records a
 * consultation and opens its profile page.
 */
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace DorlaDex.ViewModels.HorseSearch
{
    public class SearchHorsePageVM : BaseViewModel, IHorseSearchHelperDelegate
    {
        private LayoutState _horseListCurrentState;
        public LayoutState HorseListCurrentState
        {
            get { return _horseListCurrentState; }
            set { SetProperty(ref _horseListCurrentState, value); }
        }

        private List<HorseVM> _searchedHorses = new List<HorseVM>();
        public List<HorseVM> SearchedHorses
        {
            get { return _searchedHorses; }
            set { SetProperty(ref _searchedHorses, value); }
        }

        private readonly HorseSearchHelper _horseSearchHelper;

        public string SearchBarPlaceholder => "placeholder_search_horse".t();

        public string HorseNotFoundLabelText => "horse_not_found".t();

        /// <summary>
        /// Starts true and is reset on every keystroke; OnSearchFinished reads it to skip results
        /// that arrive once the search text is blank.
        /// </summary>
        private bool _isLastQueryEmpty = true;

        public SearchHorsePageVM()
            : base()
        {
            _horseSearchHelper = new HorseSearchHelper(new HorseService(new HorseRepository()), this);
        }

        public void OnSearchTextChanged(string searchText)
        {
            _isLastQueryEmpty = string.IsNullOrWhiteSpace(searchText);
            // The check uses the untrimmed text: "abcd" or "  ab" (length 4) shows Loading, while
            // "abc" shows None and is still searched below.
            if (searchText?.Length > 3)
            {
                HorseListCurrentState = LayoutState.Loading;
            }
            else
            {
                HorseListCurrentState = LayoutState.None;
            }
            searchText = searchText?.Trim();
            // Whitespace-only input trims to empty here, so the list is cleared and no search is
            // sent; _isLastQueryEmpty is already true for that case.
            if (string.IsNullOrEmpty(searchText))
            {
                SearchedHorses = new List<HorseVM>();
                HorseListCurrentState = LayoutState.None;
                return;
            }
            _horseSearchHelper.OnSearchTextChanged(searchText);
        }

        public void HorseSelected(Horse horse)
        {
            _horseService.HorseConsultation(horse);
            // The location method is set on the passed object after the consultation call and
            // before navigation.
            horse.LocationMethod = LocationMethodEnum.Search;
            // The callback ignores its argument and pops a page through the navigation service.
            _nativeNavigationService.GoToHorseProfileFormsPage(horse, HorseDocumentsOrigin.Search, HorseSelectionMethod.BySearch, LocationMethodEnum.Search, (restartHorseSelection) =>
            {
                _nativeNavigationService.PopPage(true);
            });
        }

        public void OnSearchWillBegin()
        {

        }

        public void OnSearchFinished(List<Horse> horses)
        {
            if (!_isLastQueryEmpty)
            {
                // Empty shows the not-found state when the search returned no horses; None shows
                // the list.
                HorseListCurrentState = horses.Any() ? LayoutState.None : LayoutState.Empty;
                SearchedHorses = horses?.Select(horse => new HorseVM(horse))?.ToList() ?? new List<HorseVM>();
            }
        }

        public void OnSearchFailed(string errorDetails)
        {
            HorseListCurrentState = LayoutState.Empty;
            // The alert is queued on the UI thread no matter which thread reports the failure.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "ok".t());
            });
        }
    }
}
