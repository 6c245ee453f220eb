/*
 * Backs the page where the user picks a vaccine type before opening that vaccine's form. The
 * picker lists every available vaccine, using its Code as the key and its Name as the shown value.
 * Next maps the picked key back to a vaccine type and pushes the matching form page. Cancel pops
 * the page. Both commands are rebuilt on each read and gated by the base class's
 * CanExecuteAsyncCommand.
 */
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo.Enums;
using DorlaDex.Pages.Vaccinations;
using DorlaDex.ViewModels.Reusable.CustomFormsVM;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

using CoreHorse = DalviZo.Horse;

namespace DorlaDex.ViewModels.Vaccinations
{
	public class HorseVaccinationTypePageVM : BaseHorseVaccinationDetailsVM {

			public InlinePickerVM VaccineTypePickerVM { get; set; }

			/// <summary>
			/// Starts true. It is cleared only while Next is being handled.
			/// </summary>
			private bool _nextButtonIsEnabled = true;
			public bool NextButtonIsEnabled {
				get => _nextButtonIsEnabled;
				set => SetProperty(ref _nextButtonIsEnabled, value);
			}

			private PickerItem _selectedVaccineTypePickerItem;

			public AsyncCommand CancelButtonCommand =>
				new AsyncCommand(Cancel, (_) => CanExecuteAsyncCommand);
			public AsyncCommand NextButtonCommand =>
				new AsyncCommand(ShowTheVetHorseVaccinationFormPage, (_) => CanExecuteAsyncCommand);

			/// <summary>
			/// The operation type is kept so that Next can tell the form whether it is updating
			/// history or adding a new vaccination.
			/// </summary>
			public HorseVaccinationTypePageVM(CoreHorse horse, HorseVaccinationOperationType operationType) : base(horse) {
				this.OperationType = operationType;

				// The selected item starts as the default vaccine and is handed to the picker,
				// whose selection Next reads.
				var selectedVaccineType = VaccineHelper.DefaultSelectedVaccine;
				this._selectedVaccineTypePickerItem = new PickerItem(VaccineExtensions.Vaccine(selectedVaccineType).Code,
					VaccineExtensions.Vaccine(selectedVaccineType).Name);

				// The picker title starts as the default vaccine's name. No tap command and no
				// selection callback are given, so a selection only takes effect when Next reads
				// PickerSelectedItem.
				this.VaccineTypePickerVM = new InlinePickerVM(
					labelText: "type".t(),
					pickerTitle: VaccineExtensions.Vaccine(selectedVaccineType).Name,
					pickerTitleColor: CustomColors.HorseAppTextColor,
					pickerItemsSource: VaccineHelper.AvailableVaccines.Select(vaccineType => new PickerItem(VaccineExtensions.Vaccine(vaccineType).Code, VaccineExtensions.Vaccine(vaccineType).Name)).ToList(),
					pickerSelectedItem: this._selectedVaccineTypePickerItem,
					tappedCommand: null,
					pickerHorizontalTextAlignment: TextAlignment.End,
					onSelectedIndexChanged: null
				);
			}

			private Task Cancel() {
				this._nativeNavigationService.PopPage();
				return Task.CompletedTask;
			}

			/// <summary>
			/// Disables Next, navigates, and then enables it again. The returned task finishes only
			/// after a further 500 ms delay.
			/// </summary>
			private async Task ShowTheVetHorseVaccinationFormPage() {
				NextButtonIsEnabled = false;

				// First throws InvalidOperationException when no available vaccine has a Code
				// equal to the selected key. A null selection fails before any comparison is made.
				var selectedVaccineType = VaccineHelper.AvailableVaccines.First(vaccine =>
					this.VaccineTypePickerVM.PickerSelectedItem.Key == VaccineExtensions.Vaccine(vaccine).Code);

				switch (selectedVaccineType) {
					// The horse comes from the service's CurrentHorse, not from the constructor
					// argument. The boolean tells the form whether the operation is an Update.
					case VaccineType.Influenza:
						this._nativeNavigationService.PushPage(new HorseVaccinationInfluenzaPage(HorseVaccinationService.CurrentHorse, OperationType == HorseVaccinationOperationType.Update), HorseVaccinationService.CurrentHorse.Name);
						break;
					// No page is pushed for this type, so Next only toggles the button.
					case VaccineType.Vacc2:
						break;
				}

				NextButtonIsEnabled = true;
				await Task.Delay(500);
			}
	}
}
