/*
 * Exposes the header's texts and colours as bindable properties and derives one more,
 * StatusIsVisible, from Status. StatusIsVisible is a plain computed property, so the StatusChanged
 * callback raises its change notice whenever Status changes, and that notice lets bindings to it
 * update.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    /// <summary>
    /// Title line above a section of a page, with an optional status on its right and an optional
    /// entries badge. Its BindingContext stays the page's, so the properties are bound by the page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseAppSectionHeaderView : Base.BaseContentView
    {
        #region Bindable Properties
        /// <summary>
        /// Has no change callback. Only Status needs one, because it alone feeds a derived
        /// property.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(HorseAppSectionHeaderView), null, BindingMode.OneWay);
        /// <summary>
        /// The status label shows only while Status holds text.
        /// </summary>
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(string), typeof(HorseAppSectionHeaderView), null, BindingMode.OneWay, null, StatusChanged);
        /// <summary>
        /// Status text defaults to the app text colour, and the entries text to grey.
        /// </summary>
        public static readonly BindableProperty StatusColorProperty = BindableProperty.Create(nameof(StatusColor), typeof(Color), typeof(HorseAppSectionHeaderView), CustomColors.HorseAppTextColor, BindingMode.OneWay);
        /// <summary>
        /// Defaults to false, while the status needs only its text to show.
        /// </summary>
        public static readonly BindableProperty ShowEntriesStatusProperty = BindableProperty.Create(nameof(ShowEntriesStatus), typeof(bool), typeof(HorseAppSectionHeaderView), false, BindingMode.OneWay);
        public static readonly BindableProperty EntriesStatusProperty = BindableProperty.Create(nameof(EntriesStatus), typeof(string), typeof(HorseAppSectionHeaderView), null, BindingMode.OneWay);
        public static readonly BindableProperty EntriesColorProperty = BindableProperty.Create(nameof(EntriesColor), typeof(Color), typeof(HorseAppSectionHeaderView), CustomColors.HorseAppGrey, BindingMode.OneWay);
        #endregion

        #region Properties
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Status { get => (string)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        public Color StatusColor { get => (Color)GetValue(StatusColorProperty); set => SetValue(StatusColorProperty, value); }
        public bool ShowEntriesStatus { get => (bool)GetValue(ShowEntriesStatusProperty); set => SetValue(ShowEntriesStatusProperty, value); }
        public string EntriesStatus { get => (string)GetValue(EntriesStatusProperty); set => SetValue(EntriesStatusProperty, value); }
        public Color EntriesColor { get => (Color)GetValue(EntriesColorProperty); set => SetValue(EntriesColorProperty, value); }

        /// <summary>
        /// Null, empty and whitespace-only Status all give false.
        /// </summary>
        public bool StatusIsVisible => !string.IsNullOrWhiteSpace(Status);
        #endregion

        public HorseAppSectionHeaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without this notice, a binding to StatusIsVisible would keep its first value, because
        /// the property has no bindable store of its own to signal a change.
        /// </summary>
        static void StatusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((HorseAppSectionHeaderView)bindable).OnPropertyChanged(nameof(StatusIsVisible));
        }
    }
}
