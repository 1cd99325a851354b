// Stand-in for Mono.Android's Android.Text (text change event args, IEditable, SpannableString, spans, link movement):
// styled text keeps its plain characters; spans are kept so that a clickable span can be tapped.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Text
{
    public interface IEditable : Java.Lang.ICharSequence
    {
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    /// <summary>Text with spans; its string is the plain text.</summary>
    public class SpannableString : Java.Lang.Object, IEditable
    {
        readonly string text;

        public SpannableString(string source)
        {
            text = source ?? string.Empty;
        }

        public SpannableString(Java.Lang.ICharSequence source) : this(source?.ToString())
        {
        }

        /// <summary>The spans set, with their ranges.</summary>
        public List<(Java.Lang.Object Span, int Start, int End)> Spans { get; } = new();

        /// <summary>
        /// Flags are ignored and the range is not checked, and setting the same span again adds a
        /// second entry. Android instead moves the existing span and throws for a range past the
        /// text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));

        public override string ToString() => text;
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Text.Style
{
    public class CharacterStyle : Java.Lang.Object
    {
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        /// <summary>
        /// Drops the colour, which Android's span keeps and draws.
        /// </summary>
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
        }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style)
        {
        }
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(Android.Views.View widget);
    }
}
