using Android.Views;
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace VALBETRA.Droid.ViewHolders.Publications
{
    /// <summary>
    /// A publication of the feed that its adapter fills with the publication when the row is bound.
    /// </summary>
    public abstract class BasePublicationViewHolder : MvxRecyclerViewHolder
    {
        protected BasePublicationViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
        }

        public virtual void Bind(PublicationPOCO publication)
        {
        }
    }
}
