/*
 * Shared base for publication-detail screens. It shows a custom toolbar menu icon and button when
 * the view model reports that the publication can be edited or deleted, and sends button clicks to
 * the view model's IosEditCommand. View lookup and bindings are put off until the first
 * OnPrepareOptionsMenu call, which runs InflateViews and then CreateBindings once. Subclasses
 * extend both methods and call the base versions, so the toolbar fields exist before their own
 * bindings are applied.
 */
using Android.Views;
using Android.Widget;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    public abstract class BaseOpenPublicationActivity<TViewModel> : BaseInnerActivity<TViewModel>
        where TViewModel : BaseOpenPublicationViewModel
    {
        private ImageView _customToolbarMenuIcon;
        private View _customToolbarMenuButton;
        /// <summary>
        /// Set on the first OnPrepareOptionsMenu so that later menu preparations neither look up
        /// views nor bind again.
        /// </summary>
        private bool _viewInited;

        #region Life cycle

        protected override int MenuId => Resource.Menu.options_menu;

        public override bool OnPrepareOptionsMenu (IMenu menu)
        {
            var res = base.OnPrepareOptionsMenu(menu);
            
            if (_viewInited)
                return res;
            _viewInited = true;
            // Views must be found before CreateBindings, because the click binding targets
            // _customToolbarMenuButton and needs it assigned first.
            InflateViews();
            CreateBindings();
            
            return res;
        }

        protected virtual void CreateBindings()
        {
            // The set is typed against the base view model, so these bindings work for every
            // subclass's concrete view model.
            var set = this.CreateBindingSet<BaseOpenPublicationActivity<TViewModel>, BaseOpenPublicationViewModel>();

            set.Bind(this)
                .For(nameof(CanEditPublication))
                .To(vm => vm.CanEditPublication);
                
            set.Bind(this)
               .For(nameof(CanDeletePublication))
               .To(vm => vm.CanDeletePublication);
                
            // The click target is given by a string name, so renaming the command in the view
            // model is not checked at compile time.
            set.Bind(_customToolbarMenuButton)
               .For("Click")
               .To("IosEditCommand");
                
            set.Apply();
        }

        #endregion
        

        #region Init

        protected virtual void InflateViews()
        {
            _customToolbarMenuIcon = FindViewById<ImageView>(Resource.Id.custom_toolbar_menu);
            _customToolbarMenuButton = FindViewById<View>(Resource.Id.custom_toolbar_menu_left_part);
        }

        #endregion Init

        #region Binding properties

        public bool CanEditPublication
        {
            // Only a true value changes anything, making the icon and button visible. A false
            // value leaves them as they are, so a true from either this property or
            // CanDeletePublication is enough to show the menu.
            set
            {
                if (!value)
                    return;

                _customToolbarMenuIcon.Visibility = ViewStates.Visible;
                _customToolbarMenuButton.Visibility = ViewStates.Visible;
            }
        }
        
        public bool CanDeletePublication
        {
            set
            {
                if (!value)
                    return;

                _customToolbarMenuIcon.Visibility = ViewStates.Visible;
                _customToolbarMenuButton.Visibility = ViewStates.Visible;
            }
        }
        
        #endregion
    }
}
