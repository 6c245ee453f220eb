/*
 * Loads the recently viewed horses, newest key first, and wraps each one in a HorseVM for the
 * list. When there are none, it switches the list's layout state to Empty. Selecting a horse marks
 * it as found by search and opens its profile page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
	public class RecentHorsesPageVM : BaseViewModel
	{
		#region Properties

		public string SearchHistoryLabel => "recent_horses".t();
		public string NoHorseLabelText => "no_horses".t();

		private List<HorseVM> _horseList = new List<HorseVM>();
		public List<HorseVM> HorsesList
		{
			get => _horseList;
			set => SetProperty(ref _horseList, value);
		}

		private LayoutState _listViewCurrentState;
		public LayoutState ListViewCurrentState
		{
			get => _listViewCurrentState;
			set => SetProperty(ref _listViewCurrentState, value);
		}
		#endregion

		#region Public methods
		public override async Task RefreshPageAsync()
		{
			try
			{
				// The list is reset first, so a failed load leaves it empty instead of showing the
				// previous horses.
				HorsesList = new List<HorseVM>();

				// Entries are sorted by key in descending order, so keys 3, 1 and 2 give the
				// horses in the order 3, 2, 1.
				Horse[] horses =
					(await _horseService.GetRecentHorses())
					.OrderByDescending(h => h.Key)
					.Select(h => h.Value)
					.ToArray();

				if (horses?.Any() ?? false)
				{
					HorsesList =
						horses
						.Select(horse =>
						{
							return new HorseVM(horse);
						})
						.ToList()
						?? new List<HorseVM>();
				}

				ListViewCurrentState = horses?.Any() ?? false ? LayoutState.None : LayoutState.Empty;
			}
			catch (Exception)
			{
				Device.BeginInvokeOnMainThread(
					() => Application.Current.MainPage.DisplayAlert("", "error_occurred".t(), "ok".t()));
			}
		}

		/// <summary>
		/// Selection d'un item -> Redirection vers la page de profil d'un cheval
		/// </summary>
		public void HorseSelected(Horse selectedHorse)
		{
			selectedHorse.LocationMethod = LocationMethodEnum.Search;
			_nativeNavigationService.GoToHorseProfileFormsPage(selectedHorse, HorseDocumentsOrigin.RecentHorses, HorseSelectionMethod.ByRecent, LocationMethodEnum.Search);
		}


		#endregion
	}
}
