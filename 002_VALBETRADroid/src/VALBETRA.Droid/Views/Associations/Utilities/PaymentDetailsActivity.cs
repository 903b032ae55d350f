/*
 * Shows one payment's comment and its bill details, bound from
 * PaymentDetailsViewModel.PaymentDetails to two properties on the activity itself. OnCreate finds
 * the comment text view and both recycler views first, because the property setters write straight
 * to them once BindView applies the bindings. The Comment setter puts a bold translated title
 * before the comment text. The BillDetails setter chooses which of the two lists to show based on
 * how many bills there are.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "DebtorDetailsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class PaymentDetailsActivity : BaseInnerActivity<PaymentDetailsViewModel>
    {
        #region Fields

        private TextView _tvPaymentComment;
        private CustomControls.MvxRecyclerView _rvFlowItems;
        private CustomControls.MvxRecyclerView _rvItems;
        private string _comment;
        private List<Core.Units.Associations.Models.Utilities.BillDetails> _billDetails;

        #endregion

        #region Properties

        protected override int LayoutId => Resource.Layout.payment_details_view;

        /// <summary>
        /// Builds "title value" and bolds only the title. With a title "Purpose:" of 8 characters
        /// and the value "Rent", the text is "Purpose: Rent", with characters 0 to 8 bold and the
        /// space and comment plain.
        /// </summary>
        public string Comment
        {
            get => _comment;
            set
            {
                _comment = value;
                var comment = Core.Resources.Translator.GetText("Utilities.PaymentDescription.Title");
                var spannable = new global::Android.Text.SpannableString($"{comment} {value}");
                spannable.SetSpan(new global::Android.Text.Style.StyleSpan(global::Android.Graphics.TypefaceStyle.Bold), 0, comment.Length, 0);
                _tvPaymentComment.SetText(spannable, TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// Null or empty hides both lists. Exactly one bill shows only the flow list, filled with
        /// that bill's FlowItems. Two or more show only the full list: for example, three bills set
        /// _rvItems.ItemsSource to all three and hide the flow list.
        /// </summary>
        public List<Core.Units.Associations.Models.Utilities.BillDetails> BillDetails
        {
            get => _billDetails;
            set
            {
                _billDetails = value;
                if (value == null || value.Count == 0)
                {
                    _rvItems.Visibility = ViewStates.Gone;
                    _rvFlowItems.Visibility = ViewStates.Gone;
                }
                else if (value.Count == 1)
                {
                    _rvItems.Visibility = ViewStates.Gone;
                    _rvFlowItems.Visibility = ViewStates.Visible;
                    _rvFlowItems.ItemsSource = value.FirstOrDefault()?.FlowItems;
                }
                else
                {
                    _rvItems.Visibility = ViewStates.Visible;
                    _rvFlowItems.Visibility = ViewStates.Gone;
                    _rvItems.ItemsSource = value;
                }
            }
        }
        #endregion

        #region Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.act_utilities_background);
            _tvPaymentComment = FindViewById<TextView>(Resource.Id.tvPaymentComment);
            _rvFlowItems = FindViewById<MvxRecyclerView>(Resource.Id.rvFlow_payment_details);
            _rvItems = FindViewById<MvxRecyclerView>(Resource.Id.rv_payment_details);

            BindView();
        }
        /// <summary>
        /// Binding the activity itself as the target makes MvvmCross call the setters above
        /// whenever PaymentDetails.Comment or BillDetailModels changes, so the views must already
        /// be found.
        /// </summary>
        private void BindView()
        {
            var bindings = CreateBindingSet();
            bindings.Bind(this).For(v => v.Comment).To(vm => vm.PaymentDetails.Comment);
            bindings.Bind(this).For(v => v.BillDetails).To(vm => vm.PaymentDetails.BillDetailModels);
            bindings.Apply();
        }
        #endregion
    }
}
