/*
 * Shows an empty-state panel with an image, a title, two descriptions and a button, chosen by
 * EmptyViewState. Assigning that property calls SetEmptyData, which hides the panel for None and
 * Loading. For other states it calls one setter that fills texts from Translator or from Info and
 * sets each child's visibility. EmptyViewType and Info are read only at that moment, so they must
 * be set before EmptyViewState for a change to show. Images are chosen by resource strings passed
 * to CustomImageView.ImageUrl.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Resources;
using VALBETRA.Droid.Extensions;
using AndroidX.ConstraintLayout.Widget;
using Application = Android.App.Application;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.InternetEmptyWidget")]
    public class InternetEmptyWidget : ConstraintLayout
    {
        private CustomImageView _imageView;
        private TextView _title;
        private TextView _description;
        private TextView _descriptionSecondary;
        private TextView _detailsButton;

        /// <summary>
        /// Resource image keys handed to CustomImageView.ImageUrl.
        /// </summary>
        private readonly string _noInternetImage = "res:empty_no_internet";
        private readonly string _emptySearchImage = "res:empty_search";
        private readonly string _emptyServiceUnavailableImage = "res:empty_service_unavailable";
        
        /// <summary>
        /// Reads the text color resource as a string and parses it once per instance.
        /// </summary>
        private readonly Color _defaultTitleTextColor =
            Color.ParseColor(Application.Context.Resources.GetString(Resource.Color.text_main_color));
        private EmptyViewState _emptyViewState;

        public InternetEmptyWidget(Context context) : base(context)
        {
            Init(context);
        }

        public InternetEmptyWidget(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public InternetEmptyWidget(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
            Init(context);
        }

        protected int LayoutId => Resource.Layout.layout_empty_view;

        private void Init(Context context)
        {
            // Every constructor calls Init, so the child view fields are set before any state is
            // applied.
            var view = Inflate(context, LayoutId, this);
            _imageView = view.FindViewById<CustomImageView>(Resource.Id.ImageView);
            _title = view.FindViewById<TextView>(Resource.Id.Title);
            _description = view.FindViewById<TextView>(Resource.Id.Description);
            _descriptionSecondary = view.FindViewById<TextView>(Resource.Id.DescriptionSecondary);
            _detailsButton = view.FindViewById<TextView>(Resource.Id.DetailsButton);
        }

        public EmptyViewState EmptyViewState
        {
            get => _emptyViewState;
            set
            {
                _emptyViewState = value;
                SetEmptyData();
            }
        }

        public InternetEmptyViewType EmptyViewType { get; set; }

        public EmptyInfo Info { get; set; }

        private void SetEmptyData()
        {
            // A value without a case leaves the panel unchanged.
            switch (EmptyViewState)
            {
                case EmptyViewState.None:
                case EmptyViewState.Loading:
                    Visibility = ViewStates.Gone;
                    break;
                case EmptyViewState.EmptyList:
                    SetEmptyListData();
                    break;
                case EmptyViewState.NoInternetConnection:
                    SetNoInternetConnectionEmptyData();
                    break;
                case EmptyViewState.EmptySearch:
                    SetEmptySearch();
                    break;
                case EmptyViewState.ServiceUnavailable:
                    SetServiceUnavailable();
                    break;
                case EmptyViewState.NotAuthorized:
                    SetNotAuthorized();
                    break;
            }
        }

        private void SetNoInternetConnectionEmptyData()
        {
            Visibility = ViewStates.Visible;
            _imageView.Visibility = ViewStates.Visible;
            _imageView.ImageUrl = _noInternetImage;
            // Texts are looked up by key. The title color is reset because SetNotAuthorized and
            // SetEmptyListData set a type-specific color.
            _title.Text = Translator.GetText("EmptyView.NoInternet.Title");
            _title.SetTextColor(_defaultTitleTextColor);
            _description.Visibility = ViewStates.Visible;
            _description.Text = Translator.GetText("EmptyView.NoInternet.Description");
            _title.Visibility = ViewStates.Visible;
            _descriptionSecondary.Visibility = ViewStates.Gone;
            _detailsButton.Visibility = ViewStates.Gone;
        }

        private void SetEmptySearch()
        {
            // CustomerService has its own wording; every other view type uses the generic search
            // texts.
            switch (EmptyViewType)
            {
                case InternetEmptyViewType.CustomerService:
                    _title.Text = Translator.GetText("EmptyView.CustomerService.EmptySearch.Title");
                    _description.Text = Translator.GetText("EmptyView.CustomerService.EmptySearch.Description");
                    break;
                default:
                    _title.Text = Translator.GetText("EmptyView.Search.Title");
                    _description.Text = Translator.GetText("EmptyView.Search.Description");
                    break;
            }
            Visibility = ViewStates.Visible;
            // No image is shown for an empty search.
            _imageView.Visibility = ViewStates.Gone;
            _imageView.ImageUrl = _emptySearchImage;
            _title.SetTextColor(_defaultTitleTextColor);
            _description.Visibility = ViewStates.Visible;
            _title.Visibility = ViewStates.Visible;
            _descriptionSecondary.Visibility = ViewStates.Gone;
            _detailsButton.Visibility = ViewStates.Gone;
        }

        private void SetServiceUnavailable()
        {
            Visibility = ViewStates.Visible;
            _imageView.Visibility = ViewStates.Visible;
            _imageView.ImageUrl = _emptyServiceUnavailableImage;
            // Only the image and description show; the title is hidden and its text is left as it
            // was.
            _description.Visibility = ViewStates.Visible;
            _description.Text = Translator.GetText("EmptyView.ServiceUnavailable.Description");
            _title.Visibility = ViewStates.Gone;
            _descriptionSecondary.Visibility = ViewStates.Gone;
            _detailsButton.Visibility = ViewStates.Gone;
        }

        private void SetNotAuthorized()
        {
            Visibility = ViewStates.Visible;
            // Image visibility is not set here, so it keeps whatever the previous state left;
            // after an empty search it stays hidden.
            _imageView.ImageUrl = "res:empty_messenger";
            _title.Text = Translator.GetText("EmptyView.NotAuthorized.Title");
            // The title color depends on EmptyViewType, unlike in the no-internet and search
            // states.
            _title.SetTextColor(EmptyViewType.MainTitleColor());
            _description.Visibility = ViewStates.Visible;
            _description.Text = Translator.GetText("EmptyView.NotAuthorized.Description");
            _title.Visibility = ViewStates.Visible;
            _descriptionSecondary.Visibility = ViewStates.Gone;
            _detailsButton.Visibility = ViewStates.Gone;
        }

        private void SetEmptyListData()
        {
            Visibility = ViewStates.Visible;
            _imageView.Visibility = ViewStates.Visible;
            // The image and title color come from EmptyViewType extensions.
            _imageView.ImageUrl = EmptyViewType.MainEmptyImage();
            _title.SetTextColor(EmptyViewType.MainTitleColor());
            
            // Without Info the whole panel is hidden. The image set above shows only once Info is
            // provided and the state is assigned again.
            if(Info == null)
            {
                Visibility = ViewStates.Gone;
                return;
            }
            _title.Text = Info.Title;
            // Each text view shows only when its Info string is non-empty, so null or an empty
            // string hides it. For example, Info with only Title and Button shows the image, the
            // title and the button.
            _title.Visibility = string.IsNullOrEmpty(Info.Title) ? ViewStates.Gone : ViewStates.Visible;
            _description.Visibility = string.IsNullOrEmpty(Info.Description) ? ViewStates.Gone : ViewStates.Visible;
            _description.Text = Info.Description;
            _descriptionSecondary.Visibility = string.IsNullOrEmpty(Info.DescriptionSecondary) ? ViewStates.Gone : ViewStates.Visible;
            _descriptionSecondary.Text = Info.DescriptionSecondary;
            _detailsButton.Visibility = string.IsNullOrEmpty(Info.Button) ? ViewStates.Gone : ViewStates.Visible;
            _detailsButton.Text = Info.Button;
            // The button background is a gradient taken from EmptyViewType and is set even when
            // the button is hidden.
            _detailsButton.Background = EmptyViewType.GetButtonGradient();
        }
    }
}
