/*
 * Wraps one scan result as a list row, copying the horse, its name and ID, document status,
 * temperature and flags when it is built. The properties raise no change notification, so a row
 * shows the scan as it was at construction.
 */
using ObdeTix.Enums;
using ObdeTix.Extensions;
using DalviZo;
using Xamarin.Forms;
using Plugin.Media.Abstractions;

namespace DorlaDex.ViewModels {
	public class ScannedHorseViewModel : BaseViewModel {
		public Horse Horse { get; set; }
		public string CompleteName { get; set; }
		public string RendarioId { get; set; }
		public DocumentStatus DocumentStatus { get; set; }
		public double? Temperature { get; set; }
		public bool IsIsolated { get; set; }
		public bool ShowTestRequired { get; set; }

		public string DocumentStatusName => DocumentStatus.GetShortName();
		public Color DocumentStatusColor => DocumentStatus.GetColor();
		public Color IsolatedColor => CustomColors.HorseAppRed;
		/// <summary>
		/// A missing temperature gives an empty number, in °C as in °F.
		/// </summary>
		public string TemperatureCelsius => $"{Temperature:0.0} °C";
		/// <summary>
		/// Fahrenheit is converted from the stored Celsius value, and a missing temperature still
		/// gives the unit alone.
		/// </summary>
		public string TemperatureFahrenheit => Temperature.HasValue ? $"{Temperature.Value.ToFahrenheit():0.0} °F" : " °F";

		public ScannedHorseViewModel(Scan scan) {
			Horse = scan.Horse;
			CompleteName = scan.Horse.Name;
			RendarioId = scan.Horse.RendarioId;
			DocumentStatus = scan.DocumentStatus.GetDocumentStatus();
			Temperature = scan.Temperature;
			// Missing isolation or test-required flags count as false.
			IsIsolated = scan.Isolation ?? false;
			ShowTestRequired = scan.ShowTestRequired ?? false;
		}
	}
}
