/*
 * Builds, in code, the row template a list uses to show one temperature check entry, plus a helper
 * that makes the labels each row is filled with. Each row is a two-row grid. It stacks horse name
 * over horse id, examination date over checkout date, fixed AM over PM captions, and the AM
 * temperature over the PM temperature. Every binding is a path resolved against the item set as
 * that row's binding context.
 */
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Pages
{
    public partial class TemperatureCheckDailyViewPage : BasePage
    {
		private static DataTemplate CreateTemperatureCheckItemTemplate ()
		{
			// The factory lambda runs each time a row is created, so every row gets its own grid
			// and labels instead of sharing views.
			return new DataTemplate (() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 2,
					Margin = new Thickness (0, 2, 0, 2),
					ColumnSpacing = 0
				};
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				// The star column takes whatever width is left after the fixed 70, 30 and 60
				// columns, 160 in all; a 360-wide row leaves 200 for the horse name and id.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (70) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });

				var horseNameLabel = CreateCellLabel ();
				// A dynamic resource is looked up by key at runtime and follows later changes to
				// FontSizeDefault, unlike the fixed size 12 set on the date and temperature
				// labels.
				horseNameLabel.SetDynamicResource (Label.FontSizeProperty, "FontSizeDefault");
				horseNameLabel.SetBinding (Label.TextProperty, "TemperatureCheckScannedHorse.HorseName");
				horseNameLabel.FontAttributes = FontAttributes.Bold;
				// Children.Add takes the column before the row, so (1, 1) further down places the
				// checkout date in column 1, row 1.
				grid.Children.Add (horseNameLabel, 0, 0);

				var horseIdLabel = CreateCellLabel ();
				horseIdLabel.SetDynamicResource (Label.FontSizeProperty, "FontSizeDefault");
				horseIdLabel.SetBinding (Label.TextProperty, "TemperatureCheckScannedHorse.HorseRendarioId");
				// Text color is bound to the item's HorseAppTextColorGrey property path, not read
				// from resources.
				horseIdLabel.SetBinding (Label.TextColorProperty, "HorseAppTextColorGrey");
				grid.Children.Add (horseIdLabel, 0, 1);

				var examinationDateLabel = CreateCellLabel ();
				examinationDateLabel.HorizontalTextAlignment = TextAlignment.Center;
				examinationDateLabel.SetBinding (Label.TextProperty, "ExaminationDateFormatted");
				examinationDateLabel.FontSize = 12;
				grid.Children.Add (examinationDateLabel, 1, 0);

				var checkoutDateLabel = CreateCellLabel ();
				checkoutDateLabel.HorizontalTextAlignment = TextAlignment.Center;
				checkoutDateLabel.SetBinding (Label.TextProperty, "CheckoutDateFormatted");
				checkoutDateLabel.FontSize = 12;
				grid.Children.Add (checkoutDateLabel, 1, 1);

				var amLabel = CreateCellLabel ();
				amLabel.HorizontalTextAlignment = TextAlignment.Center;
				amLabel.SetDynamicResource (Label.FontSizeProperty, "FontSizeDefault");
				// The AM and PM captions are constant text; only their color depends on the item.
				amLabel.Text = "AM";
				amLabel.SetBinding (Label.TextColorProperty, "HorseAppTextColorGrey");
				amLabel.FontAttributes = FontAttributes.Bold;
				grid.Children.Add (amLabel, 2, 0);

				var pmLabel = CreateCellLabel ();
				pmLabel.HorizontalTextAlignment = TextAlignment.Center;
				pmLabel.SetDynamicResource (Label.FontSizeProperty, "FontSizeDefault");
				pmLabel.Text = "PM";
				pmLabel.SetBinding (Label.TextColorProperty, "HorseAppTextColorGrey");
				pmLabel.FontAttributes = FontAttributes.Bold;
				grid.Children.Add (pmLabel, 2, 1);

				var temperatureAmLabel = CreateCellLabel ();
				// End alignment lines the temperature values up against the right edge of the last
				// column.
				temperatureAmLabel.HorizontalTextAlignment = TextAlignment.End;
				temperatureAmLabel.SetBinding (Label.TextProperty, "TemperatureAmFormatted");
				temperatureAmLabel.FontAttributes = FontAttributes.Bold;
				temperatureAmLabel.FontSize = 12;
				grid.Children.Add (temperatureAmLabel, 3, 0);

				var temperaturePmLabel = CreateCellLabel ();
				temperaturePmLabel.HorizontalTextAlignment = TextAlignment.End;
				temperaturePmLabel.SetBinding (Label.TextProperty, "TemperaturePmFormatted");
				temperaturePmLabel.FontAttributes = FontAttributes.Bold;
				temperaturePmLabel.FontSize = 12;
				grid.Children.Add (temperaturePmLabel, 3, 1);

				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// Each cell label fills its grid cell vertically and centers its text, so the two stacked
		/// lines in every column sit evenly within the row.
		/// </summary>
		private static Label CreateCellLabel ()
		{
			return new Label
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
		}
	}
}
