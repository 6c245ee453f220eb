/*
 * Supplies the texts and the irregularities list for a popup warning that the horse has EHV1
 * irregularities. Its OK command awaits ClosePopupAndPopPageFunction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
	public class RequirementsViolationsPopupVM : BaseViewModel
	{
		#region Constructors

		public RequirementsViolationsPopupVM(VetExamAdditionalInformationVM vetExamAdditionalInformationVM)
		{
			// The list is the same reference as the one held by the source view model, not a copy.
			Irregularities = vetExamAdditionalInformationVM.Irregularities;
		}

		#endregion

		#region Properties

		public string HorseHasEhv1IrregularitiesTitleLabelText => "horse_has_ehv1_irregularities_title".t();
		public string HorseHasEhv1IrregularitiesConfirmationLabelText => "horse_has_ehv1_irregularities_confirmation".t();

		public List<string> Irregularities { get; private set; }

		public ICommand OkCommand => new Command(Ok);

		public string OkLabel => "ok".t();

		#endregion

		#region Public methods

		public async void Ok()
		{
			await ClosePopupAndPopPageFunction.Invoke();
		}

		#endregion
	}
}
