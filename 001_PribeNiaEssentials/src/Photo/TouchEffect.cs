/*
 * Lets shared code receive touch events from a platform effect, which raises them through
 * OnTouchAction.
 */
using Xamarin.Forms;

namespace PribeNia.Essentials.Photo
{
    class TouchEffect : RoutingEffect
    {
        /// <summary>
        /// Xamarin.Forms resolves the platform effect by this ID.
        /// </summary>
        public TouchEffect() : base("PribeNia.Essentials.TouchEffect")
        {

        }

        public bool Capture { set; get; }
        public event TouchActionEventHandler TouchAction;

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
