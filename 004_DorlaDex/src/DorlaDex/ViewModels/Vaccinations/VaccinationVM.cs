/*
 * Turns one Vaccination into the display values for a list row: vaccine name, course name,
 * formatted administration date, creation-type icon, status icon and status tint. Every read uses
 * null-conditional access, so a null vaccination or a missing part gives null text instead of an
 * exception.
 */
using ObdeTix.Extensions;
using DalviZo;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Vaccinations
{
	public class VaccinationVM : BaseViewModel
	{

		#region Private fields
		private string _vaccineNameLabelText;
		private string _courseNameLabelText;
		private string _administrationDateLabelText;
		private string _creationTypeImageSource;
		private string _statusImageSource;
		private Color _statusImageTintColor;
		#endregion

		#region Public fields
		/// <summary>
		/// Kept so that a selected row can hand its source record back to the list page.
		/// </summary>
		public Vaccination Vaccination;
		#endregion

		#region Public properties
		public string VaccineNameLabelText {
			get => _vaccineNameLabelText;
			set => SetProperty(ref _vaccineNameLabelText, value);
		}

		public string CourseNameLabelText {
			get => _courseNameLabelText;
			set => SetProperty(ref _courseNameLabelText, value);
		}

		public string AdministrationDateLabelText {
			get => _administrationDateLabelText;
			set => SetProperty(ref _administrationDateLabelText, value);
		}

		public string CreationTypeImageSource {
			get => _creationTypeImageSource;
			set => SetProperty(ref _creationTypeImageSource, value);
		}

		public string StatusImageSource {
			get => _statusImageSource;
			set => SetProperty(ref _statusImageSource, value);
		}

		public Color StatusImageTintColor
		{
			get => _statusImageTintColor;
			set => SetProperty(ref _statusImageTintColor, value);
		}
		#endregion
		public VaccinationVM(Vaccination vaccination) {
			// Written to the backing field directly, so black is the default without raising a
			// change notification. A status, when present, replaces it below.
			_statusImageTintColor = Color.Black;

			this.Vaccination = vaccination;

			// A null vaccination, or one without the flag, is treated as not being history.
			var isHistory = vaccination?.IsHistory ?? false;

			VaccineNameLabelText = vaccination?.Vaccine?.Name;
			CourseNameLabelText = vaccination?.Course?.GetTranslatedName();
			AdministrationDateLabelText = vaccination?.AdministrationDate?.Formatted();

			// History entries get the update icon and all others get the vaccine icon.
			CreationTypeImageSource = isHistory ? "icon_update_black" : "ico_vaccine_black";
			StatusImageSource = vaccination?.Status?.PictoName();

			// The tint is converted only when a status exists. Without one, the row keeps black
			// and a null status icon.
			if (vaccination?.Status != null)
				StatusImageTintColor = vaccination.Status.Value.StatusNameXamFormsColor();
		}
	}
}
