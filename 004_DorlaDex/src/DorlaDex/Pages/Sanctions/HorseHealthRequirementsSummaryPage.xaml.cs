/*
 * Compiled XAML page whose display is bound to a view model supplied by its caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;

namespace DorlaDex.Pages.Sanctions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HorseHealthRequirementsSummaryPage : BasePage
	{
		public HorseHealthRequirementsSummaryPage(HorseHealthRequirementsSummaryPageVM viewModel)
		{
			InitializeComponent();
			// Set after InitializeComponent so the XAML bindings resolve against this view model.
			BindingContext = viewModel;
		}
    }
}
