/*
 * Shows the transport form in the shared inner-activity frame and ties its three list fields to
 * one command, so a tap on brand, model or colour opens the autocomplete for that kind of value.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.ProfileInformation.UserTransport;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation
{
    /// <summary>
    /// A car or motorcycle of the user's, new or edited: its brand, model and colour, each chosen from a list, and its number.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class EditUserTransportActivity : BaseInnerActivity<EditUserTransportViewModel>
    {
        /// <summary>
        /// The layout must hold views with the three ids bound in OnCreate.
        /// </summary>
        protected override int LayoutId => Resource.Layout.activity_edit_user_transport;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var set = this.CreateBindingSet<EditUserTransportActivity, EditUserTransportViewModel>();
            // The same command serves all three fields; the AutocompleteType given as parameter is
            // the only thing that tells their taps apart.
            set.Bind(FindViewById(Resource.Id.transport_brand)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TransportBrand);
            set.Bind(FindViewById(Resource.Id.transport_model)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TransportModel);
            set.Bind(FindViewById(Resource.Id.transport_color)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TransportColor);
            // Nothing is bound until Apply runs.
            set.Apply();
        }
    }
}
