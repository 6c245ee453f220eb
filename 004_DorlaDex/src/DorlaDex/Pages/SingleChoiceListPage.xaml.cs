/*
 * Shows a list of items sorted by text and grouped by each item's first character, and passes the
 * tapped item back to the caller through a callback. The constructor stores the items and
 * callback, then Init builds the groups on a background task. Init assigns ListItemsGrouped, whose
 * setter raises a property change so the bound list refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

using DorlaDex;
using DorlaDex.Pages.Base;

namespace DorlaDex.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SingleChoiceListPage : BasePage
	{
        private ObservableCollection<Grouping<String, SingleChoiceListItemModel>> _listItemsGrouped;
        private readonly List<SingleChoiceListItemModel> _items;
        private readonly Action<SingleChoiceListItemModel> _onItemSelected;

        public static string Tag
        {
            get { return "SingleChoiceListPage"; }
        }

        public ObservableCollection<Grouping<string, SingleChoiceListItemModel>> ListItemsGrouped
        {
            get { return _listItemsGrouped; }
            set
            {
                _listItemsGrouped = value;
                OnPropertyChanged("ListItemsGrouped");
            }
        }

        public Color HorseAppTextColor { get { return CustomColors.HorseAppTextColor;  } }

        public SingleChoiceListPage (List<SingleChoiceListItemModel> items, Action<SingleChoiceListItemModel> onItemSelected)
		{
			InitializeComponent ();

            _items = items;
            _onItemSelected = onItemSelected;
            
		    Init();
		}

	    private async void Init()
        {
            await Task.Run(() =>
            {
                // Sorting before grouping keeps items alphabetical within each group and orders
                // the groups by first appearance; for example "Bay", "Ash", "Apple" becomes group
                // "A" (Apple, Ash) and then group "B" (Bay).
                List<Grouping<String, SingleChoiceListItemModel>> data =
                    _items.OrderBy(item => item.Text).GroupBy(
                        item => item.SortKey,
                        (itemKey, itemGroup) => new Grouping<String, SingleChoiceListItemModel>(itemKey, itemGroup)
                    )
                    .ToList();

                // The setter runs on the worker thread, so the property-change notification is
                // raised from that thread.
                ListItemsGrouped = new ObservableCollection<Grouping<String, SingleChoiceListItemModel>>(data);
            });
        }


        void ListItemTapped(object sender, ItemTappedEventArgs eventArgs)
        {
            // The item is passed as null if it is not a SingleChoiceListItemModel.
            _onItemSelected?.Invoke(eventArgs.Item as SingleChoiceListItemModel);
        }
    }

    public class SingleChoiceListItemModel
    {
        public String Text { get; set; }
        public String Detail { get; set; }

        /// <summary>
        /// An empty Text throws IndexOutOfRangeException, and a null Text throws
        /// NullReferenceException; keys are case-sensitive, so "a" and "A" form separate groups.
        /// </summary>
        public String SortKey => Text[0].ToString();

        public SingleChoiceListItemModel(String title, String detail)
        {
            Text = title;
            Detail = detail;
        }
    }
}
