// Stands in for the Kotlin standard library and kotlinx.coroutines types the Kotlin-built SDK binding names.
using System;
using Android.Runtime;
using Java.Interop;

namespace Kotlin.Coroutines
{
	/// <summary>
	/// Declares no members here, unlike Kotlin's Continuation, which has context and resumeWith.
	/// </summary>
	[Register ("kotlin/coroutines/Continuation", DoNotGenerateAcw = true)]
	public interface IContinuation : IJavaObject, IJavaPeerable
	{
	}
}

namespace Kotlin.Jvm.Functions
{
	[Register ("kotlin/jvm/functions/Function0", DoNotGenerateAcw = true)]
	public interface IFunction0 : IJavaObject, IJavaPeerable
	{
		Java.Lang.Object Invoke ();
	}
}

namespace Kotlin.Jvm.Internal
{
	[Register ("kotlin/jvm/internal/DefaultConstructorMarker", DoNotGenerateAcw = true)]
	public sealed class DefaultConstructorMarker : Java.Lang.Object
	{
		DefaultConstructorMarker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace Xamarin.KotlinX.Coroutines.Flow
{
	[Register ("kotlinx/coroutines/flow/Flow", DoNotGenerateAcw = true)]
	public interface IFlow : IJavaObject, IJavaPeerable
	{
	}

	[Register ("kotlinx/coroutines/flow/SharedFlow", DoNotGenerateAcw = true)]
	public interface ISharedFlow : IFlow
	{
	}
}
