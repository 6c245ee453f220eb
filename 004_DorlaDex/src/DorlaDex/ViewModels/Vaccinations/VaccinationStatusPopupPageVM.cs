/*
 * Backs an informational popup that explains each vaccination status. Its texts are localized on
 * every read, and its single button closes the popup through the base class's ClosePopupFunction.
 */
using System;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Vaccinations
{
	public class VaccinationStatusPopupPageVM : BaseViewModel
	{
			public Command CloseButtonCommand =>
				new Command(Close);


			public string VaccinationInformativeLabelText => "vaccination_informative_text".t();
			public string PendingLabelText => "vaccination_status_pending_description".t();
			public string ValidatedLabelText => "vaccination_status_accepted_description".t();
			public string RefusedLabelText => "vaccination_status_refused_description".t();
			public string DraftLabelText => "vaccination_status_draft_description".t();

			public string CloseButtonText => "ok".t();

			/// <summary>
			/// Async void, so no caller waits for the popup to close or sees an exception from it.
			/// </summary>
			private async void Close() {
				await ClosePopupFunction.Invoke();
			}

	}
}
