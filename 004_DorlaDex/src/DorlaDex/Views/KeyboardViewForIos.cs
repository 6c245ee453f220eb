/*
 * Defines a Xamarin.Forms Grid subclass whose constructor adds no rows, columns, children or
 * settings.
 */
using Xamarin.Forms;

namespace DorlaDex.Views
{
    public class KeyboardViewForIos : Grid
    {
        public KeyboardViewForIos()
        {

        }

    }
}
