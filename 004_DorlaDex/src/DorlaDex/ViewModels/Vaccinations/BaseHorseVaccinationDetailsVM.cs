/*
 * Backs the vaccination detail screens for one horse: the horse lives inside a
 * HorseVaccinationService, and the page title comes from the form mode and the operation type. A
 * refresh reloads the horse card and keeps the vaccination aggregates that were already loaded.
 * FormDataModel collects the values entered in the vaccination form and merges the kept and newly
 * added photos into one list.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using DalviZo;
using System.Collections.Generic;
using System.Linq;
using DalviZo.Enums;
using ObdeTix.Enums;
using ObdeTix.Extensions;
using DalviZo.Services;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Vaccinations
{
	public class BaseHorseVaccinationDetailsVM : BaseViewModel
	{
		private LayoutState _horseDetailsViewState;
		public LayoutState HorseDetailsViewState
		{
			get { return _horseDetailsViewState; }
			set { SetProperty(ref _horseDetailsViewState, value); }
		}
		private HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(true);
		public HorseDetailsVM HorseDetailsVM
		{
			get { return _horseDetailsVM; }
			set { SetProperty(ref _horseDetailsVM, value); }
		}
		protected List<VaccineCourse> VaccineCourses;
		protected List<VaccineBrand> VaccineBrands;
		protected VaccinationFormMode CurrentFormMode;
		private HorseVaccinationOperationType _operationType;
		public HorseVaccinationOperationType OperationType
		{
			get { return _operationType; }
			// Raises a change notification only for VaccinationTitle, because the title text
			// depends on the operation type.
			set
			{
				_operationType = value;
				OnPropertyChanged(nameof(VaccinationTitle));
			}
		}
		protected HorseVaccinationService HorseVaccinationService;

		public string HorseDetailsTitle => "horse_details".t();
		public string VaccinationTitle
		{
			get
			{
				// Form modes other than Create and EditOrConsult produce a null title.
				switch (CurrentFormMode)
				{
					case VaccinationFormMode.Create:
						// In Create mode the suffix is "add new" only for AddNew; every other
						// operation type reads as updating history.
						return "vaccination".t() + " - " + (OperationType == HorseVaccinationOperationType.AddNew ? "add_new".t() : "update_history".t());
					case VaccinationFormMode.EditOrConsult:
						return "vaccination".t() + " - " + "vaccine_detail".t();
					default:
						return null;
				}
			}
		}

		public  BaseHorseVaccinationDetailsVM(Horse horse)
		{
			NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
			HorseVaccinationService = new HorseVaccinationService { CurrentHorse = horse };
		}

		public override async System.Threading.Tasks.Task RefreshPageAsync()
		{
			HorseDetailsViewState = LayoutState.Loading;
			HorseDetailsVM.LoadingState = LayoutState.Loading;
			await _vetExaminationService.GetHorseCard(HorseVaccinationService.CurrentHorse.HorseUid,
			(Horse horse) => {
				// The fetched horse replaces the whole CurrentHorse object, so the aggregates are
				// saved first and put back afterwards. This way the refresh carries them over
				// rather than taking them from the fetched horse.
				var aggregates = HorseVaccinationService.CurrentHorse.VaccinationAggregates;
				HorseVaccinationService.CurrentHorse = horse;
				HorseVaccinationService.CurrentHorse.VaccinationAggregates = aggregates;
				HorseDetailsVM.UpdateView(horse);
			}, 
			(apiError) => {
				// The error callback does its UI work on the main thread: it clears the inner
				// loader and shows the localized API message.
				Device.BeginInvokeOnMainThread(() =>
				{
					HorseDetailsVM.LoadingState = LayoutState.None;
					Application.Current.MainPage.DisplayAlert(string.Empty, apiError.LocalizedMessage, "ok".t());
				});
			});
			// The outer view leaves the loading state whether the load succeeded or failed.
			HorseDetailsViewState = LayoutState.None;
		}
	}

	public class FormDataModel
	{
		public Vaccine Vaccine;
		public VaccineCourse Course;
		public VaccineBrand Brand;
		public string OtherBrand;
		public string BatchNumber;
		public DateTime? AdministrationDate;
		public VaccinationStatusEnum? Status;
		public List<VaccinationPhoto> ExistingDocuments;
		public List<VaccinationPhoto> NewDocuments;

		public List<VaccinationPhoto> AllDocumentsBytes
		{
			// Returns a new list each time, with existing photos first and new ones after. Null or
			// empty lists are skipped, so it can be empty. For example, 2 existing and 1 new give
			// 3 items.
			get
			{
				var lst = new List<VaccinationPhoto>();
				if (ExistingDocuments?.Any() == true) lst.AddRange(ExistingDocuments);
				if (NewDocuments?.Any() == true) lst.AddRange(NewDocuments);
				return lst;
			}
		}

		public bool HasNewDocuments => NewDocuments?.Any() == true;
	}
}
