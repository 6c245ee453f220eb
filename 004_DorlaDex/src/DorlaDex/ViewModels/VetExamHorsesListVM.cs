/*
 * Lists the horses scanned at one show and lets the user filter them and open a horse's profile.
 * RefreshPageAsync fills Scans from one of two service calls and, when results exist, keeps a copy
 * in _originalScansList. FilterScannedHorses rebuilds Scans from that copy. The Celsius or
 * Fahrenheit choice is read from and written to the temperature service.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DalviZo;
using static DalviZo.API;
using DalviZo.Enums;
using DalviZo.Interfaces;
using Xamarin.Forms;
using Plugin.Media;
using ObdeTix.Extensions;
using System.Collections.Generic;
using ObdeTix.Helpers;

namespace DorlaDex.ViewModels {
	public class VetExamHorsesListVM : BaseViewModel {
		int _showUid;
		ITemperatureService _temperatureService => DependencyService.Get<ITemperatureService>();
		ObservableCollection<ScannedHorseViewModel> _scans = new ObservableCollection<ScannedHorseViewModel>();
		List<ScannedHorseViewModel> _originalScansList = new List<ScannedHorseViewModel>();
		bool _showTempInCelsius = true;

		public VetExamHorsesListVM(int showUid, bool vetIsAssignedToShow) : base() {
			_showUid = showUid;
			// The subtitle is fixed at construction from whether the vet is assigned to the show.
			Subtitle = vetIsAssignedToShow ? FullListLabel : HorsesYouHaveScannedLabel;
		}

		public string PageTitle => "scanned_horses".t();
		public string Subtitle { get; set; }
		public string FullListLabel => "full_list".t();
		public string HorsesYouHaveScannedLabel => "horses_you_have_scanned".t();
		public string IsolatedLabel => "isolated".t().ToUpper();
		public string SearchHorsePlaceholder => "placeholder_search_horse".t();

		public ObservableCollection<ScannedHorseViewModel> Scans => _scans;

		public bool ShowTempInCelsius {
			get {
				try {
					// The preference is read from the service on every get and blocks until it
					// returns; if reading throws, the last known value is returned, which starts
					// as Celsius.
					_showTempInCelsius = _temperatureService.GetShowTempInCelsius().Result;
				} catch (Exception ex) {
					Console.WriteLine(ex.Message);
				}
				return _showTempInCelsius;
			}
			set {
				try {
					// After the service stores the choice, both temperature properties raise
					// change notification so bound views switch units together.
					_temperatureService.SetShowTempInCelsius(value);
					OnPropertyChanged(nameof(ShowTempInCelsius));
					OnPropertyChanged(nameof(ShowTempInFahrenheit));
				} catch (Exception ex) {
					Console.WriteLine(ex.Message);
				}
			}
		}
		public bool ShowTempInFahrenheit => !ShowTempInCelsius;

		public override async Task RefreshPageAsync() {
			Scans.Clear();

			//V11 support for OC
			if (UserService.ActAsOC) {
				// This branch runs when the user acts as OC. It uses the checkout scan list; the
				// other branch uses the regular scanned horses, and both fill the list the same
				// way.
				await _vetExaminationService.GetCheckoutScannedHorses(_showUid,
				scansResult => {
					if (scansResult.Scans.Any()) {
						scansResult.Scans.ForEach(scan => {
							Scans.Add(new ScannedHorseViewModel(scan));
						});

						// This copy is the source every later filter works from.
						_originalScansList = Scans.ToList();
					}
				},
				apiError => {
					Device.BeginInvokeOnMainThread(() => {
						Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "OK");
					});
				});
			} else {
				await _vetExaminationService.GetScannedHorses(_showUid,
				scansResult => {
					if (scansResult.Scans.Any()) {
						scansResult.Scans.ForEach(a => {
							Scans.Add(new ScannedHorseViewModel(a));
						});
						_originalScansList = Scans.ToList();
					}
				},
				apiError => {
					Device.BeginInvokeOnMainThread(() => {
						Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "OK");
					});
				});
			}
		}

		public string SearchText { get; set; }

		/// <summary>
		/// Shows the horses of the last full result whose name or ID contains the text, ignoring
		/// case; an empty text shows them all.
		/// </summary>
		public void FilterScannedHorses(string text) {
			SearchText = text;
			// Null text is treated as empty, and empty text matches any non-null name or ID. A
			// scan whose name and ID are both null never matches, even on empty text.
			var searchedText = text?.Trim().ToLower() ?? string.Empty;

			Scans.Clear();
			_originalScansList.FindAll(scan =>
				(scan.CompleteName?.ToLower().Contains(searchedText) ?? false) ||
				(scan.RendarioId?.ToLower().Contains(searchedText) ?? false))
				.ForEach(Scans.Add);
		}

		public void OnItemTapped(ScannedHorseViewModel tappedItem) {
			// Opens the horse profile with VetExam as document origin, selection method and
			// location method.
			_nativeNavigationService.GoToHorseProfileFormsPage(tappedItem.Horse, HorseDocumentsOrigin.VetExam, HorseSelectionMethod.ByVetExam, LocationMethodEnum.VetExam, null, false, false);
		}
	}
}
