/*
 * Backs the page listing a horse's documents. RefreshPageAsync first refreshes the horse details
 * header, then fetches the documents and wraps each in a HorseDocumentVM. DocumentsCurrentState
 * moves from Loading to None or Empty for the state layout. Tapping a row opens that document's
 * parts page, passing on the origin and selection method fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Helpers;
using DalviZo;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.HorseDocuments
{
	public class HorseDocumentsPageVM : BaseViewModel
	{
		public Horse Horse;

		public HorseDetailsVM HorseDetailsVM
		{
			get => _horseDetailsVM;
			set => SetProperty(ref _horseDetailsVM, value);
		}

		private LayoutState _documentsCurrentState;

		public LayoutState DocumentsCurrentState
		{
			get => _documentsCurrentState;
			set => SetProperty(ref _documentsCurrentState, value);
		}


		private List<HorseDocumentVM> _horseDocuments = new List<HorseDocumentVM>();

		public List<HorseDocumentVM> HorseDocuments
		{
			get => _horseDocuments;
			set => SetProperty(ref _horseDocuments, value);
		}

		/// <summary>
		/// Every read of this property builds a new command. CanExecuteAsyncCommand gates it, and
		/// allowsMultipleExecutions false ignores taps while a run is in progress.
		/// </summary>
		public ICommand DocumentSelectedCommand =>
			new AsyncCommand<HorseDocumentVM>(
				DocumentSelected,
				canExecute: () => CanExecuteAsyncCommand,
				onException: null,
				continueOnCapturedContext: false,
				allowsMultipleExecutions: false
			);

		public string HorseDetailsTitle => "horse_details".t();
		public string DocumentsTitle => "documents".t();
		public string NoHorseDocumentLabelText => "no_documents".t();

		private string _entriesStatus;

		public string EntriesStatus
		{
			get => _entriesStatus;
			set => SetProperty(ref _entriesStatus, value);
		}

		private Color _entriesColor;

		public Color EntriesColor
		{
			get => _entriesColor;
			set => SetProperty(ref _entriesColor, value);
		}

		/// <summary>
		/// It is created before the constructor body runs, so HorseDetailsVM is already set when
		/// RefreshPageAsync first uses it.
		/// </summary>
		private HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(true);

		/// <summary>
		/// Passed negated as the last argument of GetHorseDocumentsAsync: the first load sends
		/// false and each later successful-refresh path sends true.
		/// </summary>
		private bool _isFirstLoad = true;

		private readonly HorseDocumentsOrigin _origin;
		private readonly HorseSelectionMethod _horseSelectionMethod;

		public HorseDocumentsPageVM(Horse horse, HorseDocumentsOrigin origin, HorseSelectionMethod horseSelectionMethod)
		{
			Horse = horse;
			_origin = origin;
			_horseSelectionMethod = horseSelectionMethod;
			// The indicator follows IsAssociated as passed in, and refreshes do not update it.
			NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
		}

		public override async Task RefreshPageAsync()
		{
			DocumentsCurrentState = LayoutState.Loading;

			await HorseDetailsVM.UpdateFromApi(Horse.HorseUid);

			var horseDocumentsResult = await _horseService.GetHorseDocumentsAsync(Horse, true, true, !_isFirstLoad);

			// The alert is posted without awaiting, so the method returns at once. _isFirstLoad
			// stays true, so the next attempt repeats the first-load request.
			if (!horseDocumentsResult.Success)
			{
				DocumentsCurrentState = LayoutState.Empty;

				Device.BeginInvokeOnMainThread(() => 
					Application.Current.MainPage.DisplayAlert(string.Empty, "unable_load_horse_documents".t(), "ok".t()));
				return;
			}

			var refreshedHorse = horseDocumentsResult.Result;					
			HorseDocuments = refreshedHorse.Documents.Select(doc => new HorseDocumentVM(doc)).ToList();
			// None hides the placeholder when at least one document exists, and an empty list
			// shows the Empty state.
			DocumentsCurrentState = HorseDocuments?.Any() == true ? LayoutState.None : LayoutState.Empty;
			_isFirstLoad = false;
		}

		/// <summary>
		/// Navigation runs synchronously, and a completed task is returned to fit the AsyncCommand
		/// delegate.
		/// </summary>
		private Task DocumentSelected(HorseDocumentVM documentVM)
		{
			_nativeNavigationService.ShowHorseDocumentParts(Horse, _origin, _horseSelectionMethod, documentVM.HorseDocument);
			return Task.CompletedTask;
		}
	}
}
