using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// What an empty screen shows: its kind, its state and the server's texts for it.
    /// </summary>
    public class EmptyData : MvxNotifyPropertyChanged
    {
        private EmptyViewState _state;
        private EmptyInfo _info;

        public EmptyData(InternetEmptyViewType type, EmptyInfo info = null)
        {
            Type = type;
            _info = info;
        }

        public InternetEmptyViewType Type { get; }

        public EmptyViewState State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        public EmptyInfo Info
        {
            get => _info;
            set => SetProperty(ref _info, value);
        }
    }
}
