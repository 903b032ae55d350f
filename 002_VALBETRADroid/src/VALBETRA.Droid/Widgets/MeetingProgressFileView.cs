/*
 * Renders one meeting document card whose look follows a sign status. The constructor inflates the
 * layout and caches the title, file row, sign row, voting list and two buttons; Title and FileName
 * write straight into their text views. Assigning SignStatus restyles the card: the unsigned state
 * hides the file row, sign row, delete button and list, while the three signed states show them
 * with state-specific icons and text. CanSetAnswers is read only inside that setter, so it must be
 * assigned before SignStatus for the list's visibility to reflect it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross.DroidX.RecyclerView;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.MeetingProgressFileView")]
    public class MeetingProgressFileView : ConstraintLayout
    {
        #region Fields
        private TextView _tvTitle;

        /// <summary>
        /// These views are public fields so code outside the class can reach them directly.
        /// </summary>
        public ConstraintLayout File;
        private AppCompatImageView _ivFileIcon;
        private TextView _tvFileName;

        public MvxRecyclerView VotingListRecyclerView;

        private ConstraintLayout _clSign;
        private AppCompatImageView _ivSignIcon;
        private TextView _tvSignText;

        public AppCompatImageView DeleteFileButton;
        public TextView UploadButton;
        #endregion

        #region Properties
        protected int LayoutId => Resource.Layout.widget_meeting_progress_file;

        /// <summary>
        /// Changing this after SignStatus has been set changes nothing on screen until SignStatus
        /// is assigned again.
        /// </summary>
        public bool CanSetAnswers { get; set; }
        #endregion

        #region Constructors
        public MeetingProgressFileView(Context context, IAttributeSet attrs)
             : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Methods
        private void Init(Context context)
        {
            var layout = Inflate(context, LayoutId, this);

            _tvTitle = layout.FindViewById<TextView>(Resource.Id.text);
            File = layout.FindViewById<ConstraintLayout>(Resource.Id.meeting_progress_file_layout);
            _ivFileIcon = layout.FindViewById<AppCompatImageView>(Resource.Id.meeting_progress_file_icon);
            _tvFileName = layout.FindViewById<TextView>(Resource.Id.meeting_progress_file_name);
            VotingListRecyclerView = layout.FindViewById<MvxRecyclerView>(Resource.Id.meeting_progress_file_agenda_list);
            _clSign = layout.FindViewById<ConstraintLayout>(Resource.Id.meeting_progress_file_sign_layout);
            _ivSignIcon = layout.FindViewById<AppCompatImageView>(Resource.Id.meeting_progress_file_sign_icon);
            _tvSignText = layout.FindViewById<TextView>(Resource.Id.meeting_progress_file_sign_text);
            DeleteFileButton = layout.FindViewById<AppCompatImageView>(Resource.Id.meeting_progress_file_delete_button);
            UploadButton = layout.FindViewById<TextView>(Resource.Id.meeting_progress_file_upload_button);
        }

        /// <summary>
        /// Write-only properties: there is no getter, so the text views are the only record of
        /// these values.
        /// </summary>
        public string Title { set => _tvTitle.Text = value; }

        public string FileName { set => _tvFileName.Text = value; }

        private SignStatus _signStatus;
        public SignStatus SignStatus
        {
            get => _signStatus;
            set
            {
                _signStatus = value;
                // Every case sets the visibility of the file row, sign row, delete button and
                // list, so switching status leaves none of them as the previous status set them. A
                // value matching no case is stored without touching any view.
                switch (value)
                {
                    case SignStatus.NOT_SIGNED:
                        // Unsigned: the card gets the missing-file background, the title is
                        // centered, and the upload button gets the plain upload label; the sign
                        // icon, file icon and sign text are left as they were.
                        SetBackgroundResource(Resource.Drawable.layout_meeting_progress_file_pdf_missing);

                        _tvTitle.Gravity = GravityFlags.Center;

                        File.Visibility = ViewStates.Gone;
                        _clSign.Visibility = ViewStates.Gone;

                        DeleteFileButton.Visibility = ViewStates.Gone;

                        UploadButton.Text = Translator.GetText("Meetings.File.Upload");

                        VotingListRecyclerView.Visibility = ViewStates.Gone;
                        break;

                    case SignStatus.SIGNED_OFFLINE:
                        // The three signed states share this layout and differ only in the sign
                        // icon, the file icon (applied as a background rather than an image) and
                        // the translated sign text. In each, the list shows only when
                        // CanSetAnswers is true.
                        SetBackgroundResource(Resource.Drawable.bg_card);

                        _tvTitle.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                        File.Visibility = ViewStates.Visible;
                        _clSign.Visibility = ViewStates.Visible;

                        DeleteFileButton.Visibility = ViewStates.Visible;

                        _ivSignIcon.SetImageResource(Resource.Drawable.icon_meeting_file_not_signed);
                        _ivFileIcon.SetBackgroundResource(Resource.Drawable.ic_meeting_file);
                        _tvSignText.Text = Translator.GetText("Meetings.Signed.Offline");

                        UploadButton.Text = Translator.GetText("Meetings.File.UploadNewFile");

                        VotingListRecyclerView.Visibility = CanSetAnswers ? ViewStates.Visible : ViewStates.Gone;
                        break;

                    case SignStatus.SIGNED_ONLINE_CHECKED:
                        SetBackgroundResource(Resource.Drawable.bg_card);

                        _tvTitle.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                        File.Visibility = ViewStates.Visible;
                        _clSign.Visibility = ViewStates.Visible;

                        DeleteFileButton.Visibility = ViewStates.Visible;

                        _ivSignIcon.SetImageResource(Resource.Drawable.icon_meeting_file_offline_signed);
                        _ivFileIcon.SetBackgroundResource(Resource.Drawable.ic_meeting_file_signed);
                        _tvSignText.Text = Translator.GetText("Meetings.Signed.OnlineChecked");

                        UploadButton.Text = Translator.GetText("Meetings.File.UploadNewFile");

                        VotingListRecyclerView.Visibility = CanSetAnswers ? ViewStates.Visible : ViewStates.Gone;
                        break;

                    case SignStatus.SIGNED_ONLINE_UNCHECKED:
                        SetBackgroundResource(Resource.Drawable.bg_card);

                        _tvTitle.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;

                        File.Visibility = ViewStates.Visible;
                        _clSign.Visibility = ViewStates.Visible;

                        DeleteFileButton.Visibility = ViewStates.Visible;

                        _ivSignIcon.SetImageResource(Resource.Drawable.icon_meeting_file_signed_utc);
                        _ivFileIcon.SetBackgroundResource(Resource.Drawable.ic_meeting_file_signed_utc);
                        _tvSignText.Text = Translator.GetText("Meetings.Signed.OnlineUnChecked");

                        UploadButton.Text = Translator.GetText("Meetings.File.UploadNewFile");

                        VotingListRecyclerView.Visibility = CanSetAnswers ? ViewStates.Visible : ViewStates.Gone;
                        break;
                }
            }
        }
        #endregion
    }
}
