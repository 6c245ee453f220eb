/*
 * Popup page that shows a global message using the given AlertPageVM as its binding context.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace PribeNia.Essentials.GlobalMessage.Popups
{
	partial class AlertPage : PopupPage
    {
        public AlertPage(AlertPageVM alertPageVM)
        {
            InitializeComponent();

            BindingContext = alertPageVM;
        }
	}
}
