/*
 * Makes one tab-like button of a profile section selector, inflated from
 * profile_selector_button_layout with an icon and a title. CurrentViewType names the section this
 * button stands for and sets its translated title. SelectedViewType is the section currently
 * chosen. The button styles itself active (active background, blue title, active icon) when the
 * two match, and inactive otherwise. Set CurrentViewType first, because SelectedViewType compares
 * against it and picks the icon by it; a later CurrentViewType change does not restyle.
 */
using Android.Content;
using AndroidX.ConstraintLayout.Widget;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.Extensions;
using Android.Widget;
using VALBETRA.Core.Resources;


namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.Widgets.ProfileSelectorButton")]
    public class ProfileSelectorButton : ConstraintLayout
    {
        protected int LayoutId => Resource.Layout.profile_selector_button_layout;

        private AppCompatImageView _icon;
        private TextView _title;

        /// <summary>
        /// The section this button represents; compared with every new SelectedViewType.
        /// </summary>
        private ProfileSelectorViewType _currentViewType;
        private ProfileSelectorViewType _selectedViewType;

        public ProfileSelectorButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            // Inflates into this layout, so the lookups find the icon and title inside it.
            var view = View.Inflate(context, LayoutId, this);

            _icon = view.FindViewById<AppCompatImageView>(Resource.Id.profile_icon);
            _title = view.FindViewById<TextView>(Resource.Id.profile_text);
        }

        public ProfileSelectorViewType CurrentViewType
        {
            get => _currentViewType;
            set
            {
                _currentViewType = value;

                // An unlisted value keeps the previous title.
                switch (value)
                {
                    case ProfileSelectorViewType.CONTACTS:
                        _title.Text = Translator.GetText("Profile.Button.Contacts");
                        return;
                    case ProfileSelectorViewType.TRANSPORT:
                        _title.Text = Translator.GetText("Profile.Button.Transport");
                        return;
                    case ProfileSelectorViewType.ASSOCIATIONS:
                        _title.Text = Translator.GetText("Profile.Button.Associations");
                        return;
                    case ProfileSelectorViewType.MORE:
                        _title.Text = Translator.GetText("Profile.Button.More");
                        return;
                }
            }
        }

        public ProfileSelectorViewType SelectedViewType
        {
            get => _selectedViewType;
            set
            {
                _selectedViewType = value;
                // A TRANSPORT button that receives TRANSPORT gets the active background, a blue
                // title and profile_transport_active. Receiving CONTACTS, it gets the inactive
                // background, grey title and profile_transport_inactive.
                SetBackgroundResource(value == CurrentViewType
                    ? Resource.Drawable.profile_selector_active
                    : Resource.Drawable.profile_selector_inactive);
                _title.SetTextColor(value == CurrentViewType
                    ? ColorExtensions.GetColorFromResources(Resource.Color.blue)
                    : ColorExtensions.GetColorFromResources(Resource.Color.grey_gray));

                // The icon family is chosen by the button's own type; the match only picks between
                // its active and inactive drawables.
                switch (CurrentViewType)
                {
                    case ProfileSelectorViewType.CONTACTS:
                        _icon.SetImageResource(value == CurrentViewType
                            ? Resource.Drawable.profile_contacts_active
                            : Resource.Drawable.profile_contacts_inactive);
                        return;
                    case ProfileSelectorViewType.TRANSPORT:
                        _icon.SetImageResource(value == CurrentViewType
                            ? Resource.Drawable.profile_transport_active
                            : Resource.Drawable.profile_transport_inactive);
                        return;
                    case ProfileSelectorViewType.ASSOCIATIONS:
                        _icon.SetImageResource(value == CurrentViewType
                            ? Resource.Drawable.profile_assotiations_active
                            : Resource.Drawable.profile_assotiations_inactive);
                        return;
                    case ProfileSelectorViewType.MORE:
                        _icon.SetImageResource(value == CurrentViewType
                            ? Resource.Drawable.profile_more_active
                            : Resource.Drawable.profile_more_inactive);
                        return;
                }
            }
        }
    }
}
