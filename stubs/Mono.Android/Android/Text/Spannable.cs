// Stand-in of Mono.Android (the Android host), written for this project: spannable text keeps its spans (style,
// typeface and colour marks over ranges of the text); nothing draws them. Input filters change text before a text
// view takes it, as a length filter cuts what exceeds its length.
using System;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public partial class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string _text;
        private readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> _spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public SpannableString(string source)
        {
            _text = source ?? throw new NullPointerException();
        }

        /// <summary>The spans set on the text, in the order they were set.</summary>
        public IReadOnlyList<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans => _spans;

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end) throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            _spans.Add((what, start, end, flags));
        }

        public override string ToString() => _text;
    }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        /// <summary>What replaces source[start, end) in dest[dstart, dend): null keeps the source as it is.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = Max - ((dest?.Length() ?? 0) - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String(string.Empty);
            if (keep >= end - start) return null;
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }
}

namespace Android.Text.Style
{
    public partial class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style)
        {
            Style = style;
        }

        public Android.Graphics.TypefaceStyle Style { get; }
    }

    public partial class TypefaceSpan : Java.Lang.Object
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; }
    }

    public partial class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }
}

namespace Java.Lang
{
    public partial class NullPointerException : RuntimeException
    {
        public NullPointerException()
        {
        }
    }

    public partial class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message)
        {
        }
    }
}
