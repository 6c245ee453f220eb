// Stand-in for Xamarin.Forms.Maps.Android's MapRenderer: a native Google map whose camera follows the Forms map's region, and whose
// camera, wherever it moved to, gives the Forms map its visible region.
using System.ComponentModel;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, global::Android.Views.View>
    {
        public MapRenderer(Context context) : base(context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;
            if (e.NewElement == null)
                return;
            if (Control == null)
            {
                // The native control is an empty Android view and the GoogleMap is built at once,
                // where the Xamarin.Forms.Maps renderer hosts a MapView and waits for its map to
                // be ready.
                SetNativeControl(new global::Android.Views.View(Context));
                NativeMap = new GoogleMap();
                NativeMap.CameraIdle += OnCameraIdle;
            }
            e.NewElement.PropertyChanged += OnElementPropertyChanged;
            MoveCamera(e.NewElement.LastMoveToRegion);
        }

        void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Map.LastMoveToRegion))
                MoveCamera(Element.LastMoveToRegion);
        }

        void OnCameraIdle(object sender, System.EventArgs e)
        {
            var bounds = NativeMap.VisibleBounds;
            Element?.SetVisibleRegion(new MapSpan(new Position((bounds.Southwest.Latitude + bounds.Northeast.Latitude) / 2, (bounds.Southwest.Longitude + bounds.Northeast.Longitude) / 2),
                bounds.Northeast.Latitude - bounds.Southwest.Latitude, bounds.Northeast.Longitude - bounds.Southwest.Longitude));
        }

        void MoveCamera(MapSpan span)
        {
            if (span == null)
                return;
            var bounds = new LatLngBounds.Builder()
                .Include(new LatLng(span.Center.Latitude - span.LatitudeDegrees / 2, span.Center.Longitude - span.LongitudeDegrees / 2))
                .Include(new LatLng(span.Center.Latitude + span.LatitudeDegrees / 2, span.Center.Longitude + span.LongitudeDegrees / 2))
                .Build();
            NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 0));
        }
    }
}
