/*
 * Turns one sanction into display strings. These are a venue line built from name, country and
 * show dates, the formatted arrival, leave and sanction dates, the level, and the translated
 * reasons. A null sanction or show gives empty placeholders or null values rather than an
 * exception.
 */
using System.Linq;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using System.Collections.Generic;

namespace DorlaDex.ViewModels
{
	public class SanctionVM : BaseViewModel
	{
		private string _venueDisplayNameLabelText;
		private string _arrivalDateLabelText;
		private string _leaveDateLabelText;
		private string _sanctionDateLabelText;
		private string _levelLabelText;
		private List<string> _reasons;

		public string VenueDisplayNameLabelText
		{
			get => _venueDisplayNameLabelText;
			set => SetProperty(ref _venueDisplayNameLabelText, value);
		}

		public string ArrivalDateLabelText
		{
			get => _arrivalDateLabelText;
			set => SetProperty(ref _arrivalDateLabelText, value);
		}

		public string LeaveDateLabelText
		{
			get => _leaveDateLabelText;
			set => SetProperty(ref _leaveDateLabelText, value);
		}

		public string SanctionDateLabelText
		{
			get => _sanctionDateLabelText;
			set => SetProperty(ref _sanctionDateLabelText, value);
		}

		public string LevelLabelText
		{
			get => _levelLabelText;
			set => SetProperty(ref _levelLabelText, value);
		}

		public List<string> Reasons
		{
			get => _reasons;
			set => SetProperty(ref _reasons, value);
		}

		public SanctionVM(Sanction sanction)
		{
			var show = sanction?.Show;

			VenueDisplayNameLabelText = show?.VenueName;
			// Parts are appended in order, so venue V in country C from date S to date E reads "V
			// (C)-S-E", and a missing part is simply skipped.
			if (show?.CountryNoc != null) VenueDisplayNameLabelText += $" ({show.CountryNoc})";
			if (show?.ShowDateStart.HasValue == true)
				VenueDisplayNameLabelText += "-" + show?.ShowDateStart.GetValueOrDefault().Formatted(DateTimeFormatStyleEnum.DefaultDateOnly);
			if (show?.ShowDateEnd.HasValue == true)
				VenueDisplayNameLabelText += "-" + show?.ShowDateEnd.GetValueOrDefault().Formatted(DateTimeFormatStyleEnum.DefaultDateOnly);

			// Each translated template receives the date as its argument, and a missing date fills
			// the placeholder with an empty string.
			ArrivalDateLabelText = string.Format("health_req_arrival_date".t(), sanction?.ArrivalDate?.Formatted(DateTimeFormatStyleEnum.DefaultDateOnly));
			LeaveDateLabelText = string.Format("health_req_leave_date".t(), sanction?.LeaveDate?.Formatted(DateTimeFormatStyleEnum.DefaultDateOnly));
			SanctionDateLabelText = string.Format("health_req_sanction_date".t(), sanction?.SanctionDate?.Formatted(DateTimeFormatStyleEnum.DefaultDateOnly));
			LevelLabelText = string.Format("level".t(), sanction?.Level);

			// Each reason is itself used as a translation key; when there are no reasons the list
			// is null, not empty.
			Reasons = sanction?.Reasons?.Select(reason => reason.t())?.ToList();
		}
	}
}
