// Stand-in for XamForms.Controls.Calendar: a month calendar whose date buttons select a date and run DateCommand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamForms.Controls
{
    /// <summary>One horizontal band of a special date's background.</summary>
    public class Pattern
    {
        public float WidthPercent { get; set; }
        public float HightPercent { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>A special date's background made of Pattern bands laid out in Columns.</summary>
    public class BackgroundPattern
    {
        public BackgroundPattern(int columns) => Columns = columns;

        public int Columns { get; }
        public List<Pattern> Pattern { get; set; }
    }

    public class SpecialDate
    {
        public SpecialDate(DateTime date) => Date = date;

        public DateTime Date { get; set; }
        public bool Selectable { get; set; }
        public Color BorderColor { get; set; }
        public Color BackgroundColor { get; set; }
        public int BorderWidth { get; set; }
        public BackgroundPattern BackgroundPattern { get; set; }
    }

    /// <summary>A date of the month grid; a special date's background bands are drawn behind its number.</summary>
    public class CalendarButton : Button
    {
        /// <summary>
        /// Nothing in this stub paints these bands; the property only keeps what Render assigns,
        /// whereas the library's Android renderer draws them behind the date's number.
        /// </summary>
        public BackgroundPattern BackgroundPattern { get; set; }
    }

    public class Calendar : ContentView
    {
        static BindableProperty Property<T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, typeof(T), typeof(Calendar), defaultValue, mode, propertyChanged: (b, o, n) => ((Calendar)b).Render());

        public static readonly BindableProperty StartDayProperty = Property(nameof(StartDay), DayOfWeek.Sunday);
        public static readonly BindableProperty MinDateProperty = Property<DateTime?>(nameof(MinDate));
        public static readonly BindableProperty MaxDateProperty = Property<DateTime?>(nameof(MaxDate));
        public static readonly BindableProperty BorderColorProperty = Property(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty DatesFontSizeProperty = Property(nameof(DatesFontSize), 14d);
        /// <summary>
        /// Stored, and a change re-renders, but Render never reads it: this stub has no week-number
        /// column, while the library can show week numbers in this font size.
        /// </summary>
        public static readonly BindableProperty NumberOfWeekFontSizeProperty = Property(nameof(NumberOfWeekFontSize), 14d);
        public static readonly BindableProperty WeekdaysFontSizeProperty = Property(nameof(WeekdaysFontSize), 14d);
        public static readonly BindableProperty DatesTextColorProperty = Property(nameof(DatesTextColor), Color.Black);
        public static readonly BindableProperty DatesTextColorOutsideMonthProperty = Property(nameof(DatesTextColorOutsideMonth), Color.Gray);
        public static readonly BindableProperty SelectedBorderColorProperty = Property(nameof(SelectedBorderColor), Color.Black);
        public static readonly BindableProperty SelectedBorderWidthProperty = Property(nameof(SelectedBorderWidth), 2);
        public static readonly BindableProperty SelectedFontSizeProperty = Property(nameof(SelectedFontSize), 14d);
        public static readonly BindableProperty TitleLabelTextColorProperty = Property(nameof(TitleLabelTextColor), Color.Black);
        public static readonly BindableProperty TitleLeftArrowTextColorProperty = Property(nameof(TitleLeftArrowTextColor), Color.Black);
        public static readonly BindableProperty TitleRightArrowTextColorProperty = Property(nameof(TitleRightArrowTextColor), Color.Black);
        public static readonly BindableProperty DisabledTextColorProperty = Property(nameof(DisabledTextColor), Color.Gray);
        public static readonly BindableProperty DisabledBackgroundColorProperty = Property(nameof(DisabledBackgroundColor), Color.Default);
        public static readonly BindableProperty DisabledBorderColorProperty = Property(nameof(DisabledBorderColor), Color.Default);
        public static readonly BindableProperty DisabledFontSizeProperty = Property(nameof(DisabledFontSize), 14d);
        public static readonly BindableProperty SpecialDatesProperty = Property<ICollection<SpecialDate>>(nameof(SpecialDates));
        public static readonly BindableProperty DateCommandProperty = Property<ICommand>(nameof(DateCommand));

        /// <summary>The month shown follows a newly selected date.</summary>
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar),
            null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth((DateTime?)n ?? ((Calendar)b)._month));

        public DayOfWeek StartDay { get => (DayOfWeek)GetValue(StartDayProperty); set => SetValue(StartDayProperty, value); }
        public DateTime? MinDate { get => (DateTime?)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime? MaxDate { get => (DateTime?)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double DatesFontSize { get => (double)GetValue(DatesFontSizeProperty); set => SetValue(DatesFontSizeProperty, value); }
        public double NumberOfWeekFontSize { get => (double)GetValue(NumberOfWeekFontSizeProperty); set => SetValue(NumberOfWeekFontSizeProperty, value); }
        public double WeekdaysFontSize { get => (double)GetValue(WeekdaysFontSizeProperty); set => SetValue(WeekdaysFontSizeProperty, value); }
        public Color DatesTextColor { get => (Color)GetValue(DatesTextColorProperty); set => SetValue(DatesTextColorProperty, value); }
        public Color DatesTextColorOutsideMonth { get => (Color)GetValue(DatesTextColorOutsideMonthProperty); set => SetValue(DatesTextColorOutsideMonthProperty, value); }
        public Color SelectedBorderColor { get => (Color)GetValue(SelectedBorderColorProperty); set => SetValue(SelectedBorderColorProperty, value); }
        public int SelectedBorderWidth { get => (int)GetValue(SelectedBorderWidthProperty); set => SetValue(SelectedBorderWidthProperty, value); }
        public double SelectedFontSize { get => (double)GetValue(SelectedFontSizeProperty); set => SetValue(SelectedFontSizeProperty, value); }
        public Color TitleLabelTextColor { get => (Color)GetValue(TitleLabelTextColorProperty); set => SetValue(TitleLabelTextColorProperty, value); }
        public Color TitleLeftArrowTextColor { get => (Color)GetValue(TitleLeftArrowTextColorProperty); set => SetValue(TitleLeftArrowTextColorProperty, value); }
        public Color TitleRightArrowTextColor { get => (Color)GetValue(TitleRightArrowTextColorProperty); set => SetValue(TitleRightArrowTextColorProperty, value); }
        public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
        public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
        public Color DisabledBorderColor { get => (Color)GetValue(DisabledBorderColorProperty); set => SetValue(DisabledBorderColorProperty, value); }
        public double DisabledFontSize { get => (double)GetValue(DisabledFontSizeProperty); set => SetValue(DisabledFontSizeProperty, value); }
        public ICollection<SpecialDate> SpecialDates { get => (ICollection<SpecialDate>)GetValue(SpecialDatesProperty); set => SetValue(SpecialDatesProperty, value); }
        public ICommand DateCommand { get => (ICommand)GetValue(DateCommandProperty); set => SetValue(DateCommandProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }

        public Button TitleLeftArrow { get; }
        public Button TitleRightArrow { get; }

        readonly Label _title = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        readonly Label[] _weekdays = new Label[7];
        readonly CalendarButton[] _dates = new CalendarButton[42];
        DateTime _month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public Calendar()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            TitleLeftArrow = new Button { Text = "<" };
            TitleLeftArrow.Clicked += (s, e) => ShowMonth(_month.AddMonths(-1));
            TitleRightArrow = new Button { Text = ">" };
            TitleRightArrow.Clicked += (s, e) => ShowMonth(_month.AddMonths(1));
            grid.Children.Add(TitleLeftArrow, 0, 0);
            grid.Children.Add(_title, 1, 0);
            Grid.SetColumnSpan(_title, 5);
            grid.Children.Add(TitleRightArrow, 6, 0);
            for (int column = 0; column < 7; column++)
                grid.Children.Add(_weekdays[column] = new Label { HorizontalTextAlignment = TextAlignment.Center }, column, 1);
            for (int i = 0; i < _dates.Length; i++)
            {
                var button = _dates[i] = new CalendarButton();
                button.Clicked += (s, e) => OnDateTapped((DateTime)button.CommandParameter);
                grid.Children.Add(button, i % 7, 2 + i / 7);
            }
            Content = grid;
            Render();
        }

        void ShowMonth(DateTime date)
        {
            _month = new DateTime(date.Year, date.Month, 1);
            Render();
        }

        void OnDateTapped(DateTime date)
        {
            SelectedDate = date;
            if (DateCommand?.CanExecute(date) ?? false)
                DateCommand.Execute(date);
        }

        /// <summary>Lays out the shown month: six weeks from StartDay, each date styled by month, range, special date and selection.</summary>
        void Render()
        {
            if (_dates[_dates.Length - 1] == null)
                return;
            var culture = CultureInfo.CurrentCulture;
            _title.Text = _month.ToString("MMMM yyyy", culture);
            _title.TextColor = TitleLabelTextColor;
            TitleLeftArrow.TextColor = TitleLeftArrowTextColor;
            TitleRightArrow.TextColor = TitleRightArrowTextColor;
            for (int column = 0; column < 7; column++)
            {
                _weekdays[column].Text = culture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)StartDay + column) % 7));
                _weekdays[column].FontSize = WeekdaysFontSize;
            }

            var first = _month.AddDays(-(((int)_month.DayOfWeek - (int)StartDay + 7) % 7));
            for (int i = 0; i < _dates.Length; i++)
            {
                var date = first.AddDays(i);
                var button = _dates[i];
                var special = SpecialDates?.FirstOrDefault(d => d.Date.Date == date);
                bool inRange = (MinDate == null || date >= MinDate.Value.Date) && (MaxDate == null || date <= MaxDate.Value.Date);
                bool enabled = inRange && (special?.Selectable ?? true);
                bool selected = SelectedDate?.Date == date;

                button.Text = date.Day.ToString(culture);
                button.CommandParameter = date;
                button.IsEnabled = enabled;
                button.TextColor = !enabled ? DisabledTextColor : date.Month == _month.Month ? DatesTextColor : DatesTextColorOutsideMonth;
                button.BackgroundColor = !enabled ? DisabledBackgroundColor : special?.BackgroundColor ?? Color.Default;
                button.BackgroundPattern = enabled ? special?.BackgroundPattern : null;
                button.BorderColor = selected ? SelectedBorderColor : !enabled ? DisabledBorderColor : special?.BorderColor ?? BorderColor;
                button.BorderWidth = selected ? SelectedBorderWidth : special?.BorderWidth ?? 0;
                button.FontSize = selected ? SelectedFontSize : !enabled ? DisabledFontSize : DatesFontSize;
            }
        }
    }
}

namespace XamForms.Controls.Droid
{
    public static class Calendar
    {
        /// <summary>Called at start-up so the control's assembly is loaded; the Forms control needs no native renderer here.</summary>
        public static void Init()
        {
        }
    }
}
