// Stand-in of Mono.Android (the Android host), written for this project: a text view keeps its text, hint and
// colours; setting its text tells the text watchers and the TextChanged handlers, as typing does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : View
    {
        private readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        private ICharSequence _text = new Java.Lang.String(string.Empty);
        private Editable _editable;
        private IInputFilter[] _filters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            if (attrs == null) return;
            var text = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "text");
            if (text != null) _text = new Java.Lang.String(AttributeSet.ToText(context, text));
            var hint = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "hint");
            if (hint != null) Hint = AttributeSet.ToText(context, hint);
            var color = AttributeSet.ToColor(context, attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "textColor"));
            if (color != null) SetTextColor(color.Value);
            InputType = InputTypeOf(attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "inputType"));
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Text
        {
            get => _text?.ToString() ?? string.Empty;
            set => SetText(new Java.Lang.String(value ?? string.Empty), BufferType.Normal);
        }

        public ICharSequence TextFormatted
        {
            get => _text;
            set => SetText(value, BufferType.Normal);
        }

        public string Hint { get; set; }

        public ICharSequence HintFormatted
        {
            get => Hint == null ? null : new Java.Lang.String(Hint);
            set => Hint = value?.ToString();
        }

        public ColorStateList TextColors { get; private set; } = ColorStateList.ValueOf(Color.Black);

        public int CurrentTextColor => TextColors.DefaultColor;

        public ColorStateList HintTextColors { get; private set; }

        public float TextSize { get; set; } = 14 * 2.625f;

        public Typeface Typeface { get; set; }

        public GravityFlags Gravity { get; set; }

        public virtual InputTypes InputType { get; set; }

        public int MaxLines { get; set; } = int.MaxValue;

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public string Error { get; set; }

        public ImeAction ImeOptions { get; set; }

        /// <summary>
        /// Counts newline-separated paragraphs; Android counts laid-out lines, wrapped ones
        /// included, and gives 0 before layout.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;

        /// <summary>The laid-out text: there once the view is on screen (attached); nothing wraps, so a line is a paragraph.</summary>
        public new Layout Layout => IsAttachedToWindow ? new Layout(TextFormatted, LineCount) : null;

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public enum BufferType
        {
            Normal,
            Spannable,
            Editable
        }

        public void SetText(string text, BufferType type) => SetText(new Java.Lang.String(text ?? string.Empty), type);

        public virtual void SetText(ICharSequence text, BufferType type)
        {
            text ??= new Java.Lang.String(string.Empty);
            foreach (var filter in _filters) text = filter.FilterFormatted(text, 0, text.Length(), new SpannableString(string.Empty), 0, 0) ?? text;
            var old = _text?.ToString() ?? string.Empty;
            var now = text.ToString();
            // Watchers and events fire only when the text really changes; Android calls them on
            // every SetText, even with the same text.
            var changed = old != now;
            if (changed)
            {
                foreach (var watcher in _watchers.ToArray()) watcher.BeforeTextChanged(_text, 0, old.Length, now.Length);
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, now.Length));
            }
            _text = text;
            if (_editable != null) _editable.Value = now;
            if (!changed) return;
            foreach (var watcher in _watchers.ToArray()) watcher.OnTextChanged(text, 0, old.Length, now.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
            var editable = EditableText;
            foreach (var watcher in _watchers.ToArray()) watcher.AfterTextChanged(editable);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        public void SetText(int resid) => Text = Resources.GetString(resid);

        /// <summary>
        /// Always gives an editable, created on first use; a plain TextView in Android returns null
        /// here, and only editable views have one.
        /// </summary>
        public IEditable EditableText => _editable ??= new Editable(Text, value => Text = value);

        public void SetHint(int resid) => Hint = Resources.GetString(resid);

        public void SetTextColor(Color color) => TextColors = ColorStateList.ValueOf(color);

        public void SetTextColor(ColorStateList colors) => TextColors = colors;

        public void SetHintTextColor(Color color) => HintTextColors = ColorStateList.ValueOf(color);

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public void SetTypeface(Typeface typeface, TypefaceStyle style) => Typeface = Typeface.Create(typeface, style);

        public void SetTypeface(Typeface typeface) => Typeface = typeface;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>
        /// Sets only the maximum; Android's SetLines fixes both the minimum and maximum line count.
        /// </summary>
        public void SetLines(int lines) => MaxLines = lines;

        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        public void SetError(string error, Drawable icon) => Error = error;

        /// <summary>The filters that text passes before the view takes it (typed or set).</summary>
        public void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        /// <summary>The keyboard's action key (Done, Search, Send) on this view.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            // Only raises EditorAction; Android also runs the default action (such as moving focus
            // on Next) when no handler reports it handled.
            var args = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, args);
        }

        private static InputTypes InputTypeOf(string value)
        {
            // A missing inputType means plain text here for every text view; Android leaves a
            // non-editable TextView at Null and gives text to EditText only.
            if (value == null) return InputTypes.ClassText;
            var type = InputTypes.Null;
            foreach (var part in value.Split('|'))
            {
                type |= part.Trim() switch
                {
                    "text" => InputTypes.ClassText,
                    "number" => InputTypes.ClassNumber,
                    "numberDecimal" => InputTypes.ClassNumber | InputTypes.NumberFlagDecimal,
                    "numberSigned" => InputTypes.ClassNumber | InputTypes.NumberFlagSigned,
                    "phone" => InputTypes.ClassPhone,
                    "textPassword" => InputTypes.ClassText | InputTypes.TextVariationPassword,
                    "numberPassword" => InputTypes.ClassNumber | InputTypes.NumberVariationPassword,
                    "textEmailAddress" => InputTypes.ClassText | InputTypes.TextVariationEmailAddress,
                    "textMultiLine" => InputTypes.ClassText | InputTypes.TextFlagMultiLine,
                    "textCapSentences" => InputTypes.ClassText | InputTypes.TextFlagCapSentences,
                    "date" => InputTypes.ClassDatetime | InputTypes.DatetimeVariationDate,
                    _ => InputTypes.Null
                };
            }
            return type;
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs, defStyleAttr)
        {
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        /// <summary>
        /// Any index is kept; Android throws IndexOutOfBoundsException when it lies outside the
        /// text.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = SelectionEnd = index;

        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public override void SetText(ICharSequence text, BufferType type)
        {
            base.SetText(text, type);
            // The cursor goes to the end; in Android SetText on an EditText places it at the
            // start.
            SelectionStart = SelectionEnd = Text.Length;
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.Text
{
    public static partial class TextUtils
    {
        public enum TruncateAt
        {
            None = -1,
            Start = 0,
            Middle = 1,
            End = 2,
            Marquee = 3
        }

        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;

        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

namespace Android.Views
{
    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Del = 67
    }
}

namespace Android.Graphics
{
    [Flags]
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public partial class Typeface : Java.Lang.Object
    {
        private Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public bool IsBold => Style.HasFlag(TypefaceStyle.Bold);

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

        /// <summary>
        /// A new object on every call; Android caches typefaces and returns the same instance for
        /// the same family and style, so reference checks differ.
        /// </summary>
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);

        /// <summary>
        /// No font is read: the path becomes the family name, and a missing asset does not fail as
        /// it does in Android.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
    }
}

namespace Android.Content.Res
{
    public partial class AssetManager : Java.Lang.Object
    {
    }
}
