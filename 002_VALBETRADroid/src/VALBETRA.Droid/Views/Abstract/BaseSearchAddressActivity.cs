/*
 * Address-search screens get a transparent toolbar background with a primary-colored title.
 */
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.Views.Abstract
{
    public abstract class BaseSearchAddressActivity<TViewModel> : BaseToolbarActivity<TViewModel>
        where TViewModel : BaseViewModel
    {
        protected override Android.Graphics.Color ToolbarTitleTextColor => Resource.Color.primary.GetColorFromResources();
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;
    }
}
