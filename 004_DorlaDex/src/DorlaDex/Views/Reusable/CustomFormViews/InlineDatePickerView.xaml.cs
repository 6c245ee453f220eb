/*
 * Shows a date field as a text entry backed by a hidden date picker. When the entry gains focus,
 * focus is handed to the picker, and when the picker loses focus the chosen date is formatted into
 * the entry's text. Each setting is a bindable property, so a page can bind the label, the date,
 * the date range, the entry's look and a command. DatePickerDate is the source value and EntryText
 * is derived from it, but only when the picker loses focus, so setting DatePickerDate in code does
 * not refresh EntryText by itself.
 */
using DorlaDex.Views.Base;
using System;
using System.Windows.Input;
using Xamarin.Forms;
namespace DorlaDex.Views.Reusable.CustomFormViews
{
    public partial class InlineDatePickerView : BaseContentView
    {
        #region Properties
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        /// <summary>
        /// Nullable so the field can start with no date. Two-way so a date picked here flows back
        /// to the bound source.
        /// </summary>
        public static readonly BindableProperty DatePickerDateProperty = BindableProperty.Create(
            nameof(DatePickerDate),
            typeof(DateTime?),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public DateTime? DatePickerDate
        {
            get => (DateTime?)GetValue(DatePickerDateProperty);
            set => SetValue(DatePickerDateProperty, value);
        }

        /// <summary>
        /// No default is given, so both range bounds start as null until a page supplies them.
        /// </summary>
        public static readonly BindableProperty DatePickerMinimumDateProperty = BindableProperty.Create(
            nameof(DatePickerMinimumDate),
            typeof(DateTime?),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public DateTime? DatePickerMinimumDate
        {
            get => (DateTime?)GetValue(DatePickerMinimumDateProperty);
            set => SetValue(DatePickerMinimumDateProperty, value);
        }

        public static readonly BindableProperty DatePickerMaximumDateProperty = BindableProperty.Create(
            nameof(DatePickerMaximumDate),
            typeof(DateTime?),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public DateTime? DatePickerMaximumDate
        {
            get => (DateTime?)GetValue(DatePickerMaximumDateProperty);
            set => SetValue(DatePickerMaximumDateProperty, value);
        }

        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
            nameof(EntryText),
            typeof(string),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public string EntryText
        {
            get => (string)GetValue(EntryTextProperty);
            set => SetValue(EntryTextProperty, value);
        }

        public static readonly BindableProperty EntryTextAlignmentProperty = BindableProperty.Create(
                nameof(EntryTextAlignment),
                typeof(TextAlignment),
                typeof(InlineDatePickerView),
                defaultValue: TextAlignment.Start,
                defaultBindingMode: BindingMode.TwoWay);
        public TextAlignment EntryTextAlignment
        {
            get => (TextAlignment)GetValue(EntryTextAlignmentProperty);
            set => SetValue(EntryTextAlignmentProperty, value);
        }

        public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create(
            nameof(EntryPlaceholder),
            typeof(string),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public string EntryPlaceholder
        {
            get => (string)GetValue(EntryPlaceholderProperty);
            set => SetValue(EntryPlaceholderProperty, value);
        }

        public static readonly BindableProperty EntryPlaceholderColorProperty = BindableProperty.Create(
            nameof(EntryPlaceholderColor),
            typeof(Color),
            typeof(InlineDatePickerView),
            defaultValue: CustomColors.HorseAppTextColorGrey,
            defaultBindingMode: BindingMode.TwoWay);

        public Color EntryPlaceholderColor
        {
            get => (Color)GetValue(EntryPlaceholderColorProperty);
            set => SetValue(EntryPlaceholderColorProperty, value);
        }

        /// <summary>
        /// With no default value, this bool starts as false.
        /// </summary>
        public static readonly BindableProperty EntryIsEnabledProperty = BindableProperty.Create(
            nameof(EntryIsEnabled),
            typeof(bool),
            typeof(InlineDatePickerView),
            defaultBindingMode: BindingMode.TwoWay);
        public bool EntryIsEnabled
        {
            get => (bool)GetValue(EntryIsEnabledProperty);
            set => SetValue(EntryIsEnabledProperty, value);
        }

        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            nameof(TappedCommand),
            typeof(ICommand),
            typeof(InlineDatePickerView),
           defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// The extra Command notification runs only when this CLR setter is called. A binding
        /// writes through TappedCommandProperty directly and does not raise it.
        /// </summary>
        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set
            {
                SetValue(TappedCommandProperty, value);
                OnPropertyChanged("Command");
            }
        }

        /// <summary>
        /// Custom format passed to DateTime.ToString in UpdateEntryText. The default gives a
        /// four-digit year, a two-digit month and a two-digit day joined by hyphens. A change only
        /// shows in text produced after the next picker unfocus.
        /// </summary>
        public static readonly BindableProperty DateStringFormatProperty = BindableProperty.Create(
            nameof(DateStringFormat),
            typeof(string),
            typeof(InlineDatePickerView),
            defaultValue: "yyyy-MM-dd",
            defaultBindingMode: BindingMode.OneWay);
        public string DateStringFormat
        {
            get => (string)GetValue(DateStringFormatProperty);
            set => SetValue(DateStringFormatProperty, value);
        }

        #endregion
        #region Constructor
        public InlineDatePickerView()
        {
            InitializeComponent();
        }
        #endregion
        #region Methods
        /// <summary>
        /// This is the only place in the class that writes EntryText. Because EntryText binds
        /// two-way, the result also reaches any bound source.
        /// </summary>
        private void UpdateEntryText()
        {
            // A null date gives null text. Otherwise the date is formatted with DateStringFormat.
            EntryText = DatePickerDate is DateTime date ? date.ToString(DateStringFormat) : null;
        }
        #endregion
        #region EventHandlers
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            // Queued onto the main thread, so the focus swap runs after the current Focused event
            // finishes rather than inside it. Unfocusing the entry first means the entry does not
            // stay focused for typing, and the picker takes over input.
            Device.BeginInvokeOnMainThread(() =>
            {
                Entry.Unfocus();
                InvisibleDatePicker.Focus();
            });
        }

        private void DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Also queued onto the main thread. It reads whatever DatePickerDate holds when the
            // queued work runs, so the text reflects the picker's final value.
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateEntryText();
            });
        }
        #endregion
    }
}
