/*
 * Builds the page's layout in code: a date strip above a refreshable horse list whose header holds
 * the filter, search and °F/°C switch, all bound by property name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DorlaDex;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using DorlaDex.Views;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DorlaDex.Pages
{
    public partial class TemperatureCheckDailyViewPage : BasePage
    {
        /// <summary>
        /// The page's own resources are checked for FontSizeDefault before the application's, and a
        /// missing or non-double value throws.
        /// </summary>
        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Binding("HorseAppTextColor") });
            Resources.Add(labelStyle);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("xTemperatureCheckDailyViewPage", this);
            if (StyleId == null)
            {
                StyleId = "xTemperatureCheckDailyViewPage";
            }
            xTemperatureCheckDailyViewPage = this;

            object fontSizeDefaultValue;
            if (!Resources.TryGetValue("FontSizeDefault", out fontSizeDefaultValue))
            {
                fontSizeDefaultValue = Application.Current.Resources["FontSizeDefault"];
            }
            var fontSizeDefault = (double)fontSizeDefaultValue;
            double switchScale = Device.RuntimePlatform == Device.iOS ? 0.7 : 1d;

            var rootGrid = new Grid { RowSpacing = 0d };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var showWithDetailsView = new ShowWithDetailsView();
            Grid.SetRow(showWithDetailsView, 0);
            showWithDetailsView.SetBinding(BindingContextProperty, new Binding("ShowWithDetailsViewVM"));
            rootGrid.Children.Add(showWithDetailsView);

            var separatorBox = new BoxView();
            Grid.SetRow(separatorBox, 1);
            separatorBox.SetBinding(BoxView.ColorProperty, new Binding("HorseAppPurple"));
            rootGrid.Children.Add(separatorBox);

            DatesListCollectionView = new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5d, 0d),
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    HorizontalItemSpacing = 7d,
                    SnapPointsType = SnapPointsType.Mandatory,
                    SnapPointsAlignment = SnapPointsAlignment.Center
                }
            };
            nameScope.RegisterName("DatesListCollectionView", DatesListCollectionView);
            if (DatesListCollectionView.StyleId == null)
            {
                DatesListCollectionView.StyleId = "DatesListCollectionView";
            }
            Grid.SetRow(DatesListCollectionView, 2);
            DatesListCollectionView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("DatesListSelectedItem"));
            DatesListCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("DatesListItemsSource"));
            DatesListCollectionView.ItemTemplate = CreateDateItemTemplate();
            rootGrid.Children.Add(DatesListCollectionView);

            var horsesListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsPullToRefreshEnabled = true,
                Margin = new Thickness(5d, 0d),
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true
            };
            Grid.SetRow(horsesListView, 3);
            horsesListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            horsesListView.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshPageCommand"));
            horsesListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("HorsesListItemsSource"));
            horsesListView.ItemTapped += OnListViewItemTapped;
            horsesListView.SetBinding(ListView.SeparatorColorProperty, new Binding("HorseAppPurple"));

            var headerGrid = new Grid { RowSpacing = 0d };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var filterLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(filterLayout, 0);
            var filterLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = fontSizeDefault
            };
            filterLabel.SetBinding(Label.TextProperty, new Binding("FilterLabelText"));
            filterLayout.Children.Add(filterLabel);
            var filterPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14d,
                ItemDisplayBinding = new Binding("DisplayName")
            };
            filterPicker.SetValue(iOSSpecific.Picker.UpdateModeProperty, iOSSpecific.UpdateMode.WhenFinished);
            filterPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("FilterPickerItemsSource"));
            filterPicker.SetBinding(Picker.SelectedIndexProperty, new Binding("FilterPickerSelectedIndex"));
            filterPicker.SelectedIndexChanged += OnFilterPickerSelectedIndexChanged;
            filterLayout.Children.Add(filterPicker);
            headerGrid.Children.Add(filterLayout);

            var checkedOutLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(checkedOutLayout, 1);
            var checkedOutLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = fontSizeDefault
            };
            checkedOutLabel.SetBinding(Label.TextProperty, new Binding("CheckedOutHorsesLabelText"));
            checkedOutLayout.Children.Add(checkedOutLabel);
            var checkedOutSwitch = new Switch();
            checkedOutSwitch.SetBinding(Switch.IsToggledProperty, new Binding("CheckedOutHorsesSwitchIsToggled"));
            checkedOutSwitch.SetBinding(Switch.OnColorProperty, new Binding("HorseAppTextColorGrey"));
            checkedOutSwitch.SetBinding(Switch.ThumbColorProperty, new Binding("HorseAppPurple"));
            checkedOutSwitch.Scale = switchScale;
            checkedOutLayout.Children.Add(checkedOutSwitch);
            headerGrid.Children.Add(checkedOutLayout);

            var searchGrid = new Grid { ColumnSpacing = 0d };
            Grid.SetRow(searchGrid, 2);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var searchBar = new SearchBar
            {
                Margin = new Thickness(-8d, 0d),
                HeightRequest = 30d
            };
            Grid.SetColumn(searchBar, 0);
            searchBar.SetBinding(SearchBar.PlaceholderProperty, new Binding("SearchBarPlaceholder"));
            searchBar.SetBinding(SearchBar.CancelButtonColorProperty, new Binding("HorseAppBlue"));
            searchBar.SetBinding(SearchBar.PlaceholderColorProperty, new Binding("HorseAppTextColorGrey"));
            searchBar.FontSize = 14d;
            searchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchBarText"));
            searchBar.TextChanged += OnSearchBarTextChanged;
            searchBar.SetBinding(SearchBar.TextColorProperty, new Binding("HorseAppTextColor"));
            searchGrid.Children.Add(searchBar);
            var numberOfResultsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0d, 0d, 5d, 0d),
                MaxLines = 1,
                FontSize = fontSizeDefault
            };
            Grid.SetColumn(numberOfResultsLabel, 1);
            numberOfResultsLabel.SetBinding(Label.TextProperty, new Binding("NumberOfResultsLabelText"));
            searchGrid.Children.Add(numberOfResultsLabel);
            headerGrid.Children.Add(searchGrid);

            var listHeaderGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0d,
                Margin = new Thickness(5d, 5d, 5d, 0d)
            };
            Grid.SetRow(listHeaderGrid, 3);
            listHeaderGrid.SetBinding(IsVisibleProperty, new Binding("HorsesListHeaderIsVisible"));
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });

            var horseHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = fontSizeDefault
            };
            Grid.SetColumn(horseHeaderLabel, 0);
            horseHeaderLabel.SetBinding(Label.TextProperty, new Binding("ListHeaderHorseText"));
            listHeaderGrid.Children.Add(horseHeaderLabel);

            var datesHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 2,
                FontSize = 12d
            };
            Grid.SetColumn(datesHeaderLabel, 1);
            datesHeaderLabel.SetBinding(Label.TextProperty, new Binding("ListHeaderDatesText"));
            listHeaderGrid.Children.Add(datesHeaderLabel);

            var temperaturesHeaderLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0d
            };
            Grid.SetColumn(temperaturesHeaderLayout, 2);
            var temperaturesHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12d
            };
            temperaturesHeaderLabel.SetBinding(Label.TextProperty, new Binding("ListHeaderTemperaturesText"));
            temperaturesHeaderLayout.Children.Add(temperaturesHeaderLabel);

            var temperatureUnitLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d
            };
            var fahrenheitLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "°F"
            };
            fahrenheitLabel.SetBinding(Label.TextColorProperty, new Binding("HorseAppTextColor"));
            fahrenheitLabel.FontSize = 14d;
            temperatureUnitLayout.Children.Add(fahrenheitLabel);
            var temperatureUnitSwitch = new Switch();
            temperatureUnitSwitch.SetBinding(Switch.IsToggledProperty, new Binding("TemperatureInCelcius"));
            temperatureUnitSwitch.SetBinding(Switch.OnColorProperty, new Binding("HorseAppTextColorGrey"));
            temperatureUnitSwitch.SetBinding(Switch.ThumbColorProperty, new Binding("HorseAppPurple"));
            temperatureUnitSwitch.Scale = switchScale;
            temperatureUnitLayout.Children.Add(temperatureUnitSwitch);
            var celsiusLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Text = "°C"
            };
            celsiusLabel.SetBinding(Label.TextColorProperty, new Binding("HorseAppTextColor"));
            celsiusLabel.FontSize = 14d;
            temperatureUnitLayout.Children.Add(celsiusLabel);
            temperaturesHeaderLayout.Children.Add(temperatureUnitLayout);
            listHeaderGrid.Children.Add(temperaturesHeaderLayout);
            headerGrid.Children.Add(listHeaderGrid);

            var emptyListLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10d, 5d, 10d, 10d),
                FontSize = fontSizeDefault
            };
            Grid.SetRow(emptyListLabel, 4);
            emptyListLabel.SetBinding(IsVisibleProperty, new Binding("EmptyListLabelIsVisible"));
            emptyListLabel.SetBinding(Label.TextProperty, new Binding("EmptyListLabelText"));
            headerGrid.Children.Add(emptyListLabel);

            horsesListView.Header = headerGrid;
            horsesListView.ItemTemplate = CreateTemperatureCheckItemTemplate();
            rootGrid.Children.Add(horsesListView);

            var keyboardView = new KeyboardViewForIos();
            Grid.SetRow(keyboardView, 4);
            rootGrid.Children.Add(keyboardView);

            Content = rootGrid;
        }
    }
}
