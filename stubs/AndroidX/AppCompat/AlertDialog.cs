// Stand-in of the AndroidX libraries (appcompat), written for this project: an alert dialog is a view tree of its
// title, message, custom view, items and buttons (with Android's own ids: title, message, list, button1 positive,
// button2 negative, button3 neutral); a tap on a button or an item answers its handler and closes the dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatDialog : Android.App.Dialog
    {
        public AppCompatDialog(Context context) : base(context)
        {
        }

        public AppCompatDialog(Context context, int theme) : base(context, theme)
        {
        }
    }

    public partial class AlertDialog : AppCompatDialog
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;

        private readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>
        /// Buttons exist here as soon as Create has run, and only the ones given text. In Android,
        /// GetButton gives null until the dialog has been shown, and after that a button given no
        /// text is present but hidden.
        /// </summary>
        public Button GetButton(int whichButton) => _buttons.TryGetValue(whichButton, out var button) ? button : null;

        public void SetMessage(string message) => FindViewById<TextView>(Android.Resource.Id.Message).Text = message;

        private void Build(Builder builder)
        {
            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (!string.IsNullOrEmpty(builder.Title)) content.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = builder.Title });
            content.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = builder.Message, Visibility = builder.Message == null ? ViewStates.Gone : ViewStates.Visible });
            if (builder.View != null)
            {
                if (builder.View.Parent is ViewGroup parent) parent.RemoveView(builder.View);
                content.AddView(builder.View);
            }
            if (builder.Items != null)
            {
                var list = new LinearLayout(Context) { Id = Android.Resource.Id.List, Orientation = Orientation.Vertical };
                for (var i = 0; i < builder.Items.Length; i++)
                {
                    var which = i;
                    var row = new TextView(Context) { Text = builder.Items[i], Clickable = true };
                    row.Click += (sender, e) =>
                    {
                        builder.ItemsHandler?.Invoke(this, new DialogClickEventArgs(which));
                        Dismiss();
                    };
                    list.AddView(row);
                }
                content.AddView(list);
            }
            var buttons = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            foreach (var (which, id, text, handler) in new[]
            {
                (ButtonNeutral, Android.Resource.Id.Button3, builder.NeutralText, builder.NeutralHandler),
                (ButtonNegative, Android.Resource.Id.Button2, builder.NegativeText, builder.NegativeHandler),
                (ButtonPositive, Android.Resource.Id.Button1, builder.PositiveText, builder.PositiveHandler)
            })
            {
                if (text == null) continue;
                var button = new Button(Context) { Id = id, Text = text };
                button.Click += (sender, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                _buttons[which] = button;
                buttons.AddView(button);
            }
            content.AddView(buttons);
            SetContentView(content);
            SetCancelable(builder.Cancelable);
            if (builder.CancelListener != null) SetOnCancelListener(builder.CancelListener);
            if (builder.DismissListener != null) SetOnDismissListener(builder.DismissListener);
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context _context;

            public Builder(Context context)
            {
                _context = context;
            }

            /// <summary>
            /// This stub ignores the theme id, while the real builder styles the dialog it creates
            /// with that theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Context Context => _context;

            internal string Title { get; private set; }
            internal string Message { get; private set; }
            internal View View { get; private set; }
            internal string[] Items { get; private set; }
            internal EventHandler<DialogClickEventArgs> ItemsHandler { get; private set; }
            internal string PositiveText { get; private set; }
            internal string NegativeText { get; private set; }
            internal string NeutralText { get; private set; }
            internal EventHandler<DialogClickEventArgs> PositiveHandler { get; private set; }
            internal EventHandler<DialogClickEventArgs> NegativeHandler { get; private set; }
            internal EventHandler<DialogClickEventArgs> NeutralHandler { get; private set; }
            internal bool Cancelable { get; private set; } = true;
            internal IDialogInterfaceOnCancelListener CancelListener { get; private set; }
            internal IDialogInterfaceOnDismissListener DismissListener { get; private set; }

            public Builder SetTitle(string title) { Title = title; return this; }

            public Builder SetTitle(int titleId) => SetTitle(_context.GetString(titleId));

            public Builder SetMessage(string message) { Message = message; return this; }

            public Builder SetMessage(int messageId) => SetMessage(_context.GetString(messageId));

            public Builder SetView(View view) { View = view; return this; }

            public Builder SetView(int layoutResId) => SetView(LayoutInflater.From(_context).Inflate(layoutResId, null));

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                Items = items;
                ItemsHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { PositiveText = text; PositiveHandler = handler; return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { NegativeText = text; NegativeHandler = handler; return this; }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { NeutralText = text; NeutralHandler = handler; return this; }

            public Builder SetCancelable(bool cancelable) { Cancelable = cancelable; return this; }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { CancelListener = listener; return this; }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { DismissListener = listener; return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                dialog.Build(this);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
