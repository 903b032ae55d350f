/*
 * Lets the user edit the main profile data: last, first and paternal names, an "about" text, a
 * birthday and a gender. OnCreate sets up the toolbar, then finds and configures the views, wires
 * the birthday tap, binds everything to EditMainInformationViewModel and finally widens a clip
 * drawable. The text fields bind to view model strings, and each clear button's visibility follows
 * the same string. Birthday and Gender bind to this activity's own properties, and the Gender
 * setter restyles the two gender tiles. Save runs SaveCommand, while toolbar home and hardware
 * back both go through CloseCommand.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.ViewModels.ProfileInformation.MyProfile;
using VALBETRA.Core.Resources;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Widget;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.InputFilters;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;

namespace VALBETRA.Droid.Views.ProfileInformation.MyProfile
{
    [MvxActivityPresentation]
    [Activity(
        Label = "EditMainInformationActivity",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class EditMainInformationActivity : BaseInnerActivity<EditMainInformationViewModel>
    {
        protected override int LayoutId => Resource.Layout.view_edit_main_information;
        protected override int MenuId => Resource.Menu.save_menu;

        private NestedScrollView _rootScrollView;
        
        /// <summary>
        /// Text inputs wrapped with a clear button: Value is the edit text bound to a view model
        /// string, and ClearTextView is the button whose visibility follows that string.
        /// </summary>
        private EditTextWithClearView _lastNameView;
        private EditTextWithClearView _firstNameView;
        private EditTextWithClearView _paternalNameView;
        private EditTextWithClearView _aboutView;

        /// <summary>
        /// Tapping this container opens the date picker through DateOfBirthClick.
        /// </summary>
        private ConstraintLayout _birthdayContainer;
        
        /// <summary>
        /// Parts of the male tile, which only the Gender setter restyles; the female fields below
        /// mirror them.
        /// </summary>
        private ConstraintLayout _clMaleGender;
        private AppCompatImageView _ivMaleGender;
        private TextView _tvMaleGender;
        
        private ConstraintLayout _clFemaleGender;
        private AppCompatImageView _ivFemaleGender;
        private TextView _tvFemaleGender;
        
        /// <summary>
        /// Bound from ViewModel.Birthday; DateOfBirthClick uses it to seed the picker and falls
        /// back to today when it is null.
        /// </summary>
        public DateTime? Birthday { get; set; }
        
        /// <summary>
        /// Starts as UNDEFINED. The switch below has no default branch, so any other enum value is
        /// stored but leaves the tiles as they were.
        /// </summary>
        private Gender _gender = Gender.UNDEFINED;
        public Gender Gender
        {
            get => _gender;
            // Each case sets both tiles, so at most one is highlighted at a time. The setter
            // dereferences the tile fields, so assigning it before InflateViews has run throws a
            // NullReferenceException.
            set
            {
                _gender = value;
                
                switch (value)
                {
                    // No selection: both tiles lose their background and use the neutral colour
                    // for icon and text.
                    case Gender.UNDEFINED:
                        _clMaleGender.Background = null;
                        _ivMaleGender.SetColorFilter(Resource.Color.profile_info_black_51.GetColorFromResources());
                        _tvMaleGender.SetTextColor(Resource.Color.profile_info_black_51.GetColorFromResources());
                        
                        _clFemaleGender.Background = null;
                        _ivFemaleGender.SetColorFilter(Resource.Color.profile_info_black_51.GetColorFromResources());
                        _tvFemaleGender.SetTextColor(Resource.Color.profile_info_black_51.GetColorFromResources());
                        break;
                    
                    // Male selected: the active drawable and orange tint go on the male tile, and
                    // the female tile is reset to neutral.
                    case Gender.MALE:
                        _clMaleGender.SetBackgroundResource(Resource.Drawable.gender_male_active);
                        _ivMaleGender.SetColorFilter(Resource.Color.profile_info_orange.GetColorFromResources());
                        _tvMaleGender.SetTextColor(Resource.Color.profile_info_orange.GetColorFromResources());
                        
                        _clFemaleGender.Background = null;
                        _ivFemaleGender.SetColorFilter(Resource.Color.profile_info_black_51.GetColorFromResources());
                        _tvFemaleGender.SetTextColor(Resource.Color.profile_info_black_51.GetColorFromResources());
                        break;
                    
                    // Female selected: this is the mirror of the male case.
                    case Gender.FEMALE:
                        _clMaleGender.Background = null;
                        _ivMaleGender.SetColorFilter(Resource.Color.profile_info_black_51.GetColorFromResources());
                        _tvMaleGender.SetTextColor(Resource.Color.profile_info_black_51.GetColorFromResources());
                        
                        _clFemaleGender.SetBackgroundResource(Resource.Drawable.gender_female_active);
                        _ivFemaleGender.SetColorFilter(Resource.Color.profile_info_orange.GetColorFromResources());
                        _tvFemaleGender.SetTextColor(Resource.Color.profile_info_orange.GetColorFromResources());
                        break;
                }
            }
        }

        /// <summary>
        /// The order matters. InflateViews must fill the fields before InitHandlers attaches to
        /// them and before CreateBindings pushes view model values into the Gender setter, which
        /// touches the tile views.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SupportActionBar.Title = ViewModel.Title;
            
            // The toolbar is made visible with no elevation, so no shadow appears under it.
            Toolbar.Visibility = ViewStates.Visible;
            SupportActionBar.Elevation = 0f;
            
            InflateViews();
            
            InitHandlers();
            
            CreateBindings();
            
            SetClipToAvatarOverlay();
        }

        /// <summary>
        /// Home goes through OnBackPressed, so it reaches CloseCommand just like the hardware back
        /// button. Save is null-conditional: with no view model or command nothing runs, but the
        /// item is still reported as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            if (item.ItemId == Resource.Id.save_button)
            {
                ViewModel?.SaveCommand?.Execute(null);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void InflateViews()
        {
            _rootScrollView = FindViewById<NestedScrollView>(Resource.Id.root_scroll_view);
            
            _lastNameView = FindViewById<EditTextWithClearView>(Resource.Id.last_name_text);
            _lastNameView.Value.Hint = Translator.GetText("LastNameString");
            // SetFilters replaces the field's filter array. The length filter truncates input, so
            // pasting 50 characters keeps the first 40.
            _lastNameView.Value.SetFilters(new IInputFilter[]
            {
                new InputFilterLengthFilter(40)
            });
            
            _firstNameView = FindViewById<EditTextWithClearView>(Resource.Id.first_name_text);
            _firstNameView.Value.Hint = Translator.GetText("FirstNameString");
            _firstNameView.Value.SetFilters(new IInputFilter[]
            {
                new InputFilterLengthFilter(20)
            });
            
            _paternalNameView = FindViewById<EditTextWithClearView>(Resource.Id.paternal_name_text);
            _paternalNameView.Value.Hint = Translator.GetText("PaternalNameString");
            _paternalNameView.Value.SetFilters(new IInputFilter[]
            {
                new InputFilterLengthFilter(20)
            });
            
            _aboutView = FindViewById<EditTextWithClearView>(Resource.Id.about_text);
            _aboutView.Value.Hint = Translator.GetText("Profile.EditMainInformation.AboutMeHint");
            // The about field accepts multi-line text with sentence capitalisation and shows at
            // most 5 lines.
            _aboutView.Value.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences | InputTypes.TextFlagMultiLine;
            _aboutView.Value.SetMaxLines(5);
            // The two filters run in array order: the 100-character cap first, then
            // TrimWhiteSpacesInputFilter.
            _aboutView.Value.SetFilters(new IInputFilter[]
            {
                new InputFilterLengthFilter(100),
                new TrimWhiteSpacesInputFilter()
            });
            
            _birthdayContainer = FindViewById<ConstraintLayout>(Resource.Id.birthday_container);
            
            _clMaleGender = FindViewById<ConstraintLayout>(Resource.Id.male_gender_constraint);
            _ivMaleGender = FindViewById<AppCompatImageView>(Resource.Id.male_gender_image);
            _tvMaleGender = FindViewById<TextView>(Resource.Id.male_gender_text);
            
            _clFemaleGender = FindViewById<ConstraintLayout>(Resource.Id.female_gender_constraint);
            _ivFemaleGender = FindViewById<AppCompatImageView>(Resource.Id.female_gender_image);
            _tvFemaleGender = FindViewById<TextView>(Resource.Id.female_gender_text);
        }

        private void InitHandlers()
        {
            // This handler is detached again in OnDestroy.
            _birthdayContainer.Click += DateOfBirthClick;
        }
        
        private void CreateBindings()
        {
            var set = this.CreateBindingSet<EditMainInformationActivity, EditMainInformationViewModel>();
            
            // Birthday and Gender bind the activity's own properties rather than widgets, so a
            // view model change reaches the Gender setter and restyles the tiles.
            set.Bind(this).For(v => v.Birthday).To(vm => vm.Birthday);

            set.Bind(this).For(v => v.Gender).To(vm => vm.Gender);
            
            set.Bind(_lastNameView.Value).To(vm => vm.LastName);
			// The clear button's visibility comes from the same LastName string, run through
			// StringToVisibilityConverter; the other three fields follow the same pattern.
			set.Bind(_lastNameView.ClearTextView).For(v => v.Visibility).To(vm => vm.LastName).WithConversion<StringToVisibilityConverter>();

            set.Bind(_firstNameView.Value).To(vm => vm.FirstName);
            set.Bind(_firstNameView.ClearTextView).For(v => v.Visibility).To(vm => vm.FirstName).WithConversion<StringToVisibilityConverter>();
            
            set.Bind(_paternalNameView.Value).To(vm => vm.PaternalName);
            set.Bind(_paternalNameView.ClearTextView).For(v => v.Visibility).To(vm => vm.PaternalName).WithConversion<StringToVisibilityConverter>();
            
            set.Bind(_aboutView.Value).To(vm => vm.AboutMe);
            set.Bind(_aboutView.ClearTextView).For(v => v.Visibility).To(vm => vm.AboutMe).WithConversion<StringToVisibilityConverter>();
            
            // None of the bindings above take effect until Apply is called.
            set.Apply();
        }

        private void SetClipToAvatarOverlay()
        {
            // The background of benefit_image_view is changed only when it is a ClipDrawable; any
            // other drawable is left as is.
            var clipDrawable = FindViewById<View>(Resource.Id.benefit_image_view).Background;
            if (clipDrawable is ClipDrawable d)
            {
                // ClipDrawable levels run from 0 to 10000. Raising a level of 0 by 2250 reveals
                // 22.5% of the image, and the increase adds to whatever level is already set.
                d.SetLevel(d.Level + 2250);
            }
        }

        private void DateOfBirthClick(object sender, EventArgs e)
        {
            // Android's DatePicker months are zero-based, so 15 March passes year, 2 and 15.
            var date = Birthday ?? DateTime.Today;
            new DatePickerDialog(
                    this,
                    Resource.Style.DatePickerDialogTheme,
                    DateSet,
                    date.Year,
                    (date.Month - 1),
                    date.Day)
                {
                    // DatePicker bounds are milliseconds since the epoch, so both limits go
                    // through DateTimeInUtcMilliseconds. Dates run from 1 January 1900 up to the
                    // moment the dialog opens.
                    DatePicker =
                    {
                        MaxDate = DateTime.Now.DateTimeInUtcMilliseconds(),
                        MinDate = new DateTime(1900,1,1).DateTimeInUtcMilliseconds()
                    }
                }
                .Show();
        }

        private void DateSet(object sender, DatePickerDialog.DateSetEventArgs args)
        {
            // Only the view model is written here; the activity's Birthday property changes
            // through the binding.
            ViewModel.Birthday = args.Date;
        }

        protected override void OnDestroy()
        {
            // The click handler is detached before base.OnDestroy tears the activity down.
            _birthdayContainer.Click -= DateOfBirthClick;
            
            base.OnDestroy();
        }

        /// <summary>
        /// base.OnBackPressed is not called, so whether and how the screen closes is left entirely
        /// to CloseCommand.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.CloseCommand.Execute(null);
        }
    }
}
