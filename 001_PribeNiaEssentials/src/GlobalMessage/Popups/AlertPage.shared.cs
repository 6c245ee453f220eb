/*
 * Popup page whose markup binds to the given view model.
 */
namespace PribeNia.Essentials.GlobalMessage.Popups
{
	public partial class AlertPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		internal AlertPage(AlertPageVM vm)
		{
			InitializeComponent();

			// Set after InitializeComponent, so the markup's bindings exist first.
			BindingContext = vm;
		}
    }
}
