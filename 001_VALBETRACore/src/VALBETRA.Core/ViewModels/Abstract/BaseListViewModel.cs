/*
 * Base for list screens: it exposes a bindable item list with loading flags, starts filling the
 * list when the view model initializes, and turns the reload, selection and load-more hooks into
 * commands created on first use. The hooks are virtual no-ops, and the paging fields and semaphore
 * are left for subclasses to use.
 */
using VALBETRA.Core.Common.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.ViewModels.Abstract
{
    public class BaseListViewModel : BaseViewModel
    {
        private IList _itemsSource;
        public IList ItemsSource
        {
            get { return _itemsSource; }
            set { this.SetProperty(ref _itemsSource, value); }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { this.SetProperty(ref _isLoading, value); }
        }

        private bool _isMoreLoading;
        public bool IsMoreLoading
        {
            get { return _isMoreLoading; }
            set { this.SetProperty(ref _isMoreLoading, value); }
        }

        public override async Task Initialize()
        {
            // FillItemsSourceTask is handed to the parallel server command wrapper and nothing is
            // awaited, so Initialize finishes without waiting for the list.
            ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }
        
        protected virtual Task ReloadData()
        {
            return Task.FromResult(true);
        }

        protected virtual Task FillItemsSourceTask()
        {
            return Task.FromResult(true);
        }

        protected virtual Task SelectionChanged(object item)
        {
            return Task.FromResult(true);
        }

        protected virtual Task LoadMore()
        {
            return Task.FromResult(true);
        }

        private MvxAsyncCommand _reloadCommand;
        /// <summary>
        /// Each command is created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public IMvxAsyncCommand ReloadCommand =>
            _reloadCommand ?? (_reloadCommand = new MvxAsyncCommand(ReloadData));

        private MvxAsyncCommand<object> _selectionChangedCommand;
        public IMvxAsyncCommand<object> SelectionChangedCommand =>
            _selectionChangedCommand ?? (_selectionChangedCommand = new MvxAsyncCommand<object>(SelectionChanged));

        private MvxAsyncCommand _loadMoreCommand;
        public IMvxCommand LoadMoreCommand =>
            _loadMoreCommand ?? (_loadMoreCommand = new MvxAsyncCommand(LoadMore));
        
        /// <summary>
        /// Paging state for subclasses; nothing in this class reads it. CurrentLimit is the page
        /// size and defaults to 20.
        /// </summary>
        protected bool CanLoadMore;

        protected int CurrentPage;
        protected int CurrentLimit = 20;

        /// <summary>
        /// Holds a single slot, so only one caller at a time can hold it.
        /// </summary>
        protected readonly SemaphoreSlim Blocker = new SemaphoreSlim(1);
    }
}
