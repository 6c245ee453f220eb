/*
 * Vaccination status popup that loads its compiled XAML layout and binds it to a newly created
 * view model.
 */
using DorlaDex.ViewModels.Vaccinations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Popups.Vaccinations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VaccinationStatusPopupPage : BasePopup
	{
		public VaccinationStatusPopupPage() : base(false)
		{
			InitializeComponent();
			// Each popup instance gets its own view model, so no state is shared between
			// instances.
			BindingContext = new VaccinationStatusPopupPageVM();
		}
	}
}
