/*
 * Lists the signed-in user's horses and offers a search mode for finding other horses to
 * associate. RefreshPageAsync loads the user's horses, caches them in _myHorses and shows them
 * sorted by name. AddNew switches into search mode with an empty list. HorseSearchHelper, created
 * with this class as its delegate, then reports through OnSearchWillBegin, OnSearchFinished and
 * OnSearchFailed. Cancel leaves search mode and rebuilds the list from the cache without a new
 * request. Each setter also raises notifications for the derived visibility flags that depend on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalviZo;
using DalviZo.Enums;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DorlaDex.Pages;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class MyHorsesVM : BaseViewModel, IHorseSearchHelperDelegate
    {
        public readonly HorseSearchHelper HorseSearchHelper;

        private List<Horse> _myHorses;
        private List<HorseVM> _horseList = new List<HorseVM>();
        private List<Horse> _searchResults;
        private string _searchText;
        private bool _isSearching;

        public string MyHorsesLabel => "my_horses".t();
        public string AddNewLabel => "add_new".t();
        public string SearchHorsePlaceholder => "placeholder_search_horse".t();
        public string NoAssociatedHorsesLabel => "no_associated_horse".t();
        public string CancelLabel => "cancel".t();
        public string NoResultForLabel => string.Format("no_result_for".t(), SearchText);
        /// <summary>
        /// Android in right-to-left flow aligns search text to the end, and every other case aligns
        /// it to the start.
        /// </summary>
        public TextAlignment SearchBarTextAlignment => Device.RuntimePlatform == Device.Android && Device.FlowDirection == FlowDirection.RightToLeft ? TextAlignment.End : TextAlignment.Start;

        public bool IsNotSearching => !IsSearching;
        public bool ListHasHorses => HorsesList.Count > 0;
        public bool ListHasNotHorses => !ListHasHorses && IsNotSearching;
        /// <summary>
        /// The no-result message appears only in search mode once something has been typed, so an
        /// empty search box shows neither results nor that message.
        /// </summary>
        public bool ShowNoSearchResult => HorsesList.Count == 0 && IsSearching && SearchText.Length > 0;

        public string SearchText
        {
            get => _searchText;
            set
            {
                SetProperty(ref _searchText, value);
                OnPropertyChanged(nameof(NoResultForLabel));
                
                // Clearing the text while searching also drops the earlier results.
                if (string.IsNullOrEmpty(value) && IsSearching)
                {
                    HorsesList = new List<HorseVM>();
                }
            }
        }
        public bool IsSearching
        {
            get => _isSearching;
            set
            {
                SetProperty(ref _isSearching, value);
                OnPropertyChanged(nameof(IsNotSearching));
                OnPropertyChanged(nameof(ListHasHorses));
                OnPropertyChanged(nameof(ListHasNotHorses));
                OnPropertyChanged(nameof(ShowNoSearchResult));
            }
        }
        public List<HorseVM> HorsesList
        {
            get => _horseList;
            set
            {
                SetProperty(ref _horseList, value);
                OnPropertyChanged(nameof(ListHasHorses));
                OnPropertyChanged(nameof(ListHasNotHorses));
                OnPropertyChanged(nameof(ShowNoSearchResult));
            }
        }

        public ICommand AddNewCommand => new Xamarin.Forms.Command(() => AddNew(), () => IsNotRefreshing);
        public ICommand CancelCommand => new Xamarin.Forms.Command(() => Cancel(), () => IsNotRefreshing);

        public MyHorsesVM()
        {
            HorseSearchHelper = new HorseSearchHelper(new HorseService(new HorseRepository()), this);
        }

        public override async Task RefreshPageAsync()
        {
            try
            {
                HorsesList = new List<HorseVM>();
                SearchText = string.Empty;

                TaskResult<List<Horse>> result = await API.Instance.GetMyHorses();

                if (result.Success)
                {
                    // The fetched horses are cached so Cancel and OnSearchFinished can reuse them
                    // without calling the API again.
                    _myHorses = result.Result;

                    HorsesList = _myHorses?.Select(horse => new HorseVM(horse))
                        .OrderBy(horse => horse.Name)
                        .ToList() ?? new List<HorseVM>();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                        Application.Current.MainPage.DisplayAlert(null, result.Message, "ok".t()));
                }
            }
            catch (Exception _)
            {
                Device.BeginInvokeOnMainThread(() =>
                    Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
            }
        }

        public void AddNew()
        {
            HorsesList = new List<HorseVM>();
            // This toggles rather than sets, so the same command both enters and leaves search
            // mode, each time starting from an empty list.
            IsSearching = !IsSearching;
        }

        public void Cancel()
        {
            SearchText = string.Empty;
            
            // The list is rebuilt from the cache, so before any successful refresh it comes out
            // empty.
            HorsesList = _myHorses?.Select(horse => new HorseVM(horse))
                .OrderBy(horse => horse.Name)
                .ToList() ?? new List<HorseVM>();

            IsSearching = false;
        }

        public void Associate(Horse horse)
        {
            _nativeNavigationService.PushPage(new MyHorsesPersonsAssociatedAddPage(horse), horse.Name);
        }

        public void GoToHorseProfile(Horse horse)
        {
            _nativeNavigationService.GoToHorseProfileFormsPage(horse, HorseDocumentsOrigin.MyHorses, HorseSelectionMethod.ByMyHorses, LocationMethodEnum.MyHorses);
        }

        #region IHorseSearchHelperDelegate

        public void OnSearchWillBegin()
        {
            ShowLoaderOnMainThread();
        }

        public void OnSearchFinished(List<Horse> horses)
        {
            // The list is bound to the UI, so it is rebuilt on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    HorsesList.Clear();

                    _searchResults = horses;
                    // The user's own horses are removed from the received list itself, using the
                    // list's equality for Horse, so only horses not yet associated remain. For
                    // example, 5 results of which 2 are already the user's leave 3.
                    _myHorses?.ForEach(horse => _searchResults.Remove(horse));

                    // Each remaining horse gets a green plus button, and its command opens the
                    // association page for that horse.
                    List<HorseVM> fetchedAPIList = _searchResults?.Select(horse => new HorseVM(horse)
                    {
                        ActionButtonCommand = new Command(() => Associate(horse)),
                        ActionButtonIcon = "plus_circle_green"
                    }).ToList();
                    var orderedList = fetchedAPIList as List<HorseVM>;

                    // Assigning a new list, rather than reusing the cleared one, is what raises
                    // the notifications for the derived flags.
                    HorsesList = orderedList.OrderBy(horseVM => horseVM.Name).ToList();

                } catch (Exception _) {
                    Device.BeginInvokeOnMainThread(() =>
                        Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
                }
            });

            HideLoaderOnMainThread();
        }

        public void OnSearchFailed(string errorDetails)
        {
            // A failed search only hides the loader and leaves the list as it was.
            HideLoaderOnMainThread();
        }

#endregion
    }
}
