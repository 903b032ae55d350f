using MvvmCross.ViewModels;

namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// An item of a <see cref="Collections.RangedCollection{TPoco,T}"/>: built from a model, matched to it and updated from it.
    /// </summary>
    public abstract class RangedCollectionPOCO<T> : MvxNotifyPropertyChanged
    {
        public abstract string Id { get; set; }

        public abstract void Init(T t);

        public abstract bool NeedUpdate(T t);

        public abstract bool Equals(T t);
    }
}
