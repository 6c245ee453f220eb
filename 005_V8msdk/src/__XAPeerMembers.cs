using System;
using Java.Interop;

delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);

delegate void _JniMarshal_PPLIL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2);

delegate void _JniMarshal_PPLI_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);

delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);

delegate void _JniMarshal_PPLZ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);

/// <summary>
/// Example of the encoding: PPL_L takes environment, class and one reference handle, and returns a
/// reference handle.
/// </summary>
delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);

delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);

delegate void _JniMarshal_PPZL_V (IntPtr jnienv, IntPtr klass, bool p0, IntPtr p1);

delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);

delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);

delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);

delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
