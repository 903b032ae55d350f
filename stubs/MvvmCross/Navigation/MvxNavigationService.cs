// Replacement of the MvvmCross package, written for this project: builds the view model through the
// locator (the container), calls Prepare and Initialize, shows it through the host's IMvxViewPresenter,
// and for a view model with a result waits until it is closed with one.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
            => Show(Load(typeof(TViewModel)), presentationBundle, null);

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
            => Navigate(typeof(TViewModel), param, presentationBundle, cancellationToken);

        public Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
            => ShowForResult<TResult>(Load(typeof(TViewModel)), presentationBundle, null, cancellationToken);

        public Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = Load(typeof(TViewModel));
            return ShowForResult<TResult>(viewModel, presentationBundle, () => ((TViewModel)viewModel).Prepare(param), cancellationToken);
        }

        public Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = Load(viewModelType);
            if (viewModel is not IMvxViewModel<TParameter> withParameter)
            {
                throw new ArgumentException($"{viewModelType.FullName} takes no parameter of type {typeof(TParameter).FullName}");
            }
            return Show(viewModel, presentationBundle, () => withParameter.Prepare(param));
        }

        public async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var closed = !TryGetPresenter(out var presenter) || await presenter.Close(viewModel);
            // Completing the source with none gives the awaiting Navigate default in this stub,
            // while in MvvmCross a plain Close leaves the source to ViewDestroy, which cancels it,
            // so that Navigate ends as canceled instead.
            if (closed)
            {
                // a view model with a result closed without one completes its awaiting Navigate with none
                var resultContract = viewModel.GetType().GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModelResult<>));
                var source = resultContract?.GetProperty(nameof(IMvxViewModelResult<object>.CloseCompletionSource))?.GetValue(viewModel);
                (source as TaskCompletionSource<object>)?.TrySetResult(null);
            }
            return closed;
        }

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var source = viewModel.CloseCompletionSource;
            var closed = !TryGetPresenter(out var presenter) || await presenter.Close(viewModel);
            if (closed)
            {
                source?.TrySetResult(result);
            }
            return closed;
        }

        private static IMvxViewModel Load(Type viewModelType)
        {
            var locator = Mvx.IoCProvider.TryResolve<IMvxViewModelLocator>(out var registered) ? registered : new MvxDefaultViewModelLocator();
            return locator.Load(viewModelType);
        }

        private static bool TryGetPresenter(out IMvxViewPresenter presenter) => Mvx.IoCProvider.TryResolve(out presenter);

        /// <summary>Prepare(parameter), start Initialize, show, then wait for Initialize.</summary>
        private static async Task<bool> Show(IMvxViewModel viewModel, IMvxBundle presentationBundle, Action prepareWithParameter)
        {
            prepareWithParameter?.Invoke();
            var initialize = viewModel.Initialize();
            var shown = TryGetPresenter(out var presenter) && await presenter.Show(viewModel, presentationBundle);
            // Navigate here waits for Initialize before it completes, so an exception from
            // Initialize faults it, while MvvmCross starts Initialize as the view model's
            // InitializeTask and does not await it in Navigate.
            await initialize;
            return shown;
        }

        private static async Task<TResult> ShowForResult<TResult>(IMvxViewModel viewModel, IMvxBundle presentationBundle, Action prepareWithParameter, CancellationToken cancellationToken)
        {
            var source = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            ((IMvxViewModelResult<TResult>)viewModel).CloseCompletionSource = source;
            using (cancellationToken.Register(() => source.TrySetCanceled()))
            {
                await Show(viewModel, presentationBundle, prepareWithParameter);
                var result = await source.Task;
                return result is TResult typed ? typed : default;
            }
        }
    }
}
