/*
 * Makes a placeholder panel inflated from profile_empty_view_layout that shows an image and a
 * translated message for one profile section. ProfileInformationType picks the image.
 * ProfileInformationVisibility sets visibility and text: the panel is Gone when the section has
 * content and otherwise shows an empty, hidden, loading or error message. The empty and hidden
 * texts depend on ProfileInformationType, and empty contacts or transport also depend on
 * MyProfile. Set those before ProfileInformationVisibility, because later changes do not refresh
 * the text.
 */
using Android.Content;
using AndroidX.ConstraintLayout.Widget;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Resources;
using Android.Widget;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.Droid.Widgets.ProfileEmptyView")]
    public class ProfileEmptyView : ConstraintLayout
    {
        protected int LayoutId => Resource.Layout.profile_empty_view_layout;

        private AppCompatImageView _image;
        private TextView _text;

        private ProfileInformationType _profileInformationType;
        private ProfileInformationVisibility _profileInformationVisibility;

        public ProfileEmptyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            // With this view as root, Inflate attaches the layout's children here, and the lookups
            // below search them.
            var view = View.Inflate(context, LayoutId, this);

            _image = view.FindViewById<AppCompatImageView>(Resource.Id.profile_empty_image);
            _text = view.FindViewById<TextView>(Resource.Id.profile_empty_text);
        }

        /// <summary>
        /// Read only by SetEmptyText, so it must be set before the visibility becomes Empty to
        /// change the message.
        /// </summary>
        public bool MyProfile
        { get; set; }

        public ProfileInformationType ProfileInformationType
        {
            get => _profileInformationType;
            set
            {
                _profileInformationType = value;

                // An unlisted value keeps the previous image.
                switch (value)
                {
                    case ProfileInformationType.Contacts:
                        _image.SetImageResource(Resource.Drawable.profile_contacts_empty_image);
                        return;
                    case ProfileInformationType.Associations:
                        _image.SetImageResource(Resource.Drawable.profile_assotiations_empty_image);
                        return;
                    case ProfileInformationType.Transport:
                        _image.SetImageResource(Resource.Drawable.profile_transport_empty_image);
                        return;
                }
            }
        }

        public ProfileInformationVisibility ProfileInformationVisibility
        {
            get => _profileInformationVisibility;
            set
            {
                _profileInformationVisibility = value;

                // Visible means the section has data, so the placeholder is Gone. Every other
                // listed state shows it, and an unlisted value changes nothing.
                switch (value)
                {
                    case ProfileInformationVisibility.Visible:
                        Visibility = ViewStates.Gone;
                        return;
                    case ProfileInformationVisibility.Empty:
                        Visibility = ViewStates.Visible;
                        SetEmptyText();
                        return;
                    case ProfileInformationVisibility.Hidden:
                        Visibility = ViewStates.Visible;
                        SetHiddenText();
                        return;
                    // Error and loading texts are the same for every section type and ignore
                    // MyProfile.
                    case ProfileInformationVisibility.ErrorLoading:
                        Visibility = ViewStates.Visible;
                        _text.Text = Translator.GetText("Common.Loading.ErrorWithClick");
                        return;
                    case ProfileInformationVisibility.Loading:
                        Visibility = ViewStates.Visible;
                        _text.Text = Translator.GetText("Common.Loading");
                        return;
                }
            }
        }

        private void SetEmptyText()
        {
            // Contacts with MyProfile true uses the my-contacts key, false the generic contacts
            // key; Transport works the same way. An unlisted type leaves the old text.
            switch (ProfileInformationType)
            {
                case ProfileInformationType.Contacts:
                    if (MyProfile)
                    {
                        _text.Text = Translator.GetText("Profile.Profile.Empty.MyContacts");
                        return;
                    }
                    else
                    {
                        _text.Text = Translator.GetText("Profile.Profile.Empty.Contacts");
                        return;
                    }

                case ProfileInformationType.Associations:
                    _text.Text = Translator.GetText("Profile.Profile.Empty.Associations");
                    return;
                case ProfileInformationType.Transport:
                    if (MyProfile)
                    {
                        _text.Text = Translator.GetText("Profile.Profile.Empty.MyTransport");
                        return;
                    }
                    else
                    {
                        _text.Text = Translator.GetText("Profile.Profile.Empty.Transport");
                        return;
                    }
            }
        }

        private void SetHiddenText()
        {
            // Hidden texts depend only on the section type, not on MyProfile.
            switch (ProfileInformationType)
            {
                case ProfileInformationType.Contacts:
                    _text.Text = Translator.GetText("Profile.Profile.Hidden.Contacts");
                    return;
                case ProfileInformationType.Associations:
                    _text.Text = Translator.GetText("Profile.Profile.Hidden.Associations");
                    return;
                case ProfileInformationType.Transport:
                    _text.Text = Translator.GetText("Profile.Profile.Hidden.Transport");
                    return;
            }
        }
    }
}
