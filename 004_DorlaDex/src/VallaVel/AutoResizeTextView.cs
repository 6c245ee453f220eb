using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace VallaVel
{
    /// <summary>
    /// A TextView whose text shrinks to fit its bounds, from its own size down to 8 sp.
    /// </summary>
    public class AutoResizeTextView : TextView
    {
        const int MinTextSizeSp = 8;

        public AutoResizeTextView(Context context) : base(context)
        {
            Initialize();
        }

        public AutoResizeTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public AutoResizeTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public AutoResizeTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Initialize()
        {
            // TextSize is in pixels; the bounds are given in sp.
            int maxTextSizeSp = Math.Max(MinTextSizeSp + 1, (int)(TextSize / Resources.DisplayMetrics.ScaledDensity));
            SetAutoSizeTextTypeUniformWithConfiguration(MinTextSizeSp, maxTextSizeSp, 1, (int)ComplexUnitType.Sp);
        }
    }
}
