// Stand-in for Android.Text: spannable text with its spans (a clickable span can be clicked by the host), span styles and link movement.
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Text
{
    public enum SpanTypes { ExclusiveExclusive = 33 }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;
        readonly List<(Java.Lang.Object span, int start, int end)> spans = new List<(Java.Lang.Object, int, int)>();
        public SpannableString(string source) { text = source ?? ""; }
        public SpannableString(Java.Lang.ICharSequence source) : this(source?.ToString()) { }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            // Spans keep being added even when the same span object is set again, so it can be
            // listed twice, whereas Android moves an already attached span to the new range; the
            // flags are ignored.
            if (start < 0 || end > text.Length || start > end) throw new Java.Lang.RuntimeException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
            spans.Add((what, start, end));
        }

        /// <summary>The spans with the text each covers.</summary>
        public IEnumerable<(Java.Lang.Object span, string text)> Spans => spans.Select(s => (s.span, text.Substring(s.start, s.end - s.start)));
        public char CharAt(int index) => text[index];
        public int Length() => text.Length;
        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object { }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }
        public Color ForegroundColor { get; }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }

    public class UnderlineSpan : CharacterStyle { }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod { }
}
