// Replacement of the MvvmCross package, written for this project: builds view models for navigation.
using System;
using MvvmCross.IoC;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLocator
    {
        IMvxViewModel Load(Type viewModelType);
    }

    /// <summary>Builds the view model through the container, so its constructor parameters are injected.</summary>
    public class MvxDefaultViewModelLocator : IMvxViewModelLocator
    {
        public IMvxViewModel Load(Type viewModelType)
        {
            var viewModel = Mvx.IoCProvider.IoCConstruct(viewModelType) as IMvxViewModel;
            return viewModel ?? throw new MvxIoCResolveException($"{viewModelType.FullName} is not a view model");
        }
    }
}
