/*
 * Backs the pages that list shows. The user can search them by venue, pick one, and have a
 * location check run against a show. RefreshPageAsync fetches the shows, keeps the full list in
 * _allShows, reapplies the last search into FilteredShows, and then restores the recently selected
 * show from the saved UID. Tapping a show saves it as the recent one and hands it to
 * OnShowSelected. Subclasses can replace GetShows and RecoverSelectedShow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Interfaces;
using DalviZo.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels {
	/// <summary>
	/// View model for all views that are based on the ShowsPage.xaml (include layout)
	/// Select Show
	/// Show Calendar
	/// Overview
	/// </summary>
	public class ShowsPageVM : BaseViewModel {
		ShowViewModel _recentSelectedShow;
		string _showSelectionLabelTextToDisplay;

		public string ShowSelectionLabel;
		public string ShowSelectionLabelIfNoShows;

		/// <summary>
		/// The setter also raises DisplayRecentlySelectedShow, whose value depends on this
		/// property.
		/// </summary>
		public ShowViewModel RecentSelectedShow {
			get => _recentSelectedShow;
			set {
				SetProperty(ref _recentSelectedShow, value);
				OnPropertyChanged(nameof(DisplayRecentlySelectedShow));
			}
		}

		public bool DisplayRecentlySelectedShow {
			// The recent-show view is shown only when the flag is set and a recent show exists.
			get => _displayRecentlySelectedShow && RecentSelectedShow != null;
			set => SetProperty(ref _displayRecentlySelectedShow, value);
		}

		public string ShowSelectionLabelTextToDisplay {
			get => _showSelectionLabelTextToDisplay;
			set => SetProperty(ref _showSelectionLabelTextToDisplay, value);
		}

		public ObservableCollection<ShowViewModel> FilteredShows { get; set; } = new ObservableCollection<ShowViewModel>();

		/// <summary>
		/// Text is aligned to the end only for right-to-left layouts on Android; every other case
		/// starts at the start.
		/// </summary>
		public TextAlignment SearchBarTextAlignment => Device.FlowDirection == FlowDirection.RightToLeft && Device.RuntimePlatform == "Android" ? TextAlignment.End : TextAlignment.Start;

		public string PageTitle { get; set; }
		public string PageSubtitle { get; set; }
		public string SearchBarPlaceholder { get; set; }
		public bool ShowSearchBar { get; set; } = true;
		public Color SearchBarCancelButtonColor { get; set; }
		public string RecentlySelectedLabelString { get; set; }

		/// <summary>
		/// Set by derived view models; both a list tap and the recent-show command call it with the
		/// chosen show.
		/// </summary>
		protected Action<ShowViewModel> OnShowSelected { get; set; }
		public Command RecentShowSelectedCommand {
			get {
				return new Command(() => {
					OnShowSelected?.Invoke(RecentSelectedShow);
				});
			}
		}

		ILocationService _locationService => DependencyService.Get<ILocationService>();

		protected List<ShowViewModel> _allShows = new List<ShowViewModel>();
		bool _displayRecentlySelectedShow = true;
		string _lastQuery;

		public ShowsPageVM() : base() {
			SearchBarPlaceholder = "search_show_placeholder".t();
			RecentlySelectedLabelString = "show_list_recently_selected".t();
		}

		public override async Task RefreshPageAsync() {
			UpdateNavBar?.Invoke();

			FilteredShows.Clear();

			var result = await GetShows();

			if (result.Success) {
				var shows = result.Result;
				var any = shows?.Any() ?? false;
				if (any) {
					// When shows exist, ShowSelectionLabel is used; otherwise
					// ShowSelectionLabelIfNoShows is used, or ShowSelectionLabel when that one is
					// null.
					ShowSelectionLabelTextToDisplay = ShowSelectionLabel;
					result.Result.ForEach(show => {
						FilteredShows.Add(new ShowViewModel(show));
					});
					// The full list is copied so later searches filter from it while FilteredShows
					// holds only the matches.
					_allShows = new List<ShowViewModel>(FilteredShows);
					// Reapplying the last query keeps an active search in effect after a refresh.
					SearchBarTextChanged(_lastQuery);
				} else {
					// fallback for OC case.
					ShowSelectionLabelTextToDisplay = ShowSelectionLabelIfNoShows ?? ShowSelectionLabel;
				}
			} else {
				Device.BeginInvokeOnMainThread(() => {
					Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t());
				});
			}

			// Recovery runs after the list is built, because it looks the saved UID up in
			// _allShows.
			await RecoverSelectedShow();
		}

		protected virtual async Task RecoverSelectedShow() {
			string selectedShowUidRecovered = await _vetExaminationService.RecoverSelectedShowUidAsync();
			await Device.InvokeOnMainThreadAsync(() => {
				if (string.IsNullOrWhiteSpace(selectedShowUidRecovered)) {
					RecentSelectedShow = null;
				} else {
					// The saved UID is matched as a string against each show's ShowUid; no match
					// leaves the recent show null.
					RecentSelectedShow = _allShows.FirstOrDefault(show => show.ShowUid.ToString().Equals(selectedShowUidRecovered));
					// Hide "Recently Selected"/"Last Show" view for past shows.
					var show = RecentSelectedShow;
					// A show that ended yesterday (UTC date) is dropped, while one ending today is
					// kept.
					if (show?.ShowDateEnd?.Date < DateTime.UtcNow.Date) {
						RecentSelectedShow = null;
					}
				}
			});
		}

		public void OnShowListItemTapped(ShowViewModel show) {
			RecentSelectedShow = show;
			// The save runs on the thread pool and is not awaited, so selection and navigation go
			// ahead at once.
			_ = Task.Run(() => _vetExaminationService.SaveRecentSelectedShow(show.Show));
			OnShowSelected?.Invoke(show);
		}

		public void SearchBarTextChanged(string query) {
			_lastQuery = query;

			// Each update is queued on the main thread in order, so the clear runs before the
			// adds.
			Device.BeginInvokeOnMainThread(() => {
				FilteredShows.Clear();
			});

			if (string.IsNullOrWhiteSpace(query)) {
				Device.BeginInvokeOnMainThread(() => {
					_allShows.ForEach(show => {
						FilteredShows.Add(show);
					});
				});
				return;
			}

			// Matching is a case-insensitive substring test on the trimmed query, so " park "
			// matches the venue "Oak Park Arena".
			var tempFilteredShows = _allShows.Where(show => show.VenueName.ToLower().Contains(query.Trim().ToLower())).ToList();

			Device.BeginInvokeOnMainThread(() => {
				tempFilteredShows.ForEach(show => {
					FilteredShows.Add(show);
				});
			});
		}

		public virtual void ShowMyHorseIndicatorInTheNavBar() {
		}

		/// <summary>
		/// Derived view models can override this to fetch a different set of shows.
		/// </summary>
		public virtual Task<TaskResult<System.Collections.Generic.List<Show>>> GetShows() {
			return _vetExaminationService.GetShows();
		}

		/// <summary>
		/// The loader is shown first and hidden on every exit below. A missing location permission
		/// or position stops the flow with a message, and the action is not run.
		/// </summary>
		protected async Task CheckShowLocation(ShowViewModel showVM, Action onUserLocationValidAction) {
			_nativeFeaturesService.ShowLoaderOnMainThread();

			var hasAccessTask = await _locationService.HasLocationAccess();
			if (!hasAccessTask) {
				_locationService.ShowLocationRequiredMessage();
				_nativeFeaturesService.HideLoaderOnMainThread();
				return;
			}

			var request = new GeolocationRequest(GeolocationAccuracy.Best, Config.LocationTimeout);
			Xamarin.Essentials.Location phoneLocation = null;
			try {
				phoneLocation = await Geolocation.GetLocationAsync(request);
			} catch (Exception) {
				// Location services off or failing: no position, which the user is told below.
			}

			if (phoneLocation == null) {
				_nativeFeaturesService.ShowAlertView(null, "gps_position_not_found".t());
				_nativeFeaturesService.HideLoaderOnMainThread();
				return;
			}

			// A show with no venue coordinates cannot be checked, so the action runs without a
			// distance test.
			if (showVM.Show.VenueGeoloc?.Latitude == null
				|| showVM.Show.VenueGeoloc?.Longitude == null) {
				onUserLocationValidAction?.Invoke();
				// This path hides the loader before returning.
				_nativeFeaturesService.HideLoaderOnMainThread();
				return;
			}

			// The distance in kilometres is turned into whole metres by truncation, so 1.2345 km
			// becomes 1234 m.
			var metersToShow = (int)(phoneLocation.CalculateDistance(showVM.Show.VenueGeoloc.Latitude.Value, showVM.Show.VenueGeoloc.Longitude.Value, DistanceUnits.Kilometers) * 1000);
			// Without a configured maximum, every distance passes.
			var maxShowDistance = Config.LocationAppConfig?.MaxDistanceFromShow ?? int.MaxValue;
			if (metersToShow <= maxShowDistance)
				onUserLocationValidAction?.Invoke();
			else
				_nativeFeaturesService.ShowAlertViewWithButtons(null, string.Format("gps_position_doesnt_match_show".t(), showVM.VenueName, showVM.ShowDateStartFormatted, showVM.ShowDateEndFormatted), "cancel".t(), null, "proceed".t(), onUserLocationValidAction);
			_nativeFeaturesService.HideLoaderOnMainThread();
		}
	}
}
