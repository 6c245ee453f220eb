/*
 * An observable list of sanction view models that carries a header title, forming one titled
 * group.
 */
using System.Collections.ObjectModel;

namespace DorlaDex.ViewModels
{
	public class GroupedHorseHealthIrregularitiesModel : ObservableCollection<SanctionVM>
	{
		public string HeaderTitle { get; set; }

		public GroupedHorseHealthIrregularitiesModel(string headerTitle)
		{
			HeaderTitle = headerTitle;
		}
	}
}
