/*
 * Phases of a touch gesture, and the handler signature that receives them with their arguments.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PribeNia.Essentials.Photo
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }

    internal delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
