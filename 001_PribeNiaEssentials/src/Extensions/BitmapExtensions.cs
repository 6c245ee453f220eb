/*
 * Alignment and stretch modes for placing a bitmap inside a target area.
 */
using Xamarin.Forms;

using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;

namespace PribeNia.Essentials.Extensions
{
	public enum BitmapAlignment
	{
		Start,
		Center,
		End
	}

	public enum BitmapStretch
	{
		None,
		Fill,
		Uniform,
		UniformToFill,

        /// <summary>
        /// These are aliases with equal underlying values, so AspectFit == Uniform.
        /// </summary>
        AspectFit = Uniform,
        AspectFill = UniformToFill,
	}

}
