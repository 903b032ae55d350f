// Stand-in of Mono.Android (the Android host), written for this project: text, editable text and watchers.
using System;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence
    {
    }

    public interface IEditable : ICharSequence, ISpanned
    {
        void Clear();

        IEditable Append(string text);
    }

    /// <summary>Text laid out in lines.</summary>
    public partial class Layout : Java.Lang.Object
    {
        /// <summary>
        /// The line count is whatever the creator passes, and it never changes; Android's Layout
        /// works out its lines from the text and the width.
        /// </summary>
        internal Layout(ICharSequence text, int lineCount)
        {
            Text = text;
            LineCount = lineCount;
        }

        public ICharSequence Text { get; }

        public int LineCount { get; }
    }

    public interface ITextWatcher : IJavaObject
    {
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);

        void AfterTextChanged(IEditable s);
    }

    /// <summary>An editable text; a change goes through the owner (the EditText), which tells its watchers.</summary>
    public partial class Editable : Java.Lang.Object, IEditable
    {
        private readonly Action<string> _replace;

        internal Editable(string text, Action<string> replace)
        {
            Value = text ?? string.Empty;
            _replace = replace;
        }

        internal string Value { get; set; }

        public int Length() => Value.Length;

        public char CharAt(int index) => Value[index];

        /// <summary>
        /// Clear and Append do not change the text themselves. They pass the whole new string to
        /// the replace callback, which has to set Value. Android's Editable edits its own text in
        /// place.
        /// </summary>
        public void Clear() => _replace(string.Empty);

        public IEditable Append(string text)
        {
            _replace(Value + text);
            return this;
        }

        public override string ToString() => Value;
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        TextVariationVisiblePassword = 0x90,
        TextFlagCapSentences = 0x4000,
        TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000,
        NumberVariationPassword = 0x10,
        DatetimeVariationDate = 0x10
    }

    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(System.Collections.Generic.IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public System.Collections.Generic.IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }
}
