/*
 * Map subclass exposing a public ShowAllPins delegate that other code can assign and invoke.
 */
using System;
using Xamarin.Forms.Maps;

namespace DorlaDex.Controls
{
    public class CustomMap : Map
    {
        public Action ShowAllPins;

        public CustomMap() : base()
        {

        }
    }
}
