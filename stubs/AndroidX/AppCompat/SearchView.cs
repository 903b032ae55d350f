// Stand-in of the AndroidX libraries (appcompat), written for this project: a search view is its search plate (the
// app's "search_plate" id) holding the query field ("search_src_text") and the close button ("search_close_btn").
// Typing into the field tells the query listener the new text; the keyboard's search action submits it; the close
// button clears it.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    public partial class SearchView : LinearLayout
    {
        private readonly EditText _query;
        private IOnQueryTextListener _listener;

        public SearchView(Context context) : this(context, null)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var plate = new LinearLayout(context) { Id = AppId("search_plate") };
            _query = new EditText(context) { Id = AppId("search_src_text") };
            var close = new ImageView(context) { Id = AppId("search_close_btn"), Clickable = true };
            plate.AddView(_query);
            plate.AddView(close);
            AddView(plate);
            _query.TextChanged += (sender, e) => _listener?.OnQueryTextChange(_query.Text);
            _query.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Search || e.ActionId == ImeAction.Done) e.Handled = _listener?.OnQueryTextSubmit(_query.Text) ?? false;
            };
            close.Click += (sender, e) => _query.Text = string.Empty;
        }

        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _listener = listener;

        /// <summary>The id a layout of the app gives the name (AppCompat's own ids are the app's resources here).</summary>
        private int AppId(string name)
        {
            var id = Resources.GetIdentifier(name, "id", null);
            return id != 0 ? id : NoId;
        }

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }
    }
}
