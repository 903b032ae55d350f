/*
 * Drives the IVR authorization screen, where the phone number is formatted with a bound mask and a
 * bound status decides which views are shown. OnCreate looks up every view first and only then
 * applies the bindings, because the Status and PhoneNumber setters write to those views as soon as
 * they receive values. Each status branch sets the visibility of all six views explicitly. As a
 * result, the screen depends only on the latest status, not on the one before it.
 */
using Android.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Core.ViewModels.Authorization;
using VALBETRA.Core.Resources;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using System;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using InputMask.Helper;
using VALBETRA.Core.Units.Authorization.Enums;
using Com.Airbnb.Lottie;

namespace VALBETRA.Droid.Views.Authorization
{
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class IvrAuthorizationActivity : BaseAuthorizationActivity<IvrAuthorizationViewModel>
    {
        private LottieAnimationView animationView;
        private AppCompatImageView ivError;
        private TextView tvHint;
        private TextView tvPhoneNumber;
        private TextView tvDescription;
        /// <summary>
        /// Container looked up by the v_try_later id; every handled status except Pending shows it.
        /// </summary>
        private ConstraintLayout vRetry;

        protected override int LayoutId => Resource.Layout.IvrAuthorizationActivity;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            animationView = FindViewById<LottieAnimationView>(Resource.Id.animation_view);
            ivError = FindViewById<AppCompatImageView>(Resource.Id.iv_error);
            tvHint = FindViewById<TextView>(Resource.Id.tv_hint);
            tvPhoneNumber = FindViewById<TextView>(Resource.Id.tv_phone_number);
            tvDescription = FindViewById<TextView>(Resource.Id.tv_description);
            vRetry = FindViewById<ConstraintLayout>(Resource.Id.v_try_later);
            BindView();
        }

        private void BindView()
        {
            // MaskString and PhoneNumber are bound separately, and the PhoneNumber setter formats
            // with whatever mask value is held when it runs.
            this.CreateBindingSet<IvrAuthorizationActivity, IvrAuthorizationViewModel>()
                .Bind(this)
                .For(it => it.Status)
                .To(vm => vm.Status)
                .Bind(this)
                .For(other => other.MaskString)
                .To(vm => vm.IosMask)
                .Bind(this)
                .For(it => it.PhoneNumber)
                .To(vm => vm.FullPhoneNumber)
                .Apply();
        }

        public string MaskString { get; set; }

        public string PhoneNumber
        {
            set
            {
                _phoneNumber = value;
                try
                {
                    // On success the label gets only the masked text, with no surrounding template
                    // text.
                    var mask = new Mask(MaskString);
                    var result = mask.Apply(new InputMask.Model.CaretString(value, 0, new InputMask.Model.CaretString.CaretGravity.FORWARD(false)));
                    tvPhoneNumber.Text = result.FormattedText.String;
                }
                catch (Exception)
                {
                    // Any exception from building or applying the mask falls back to showing the
                    // unformatted number.
                    tvPhoneNumber.Text = value;
                }
                
            }
            get => _phoneNumber;
        }

        private string _phoneNumber;

        private IvrStatus _status;

        public IvrStatus Status
        {
            set
            {
                _status = value;
                // Status values without a case here only update the stored field and leave every
                // view as it was.
                switch (value)
                {
                    case IvrStatus.Pending:
                        // Pending is the only branch that plays the animation; the other branches
                        // pause it and hide it.
                        animationView.PlayAnimation();
                        animationView.Visibility = ViewStates.Visible;
                        // Invisible rather than Gone keeps each view's layout space, so switching
                        // states does not shift the remaining views.
                        ivError.Visibility = ViewStates.Invisible;
                        tvHint.Visibility = ViewStates.Visible;
                        tvHint.Text = Translator.GetText("Authorization.IvrAuthorization.Hint.Pending");
                        tvPhoneNumber.Visibility = ViewStates.Visible;
                        tvDescription.Visibility = ViewStates.Visible;
                        tvDescription.Text = Translator.GetText("Authorization.IvrAuthorization.Description");
                        vRetry.Visibility = ViewStates.Invisible;
                        break;
                    // FailedToCall and WrongSelect differ only in the hint text: both show the
                    // error icon and the retry container and hide the description.
                    case IvrStatus.FailedToCall:
                        animationView.PauseAnimation();
                        animationView.Visibility = ViewStates.Invisible;
                        ivError.Visibility = ViewStates.Visible;
                        tvHint.Visibility = ViewStates.Visible;
                        tvHint.Text = Translator.GetText("Authorization.IvrAuthorization.Hint.FailedToCall");
                        tvPhoneNumber.Visibility = ViewStates.Visible;
                        tvDescription.Visibility = ViewStates.Invisible;
                        vRetry.Visibility = ViewStates.Visible;
                        break;
                    case IvrStatus.WrongSelect:
                        animationView.PauseAnimation();
                        animationView.Visibility = ViewStates.Invisible;
                        ivError.Visibility = ViewStates.Visible;
                        tvHint.Visibility = ViewStates.Visible;
                        tvHint.Text = Translator.GetText("Authorization.IvrAuthorization.Hint.WrongSelect");
                        tvPhoneNumber.Visibility = ViewStates.Visible;
                        tvDescription.Visibility = ViewStates.Invisible;
                        vRetry.Visibility = ViewStates.Visible;
                        break;
                    // Success hides every view except the retry container. The hint keeps the text
                    // from the previous status, though it is hidden.
                    case IvrStatus.Success:
                        animationView.PauseAnimation();
                        animationView.Visibility = ViewStates.Invisible;
                        ivError.Visibility = ViewStates.Invisible;
                        tvHint.Visibility = ViewStates.Invisible;
                        tvPhoneNumber.Visibility = ViewStates.Invisible;
                        tvDescription.Visibility = ViewStates.Invisible;
                        vRetry.Visibility = ViewStates.Visible;
                        break;
                }
            }
            get => _status;
        }
    }
}
