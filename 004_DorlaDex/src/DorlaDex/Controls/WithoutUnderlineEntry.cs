/*
 * Declares an internal Entry subclass that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace DorlaDex.Controls
{
    class WithoutUnderlineEntry : Entry
    {
        public WithoutUnderlineEntry()
        {
        }
    }
}
