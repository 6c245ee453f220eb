/*
 * RoutingEffect resolved by its id string to a platform effect.
 */
using Xamarin.Forms;

namespace DorlaDex.Effects
{
    public class RoundBorderEffect : RoutingEffect
    {
        public RoundBorderEffect() : base("ObdeTix.RoundBorderEffect") { }
    }
}
