using System;
using Xamarin.Forms;

namespace DorlaDex.Controls
{
    /// <summary>
    /// A date picker and a time picker side by side. DateTime stays null until the user picks a
    /// date or a time; from then on it holds the picked date plus the picked time of day.
    /// </summary>
    public class DateTimePicker : StackLayout
    {
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(
                nameof(DateTime),
                typeof(DateTime?),
                typeof(DateTimePicker),
                null,
                BindingMode.TwoWay,
                propertyChanged: DateTimeChanged);

        public DateTime? DateTime
        {
            get { return (DateTime?)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        readonly DatePicker _datePicker;
        readonly TimePicker _timePicker;
        /// <summary>
        /// Set while the pickers are being moved to a new DateTime, so their change events do not
        /// write a half-updated value back.
        /// </summary>
        bool _isSettingPickers;

        public DateTimePicker()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 10;

            _datePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaximumDate = System.DateTime.Today
            };
            _timePicker = new TimePicker();

            // Closing a picker counts as a choice, so today's date or the current time can be
            // kept as shown.
            _datePicker.DateSelected += (sender, e) => UpdateDateTime();
            _datePicker.Unfocused += (sender, e) => UpdateDateTime();
            _timePicker.Unfocused += (sender, e) => UpdateDateTime();
            _timePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    UpdateDateTime();
                }
            };

            Children.Add(_datePicker);
            Children.Add(_timePicker);
        }

        void UpdateDateTime()
        {
            if (_isSettingPickers)
                return;

            DateTime = _datePicker.Date.Date + _timePicker.Time;
        }

        static void DateTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is System.DateTime dateTime)
            {
                var picker = (DateTimePicker)bindable;
                picker._isSettingPickers = true;
                picker._datePicker.Date = dateTime.Date;
                picker._timePicker.Time = dateTime.TimeOfDay;
                picker._isSettingPickers = false;
            }
        }
    }
}
