/*
 * Forwards the filter picker, search bar and list tap events to the view model that the
 * constructor sets as binding context. Each handler casts BindingContext, so it must stay a
 * TemperatureCheckScannedHorsesPageVM.
 */
using System;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using DorlaDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperatureCheckScannedHorsesPage : BasePage
    {
        public TemperatureCheckScannedHorsesPage(TemperatureCheckScannedHorsesPageVM temperatureCheckScannedHorsesVM)
        {
            InitializeComponent();

            // Assigning here raises OnBindingContextChanged, which runs the popup wiring below.
            BindingContext = temperatureCheckScannedHorsesVM;
        }

        void OnFilterPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            ((TemperatureCheckScannedHorsesPageVM)BindingContext).OnFilterPickerSelectedIndexChanged();
        }

        void OnSearchBarTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ((TemperatureCheckScannedHorsesPageVM)BindingContext).OnSearchBarTextChanged();
        }

        void OnListViewItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            ((TemperatureCheckScannedHorsesPageVM)BindingContext).OnListViewItemTapped(e.Item);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null binding context would throw here when the property is read.
            FillViewModelWithPopupFunctions(((TemperatureCheckScannedHorsesPageVM)BindingContext).ShowWithDetailsViewVM);
        }
    }
}
