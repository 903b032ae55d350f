// Stand-in of Mono.Android (the Android host), written for this project: a view keeps its state (id, tag,
// visibility, enabled, background, layout params, listeners) and fires its listeners when the code or the
// host acts on it (PerformClick, PerformLongClick). Nothing is measured or drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private Dictionary<int, Java.Lang.Object> _keyedTags;
        private ViewStates _visibility = ViewStates.Visible;
        private bool _enabled = true;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
            if (attrs == null) return;
            Id = attrs.GetAttributeResourceValue(AttributeSet.AndroidNamespace, "id", NoId);
            var visibility = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "visibility");
            if (visibility != null) _visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            _enabled = attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "enabled", true);
            Clickable = attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "clickable", false);
            var tag = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "tag");
            if (tag != null) Tag = tag;
            var contentDescription = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "contentDescription");
            if (contentDescription != null) ContentDescription = contentDescription;
            var background = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "background");
            if (background != null) Background = AttributeSet.ToDrawable(context, background);
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; private set; }

        public Resources Resources => Context?.Resources ?? Resources.App;

        public virtual int Id { get; set; } = NoId;

        public Java.Lang.Object Tag { get; set; }

        public string ContentDescription { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent) view = parent;
                return view;
            }
        }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value) return;
                _visibility = value;
                OnVisibilityChanged(this, value);
            }
        }

        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent as View)
                {
                    if (view.Visibility != ViewStates.Visible) return false;
                }
                return IsAttachedToWindow;
            }
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public bool Activated { get; set; }

        public bool Pressed { get; set; }

        public float Alpha { get; set; } = 1f;

        public float Elevation { get; set; }

        public virtual bool NestedScrollingEnabled { get; set; }

        public ImportantForAutofill ImportantForAutofill { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float Rotation { get; set; }

        public float GetX() => Left + TranslationX;

        public float GetY() => Top + TranslationY;

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; set; }

        public ColorStateList BackgroundTintList { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public bool IsAttachedToWindow { get; private set; }

        public bool IsFocused { get; private set; }

        public virtual bool HasFocus => IsFocused;

        /// <summary>The window token: set while the view is attached.</summary>
        public IBinder WindowToken => IsAttachedToWindow ? new Binder() : null;

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<TouchEventArgs> Touch;

        public void SetOnClickListener(IOnClickListener listener)
        {
            _clickListener = listener;
            if (listener != null) Clickable = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener listener)
        {
            _longClickListener = listener;
            if (listener != null) LongClickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener listener) => _touchListener = listener;

        public void SetOnFocusChangeListener(IOnFocusChangeListener listener) => _focusChangeListener = listener;

        private IOnClickListener _clickListener;
        private IOnLongClickListener _longClickListener;
        private IOnTouchListener _touchListener;
        private IOnFocusChangeListener _focusChangeListener;

        public bool HasOnClickListeners => _clickListener != null || Click != null;

        /// <summary>What a tap does: the click listener and the Click handlers run, if the view is enabled.</summary>
        public virtual bool PerformClick()
        {
            // In this stub a disabled view returns false before any listener runs, whereas
            // Android's performClick calls the listener whatever the enabled state.
            if (!Enabled) return false;
            var handled = false;
            if (_clickListener != null)
            {
                _clickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        public virtual bool PerformLongClick()
        {
            // As in PerformClick, a disabled view stops the long click here, which Android does
            // not check at this point.
            if (!Enabled) return false;
            var handled = _longClickListener?.OnLongClick(this) ?? false;
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // In this stub the touch listener runs even on a disabled view, unlike Android, which
            // skips it then.
            if (_touchListener != null && _touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false in this stub: unlike Android, a clickable view does not take the touch
        /// stream, so a Down followed by an Up never reaches PerformClick.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public bool RequestFocus()
        {
            // Focusable, FocusableInTouchMode and visibility are not checked, so every view takes
            // focus and true is returned, whereas Android returns false for a view that cannot
            // take focus.
            if (IsFocused) return true;
            (RootView as ViewGroup)?.ClearFocusedDescendant();
            IsFocused = true;
            OnFocusChanged(true);
            return true;
        }

        public virtual void ClearFocus()
        {
            if (!IsFocused) return;
            IsFocused = false;
            OnFocusChanged(false);
        }

        private void OnFocusChanged(bool hasFocus)
        {
            _focusChangeListener?.OnFocusChange(this, hasFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, hasFocus));
        }

        public View FindFocus()
        {
            if (IsFocused) return this;
            if (this is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    var focused = group.GetChildAt(i).FindFocus();
                    if (focused != null) return focused;
                }
            }
            return null;
        }

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        public View FindViewById(int id) => FindViewTraversal(id);

        protected internal virtual View FindViewTraversal(int id) => id != NoId && Id == id ? this : null;

        public View FindViewWithTag(Java.Lang.Object tag)
        {
            if (tag != null && tag.Equals(Tag)) return this;
            if (this is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    var found = group.GetChildAt(i).FindViewWithTag(tag);
                    if (found != null) return found;
                }
            }
            return null;
        }

        public Java.Lang.Object GetTag(int key) => _keyedTags != null && _keyedTags.TryGetValue(key, out var tag) ? tag : null;

        /// <summary>
        /// Any key is accepted here, whereas Android throws for a key that is not an application
        /// resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => (_keyedTags ??= new Dictionary<int, Java.Lang.Object>())[key] = tag;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Resources.GetDrawable(resid);

        public void SetBackgroundDrawable(Drawable background) => Background = background;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Start and end always map to left and right in this stub, without the layout-direction
        /// handling Android applies.
        /// </summary>
        public void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

        public bool Post(Action action) => new Handler(Looper.MainLooper).Post(action);

        public bool PostDelayed(Action action, long delayMillis) => new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);

        public bool RemoveCallbacks(Action action)
        {
            new Handler(Looper.MainLooper).RemoveCallbacks(action);
            return true;
        }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>Scrolls the content; a change tells OnScrollChanged.</summary>
        public virtual void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY) return;
            var oldX = ScrollX;
            var oldY = ScrollY;
            ScrollX = x;
            ScrollY = y;
            OnScrollChanged(x, y, oldX, oldY);
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        public void Invalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// The spec's size is taken in every mode, so an Unspecified spec of 0 gives 0, whereas
        /// Android's default uses the suggested minimum size for Unspecified.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Layout(int l, int t, int r, int b)
        {
            // Changed includes a pure move, and this stub calls OnSizeChanged for it too, whereas
            // Android calls onSizeChanged only when width or height differs; for example,
            // Layout(10,0,110,50) after Layout(0,0,100,50) calls OnSizeChanged(100,50,100,50).
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            var oldWidth = Width;
            var oldHeight = Height;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (changed) OnSizeChanged(Width, Height, oldWidth, oldHeight);
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual void Draw(Canvas canvas) => OnDraw(canvas);

        protected virtual void OnFinishInflate()
        {
        }

        internal void FinishInflate() => OnFinishInflate();

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow) return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow) return;
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
        }

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public override string ToString() => GetType().Name + (Id != NoId ? "#" + Id : string.Empty);

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus)
            {
                Handled = handled;
                HasFocus = hasFocus;
            }

            public bool Handled { get; set; }

            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000)
    }

    [System.Flags]
    public enum ImportantForAutofill
    {
        Auto = 0,
        Yes = 1,
        No = 2,
        YesExcludeDescendants = 4,
        NoExcludeDescendants = 8
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6
    }

    /// <summary>Animations end at once: each property is set to its end value when the animation starts.</summary>
    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private Action _endAction;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        public ViewPropertyAnimator Alpha(float value) { _view.Alpha = value; return this; }

        public ViewPropertyAnimator TranslationX(float value) { _view.TranslationX = value; return this; }

        public ViewPropertyAnimator TranslationY(float value) { _view.TranslationY = value; return this; }

        public ViewPropertyAnimator ScaleX(float value) { _view.ScaleX = value; return this; }

        public ViewPropertyAnimator ScaleY(float value) { _view.ScaleY = value; return this; }

        public ViewPropertyAnimator Rotation(float value) { _view.Rotation = value; return this; }

        public ViewPropertyAnimator SetDuration(long duration) => this;

        public ViewPropertyAnimator SetStartDelay(long delay) => this;

        public ViewPropertyAnimator WithEndAction(Action action) { _endAction = action; return this; }

        /// <summary>
        /// The end action runs only when Start is called, and then at once, whereas Android starts
        /// the animation on its own after the calls, so in this stub a chain without Start never
        /// runs its end action.
        /// </summary>
        public void Start()
        {
            var end = _endAction;
            _endAction = null;
            end?.Invoke();
        }
    }

    public partial class MotionEvent : Java.Lang.Object
    {
        /// <summary>How many fingers touch: the host's touches are one finger's.</summary>
        public int PointerCount => 1;

        public MotionEventActions Action { get; set; }

        public float RawX { get; set; }

        public float RawY { get; set; }

        /// <summary>
        /// Same as RawX in this stub, with no offset to the view, unlike Android, where GetX is
        /// relative to the view and RawX to the screen.
        /// </summary>
        public float GetX() => RawX;

        public float GetY() => RawY;

        /// <summary>
        /// downTime, eventTime and metaState are dropped in this stub.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent { Action = action, RawX = x, RawY = y };
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }
}
