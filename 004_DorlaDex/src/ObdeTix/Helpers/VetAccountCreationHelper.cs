/*
 * Backs a sectioned form for creating a vet account. A fixed section order and per-section item
 * lists let a list view ask for section counts, row counts and the item type at each (section,
 * row) position. The country and language pickers turn the lists loaded by the download methods
 * into single-choice items keyed by code, push a picker page, then pop it and return the matching
 * entry. CreateVetAccount submits CurrentPerson, which callers fill beforehand, and turns the
 * service's success and error callbacks into a Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalviZo;
using DorlaDex.Interfaces;
using DorlaDex.Pages;
using Xamarin.Forms;

namespace ObdeTix.Helpers
{
	public class VetAccountCreationHelper
	{
		public enum SectionType
		{
			PersonalInfo,
			VetInfo,
			SubmitButton
		}

		public enum ItemType
		{
			GenderCode,
			FirstName,
			LastName,
			DateOfBirth,
			Nationality,
			Language,
			CountryOfResidence,
			Email,
			Phone,
			VetSchoolUniversity,
			VetSchoolCountry,
			VetGraduationYear,
			VetLicensingBody,
			VetRegistrationNumber,
			SubmitButton
		}

		public List<Country> Countries;
		public List<Language> Languages;

		public readonly Person CurrentPerson;

		AccountService accountService;
		INativeNavigationService nativeNavigationService;

		/// <summary>
		/// Order fixes section indices: 0 is PersonalInfo, 1 is VetInfo, 2 is SubmitButton.
		/// </summary>
		readonly List<SectionType> sections;
		readonly Dictionary<SectionType, List<ItemType>> items;


		public VetAccountCreationHelper()
		{
			CurrentPerson = new Person();

			accountService = new AccountService(new AccountRepository());
			nativeNavigationService = DependencyService.Get<INativeNavigationService>();

			sections = new List<SectionType> {
				SectionType.PersonalInfo,
				SectionType.VetInfo,
				SectionType.SubmitButton
			};

			items = new Dictionary<SectionType, List<ItemType>>
			{
				{ SectionType.PersonalInfo, new List<ItemType>{ ItemType.GenderCode, ItemType.FirstName, ItemType.LastName, ItemType.DateOfBirth, ItemType.Nationality, ItemType.Language, ItemType.CountryOfResidence, ItemType.Email, ItemType.Phone } },
				{ SectionType.VetInfo, new List<ItemType>{ ItemType.VetSchoolUniversity, ItemType.VetSchoolCountry, ItemType.VetGraduationYear, ItemType.VetLicensingBody, ItemType.VetRegistrationNumber } },
				{ SectionType.SubmitButton, new List<ItemType>{ ItemType.SubmitButton } }
			};
		}

		public int NumberOfSections => sections?.Count ?? 0;

		/// <summary>
		/// Example: index 1 resolves to VetInfo and returns 5. An index outside 0..2 throws from
		/// the list indexer instead of returning 0.
		/// </summary>
		public int NumberOfItemsInSection(int sectionIndex)
		{
			SectionType? sectionType = GetSectionType(sectionIndex);
			return GetItemsInSection(sectionType)?.Count ?? 0;
		}

		public int GetSubmitButtonSectionIndex()
		{
			// Returns 2 with the current order, or -1 if SubmitButton were absent.
			return sections.FindIndex(section => section == SectionType.SubmitButton);
		}

		public SectionType? GetSectionType(int sectionIndex)
		{
			return sections?[sectionIndex];
		}

		public ItemType? GetItem(int sectionIndex, int itemIndex)
		{
			SectionType? sectionType = GetSectionType(sectionIndex);
			return GetItemsInSection(sectionType)?[itemIndex];
		}

		List<ItemType> GetItemsInSection(SectionType? sectionType)
		{
			// The empty list survives only for a null section type; a failed TryGetValue sets
			// items to null, which callers absorb with ?.
			List<ItemType> items = new List<ItemType>();
			if (sectionType.HasValue)
				this.items?.TryGetValue(sectionType.Value, out items);

			return items;
		}

		public void SelectCountry(Action<Country> onCountrySelected, string title)
		{
			// Until DownloadCountriesAsync succeeds, Countries is null and the page receives a
			// null list.
			var countryItems = Countries?.Select(country => new SingleChoiceListItemModel(country.Name, country.CodeNoc)).ToList();
			OpenSingleChoiceListPage(countryItems, item =>
			{
				// item.Detail holds the CodeNoc set above; no match gives null. The picker is
				// popped before the caller's callback runs.
				Country selectedCountry = Countries?.FirstOrDefault(country => country.CodeNoc == item.Detail);

				nativeNavigationService.PopPage(true);
				onCountrySelected?.Invoke(selectedCountry);
			}, title);
		}

		public void SelectLanguage(Action<Language> onLanguageSelected, string title)
		{
			var languageItems = Languages?.Select(language => new SingleChoiceListItemModel(language.Name, language.Code)).ToList();
			OpenSingleChoiceListPage(languageItems, item =>
			{
				Language selectedLanguage = Languages?.FirstOrDefault(language => language.Code == item.Detail);

				nativeNavigationService.PopPage(true);
				onLanguageSelected?.Invoke(selectedLanguage);
			}, title);
		}

		void OpenSingleChoiceListPage(List<SingleChoiceListItemModel> items, Action<SingleChoiceListItemModel> onItemSelected, string title)
		{
			nativeNavigationService.PushPage(new SingleChoiceListPage(items, onItemSelected), title, null, true, true);
		}

		public async Task<bool> DownloadCountriesAsync(CountriesService countriesService)
		{
			var taskResult = await countriesService.GetCountries();
			// A null result or Success false leaves Countries unchanged and returns false.
			if (taskResult?.Success == true)
			{
				Countries = taskResult.Result;
				return true;
			}

			return false;
		}

		public async Task<bool> DownloadLanguagesAsync(LanguagesService languagesService)
		{
			var taskResult = await languagesService.GetLanguages();
			if (taskResult?.Success == true)
			{
				Languages = taskResult.Result;
				return true;
			}

			return false;
		}

		public Country GetCountryFromCodeNoc(CountriesService countriesService, string countryCodeNoc)
		{
			return countriesService.GetCountryForCodeNoc(countryCodeNoc);
		}

		public Task<TaskResult> CreateVetAccount()
		{
			var tsc = new TaskCompletionSource<TaskResult>();

			// Success resolves Success = true; an error resolves Success = false carrying the
			// service's message.
			accountService.CreateVetAccount(CurrentPerson,
				onSuccess: () =>
				{
					tsc.SetResult(new TaskResult { Success = true });
				},
				onError: message =>
				{
					tsc.SetResult(new TaskResult { Success = false, Message = message });
				});

			return tsc.Task;
		}
	}
}
