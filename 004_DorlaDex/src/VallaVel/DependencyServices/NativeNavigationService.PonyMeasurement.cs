using System;
using DorlaDex;
using ObdeTix.Helpers;

namespace VallaVel.DependencyServices
{
    public partial class NativeNavigationService
    {
        /// <summary>
        /// The step after the measurement: the summary, from which the measurement is submitted.
        /// The submit page it opens reports success on the summary's request and is closed by it.
        /// </summary>
        private void ShowPonyMeasurementSummaryPage(HorseSelectionMethod horseSelectionMethod, PoneyMeasurementViewHolder viewHolder, Action<bool> overrideQuitHorseDetailsAction)
        {
            var ponyMeasurementSummaryPage = new PonyMeasurementSummaryPage(() =>
			{
				PopPage(true);
			},
			() => ShowPonyMeasurementSubmitPage(horseSelectionMethod, overrideQuitHorseDetailsAction),
			QuitPonyMeasurementSubmitPage,
			() => _ponyMeasurementSubmitPage.DisplaySuccess(),
			_ponyMeasurementHelper, viewHolder);

            PushPage(ponyMeasurementSummaryPage, viewHolder.HorseName, null, true, true);
        }
    }
}
