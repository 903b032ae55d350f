// Stand-in of Mono.Android (the Android host), written for this project: options menus, filled from
// Resources/menu/<name>.xml by the menu inflater; an item keeps its id, title, icon, visibility and state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public interface IMenu : IJavaObject
    {
        int Size();

        IMenuItem GetItem(int index);

        IMenuItem FindItem(int id);

        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem Add(string title);

        void RemoveItem(int id);

        void Clear();
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        int GroupId { get; }

        string TitleFormatted { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);

        bool IsVisible { get; }

        IMenuItem SetEnabled(bool enabled);

        bool IsEnabled { get; }

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetIcon(Drawable icon);

        Drawable Icon { get; }

        IMenuItem SetChecked(bool @checked);

        bool IsChecked { get; }

        IMenuItem SetActionView(View view);

        View ActionView { get; }
    }

    public partial class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> _items = new List<MenuItem>();

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index];

        public IReadOnlyList<IMenuItem> Items => _items;

        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>
        /// The order argument is ignored in this stub, so items stay in the order they were added,
        /// unlike Android, which places each item by its order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, title);
            _items.Add(item);
            return item;
        }

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        /// <summary>
        /// This stub removes every item with this id, whereas Android removes only the first item
        /// that matches.
        /// </summary>
        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);

        public void Clear() => _items.Clear();
    }

    public partial class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal MenuItem(int groupId, int itemId, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public int GroupId { get; }

        public string TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public bool IsChecked { get; private set; }

        public Drawable Icon { get; private set; }

        public View ActionView { get; private set; }

        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }

        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }

        public IMenuItem SetIcon(int iconRes) { Icon = iconRes == 0 ? null : Content.Res.Resources.App.GetDrawable(iconRes); return this; }

        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }

        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }

        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var resources = _context?.Resources ?? Content.Res.Resources.App;
            // Descendants also reaches items inside a group or submenu, so in this stub they all
            // land flat in this one menu with group id 0, where Android gives them their group's
            // id or a submenu; checked, checkable and orderInCategory are not read.
            foreach (var element in resources.GetXml(menuRes).Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var attrs = new AttributeSet(element);
                var item = menu.Add(0, attrs.GetAttributeResourceValue(AttributeSet.AndroidNamespace, "id", 0), 0,
                    AttributeSet.ToText(_context, attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "title")));
                var icon = attrs.GetAttributeResourceValue(AttributeSet.AndroidNamespace, "icon", 0);
                if (icon != 0) item.SetIcon(icon);
                var actionViewType = LayoutInflater.FindViewType(attrs.GetAttributeValue(AttributeSet.AppNamespace, "actionViewClass") ?? string.Empty);
                if (actionViewType != null) item.SetActionView((View)Activator.CreateInstance(actionViewType, _context));
                item.SetVisible(attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "visible", true));
                item.SetEnabled(attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "enabled", true));
            }
        }
    }
}
