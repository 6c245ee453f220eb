/*
 * Builds the template for a list of dates: each item becomes a fixed-height label styled from that
 * item's own properties, and tapping it sends the item to the page view model's day command.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    public partial class TemperatureCheckDailyViewPage : Base.BasePage
    {
        private DataTemplate CreateDateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var dateLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HeightRequest = 30d,
                    MinimumHeightRequest = 30d
                };
                dateLabel.SetBinding(Label.TextProperty, "FormattedDate");
                dateLabel.SetBinding(Label.TextColorProperty, "LabelTextColor");
                dateLabel.SetBinding(Label.FontSizeProperty, "LabelFontSize");
                dateLabel.SetBinding(Label.FontAttributesProperty, "LabelFontAttributes");

                var dayTapGesture = new TapGestureRecognizer();
                // The command binds through the page rather than the label, because the label's
                // context is the date item, not the view model.
                dayTapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DayTappedCommand", source: xTemperatureCheckDailyViewPage));
                // "." passes the whole date item as the parameter.
                dayTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                dateLabel.GestureRecognizers.Add(dayTapGesture);

                return dateLabel;
            });
        }
    }
}
