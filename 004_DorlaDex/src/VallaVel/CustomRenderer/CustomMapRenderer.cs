/*
 * Android map renderer that gives the shared CustomMap a ShowAllPins delegate. When shared code
 * invokes it, the native map camera is animated to fit every pin currently on the map.
 */
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using VallaVel.CustomRenderer;
using DorlaDex.Controls;
using DorlaDex.Pages;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DorlaDex.Controls.CustomMap), typeof(VallaVel.CustomRenderer.CustomMapRenderer))]
namespace VallaVel.CustomRenderer
{
	public class CustomMapRenderer : Xamarin.Forms.Maps.Android.MapRenderer
	{
		DorlaDex.Controls.CustomMap _customMap;

		public CustomMapRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
		{
			base.OnElementChanged(e);

			_customMap = (DorlaDex.Controls.CustomMap)Element;

			if (_customMap != null)
			{
				// Hands the cross-platform control a delegate into this renderer, so shared code
				// can trigger the native camera move without using Google Maps types.
				_customMap.ShowAllPins = ShowAllPins;
			}
		}

		void ShowAllPins()
		{
			LatLngBounds.Builder latLngBoundsBuilder = new LatLngBounds.Builder();
			_customMap.Pins.ToList().ForEach(pin => latLngBoundsBuilder.Include(new LatLng(pin.Position.Latitude, pin.Position.Longitude)));

			// Building bounds with no pins throws, so a map without pins keeps its camera.
			if (!_customMap.Pins.Any()) return;
			// The 200 is padding in pixels around the bounds, which keeps pins at the edge off the
			// map border; the call is skipped while NativeMap is null.
			NativeMap?.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(latLngBoundsBuilder.Build(), 200));
		}
	}
}
