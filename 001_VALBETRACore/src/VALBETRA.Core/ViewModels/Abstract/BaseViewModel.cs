using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.ViewModels.Abstract
{
    /// <summary>
    /// Base of every view model: the services they share, the texts, the busy and empty state and the life-cycle hooks.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel<ViewModelParameter, ViewModelResult>
    {
        private string _title;
        private bool _isBusy;
        private EmptyData _emptyData = new EmptyData(InternetEmptyViewType.GeneralNotFound);
        private ILogger _logger;
        private IMvxAsyncCommand _openEmptyDetailsCommand;

        protected BaseViewModel()
        {
            ServerCommandWrapperService.IsBusyChanged += OnIsBusyChanged;
            NotificationHubService.OnSocketChanged += OnSocketChanged;
            CloseCommand = ServerCommandWrapperService.GetParallelCommand(Close);
        }

        #region -- Services --

        protected IMvxNavigationService NavigationService { get; } = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        protected IUserInteractionService UserInteractionService { get; } = Mvx.IoCProvider.Resolve<IUserInteractionService>();

        protected IServerCommandWrapperService ServerCommandWrapperService { get; } = Mvx.IoCProvider.Resolve<IServerCommandWrapperService>();

        protected INotificationHubService NotificationHubService { get; } = Mvx.IoCProvider.Resolve<INotificationHubService>();

        protected IAnalyticsService AnalyticsService => Mvx.IoCProvider.Resolve<IAnalyticsService>();

        protected IMvxMessenger Messenger { get; } = Mvx.IoCProvider.Resolve<IMvxMessenger>();

        /// <summary>
        /// Messenger subscriptions of this view model, released when it is destroyed.
        /// </summary>
        protected List<MvxSubscriptionToken> Subscriptions { get; } = new List<MvxSubscriptionToken>();

        protected ILogger Logger =>
            _logger ??= (ILogger)Mvx.IoCProvider.Resolve(typeof(ILogger<>).MakeGenericType(GetType()));

        #endregion

        #region -- Public properties --

        public virtual string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public EmptyData EmptyData
        {
            get => _emptyData;
            set => SetProperty(ref _emptyData, value);
        }

        public virtual IMvxAsyncCommand CloseCommand { get; }

        /// <summary>
        /// Opens the details of the empty screen that <see cref="EmptyData"/> describes: its picture by type and the association's text.
        /// </summary>
        public IMvxAsyncCommand OpenEmptyDetailsCommand => _openEmptyDetailsCommand ??= ServerCommandWrapperService.GetParallelCommand(() =>
            NavigationService.Navigate<EmptyViewDetailsViewModel, ViewModelParameter>(new ViewModelParameter(new EmptyViewDetailsViewModelParameter
            {
                ViewType = EmptyData.Type,
                HtmlText = EmptyData.Info?.Details
            })));

        #endregion

        #region -- Texts --

        public static string GetText(string key, params object[] parameters) => Translator.GetText(key, parameters);

        /// <summary>
        /// The text of <paramref name="key"/>, for views that bind a text by its key ("[Key]").
        /// </summary>
        public string this[string key] => GetText(key);

        /// <summary>
        /// Shows the text of <paramref name="messageKey"/> in an alert titled by the text of <paramref name="titleKey"/>.
        /// </summary>
        protected Task AsyncAlertFromResources(string messageKey, string titleKey = "")
        {
            return UserInteractionService.AlertAsync(
                GetText(messageKey),
                string.IsNullOrEmpty(titleKey) ? string.Empty : GetText(titleKey),
                GetText("OkString"));
        }

        protected void LogWarning(string methodName, string message = null)
        {
            Logger.LogWarning($"View model: {GetType()}. Method: {methodName}. {message}".TrimEnd(' '));
        }

        #endregion

        #region -- Life cycle --

        public override void Prepare(ViewModelParameter parameter)
        {
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                OnDestroy();
            }

            base.ViewDestroy(viewFinishing);
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        /// <summary>
        /// The view is gone for good: releases the subscriptions.
        /// </summary>
        public virtual void OnDestroy()
        {
            ServerCommandWrapperService.IsBusyChanged -= OnIsBusyChanged;
            NotificationHubService.OnSocketChanged -= OnSocketChanged;
            foreach (var subscription in Subscriptions)
            {
                subscription.Dispose();
            }

            Subscriptions.Clear();
        }

        /// <summary>
        /// Brings the screen's data up to date with the server; called each time the web socket connects again.
        /// </summary>
        protected virtual Task SyncData()
        {
            return Task.CompletedTask;
        }

        protected virtual Task Close()
        {
            return NavigationService.Close(this);
        }

        /// <summary>
        /// Called with the option the user picked in a selector.
        /// </summary>
        protected virtual void MakeChoose(SelectorItem selector, object item = null)
        {
            selector?.Command?.Execute(item);
        }

        #endregion

        private void OnIsBusyChanged(object sender, bool isBusy)
        {
            IsBusy = isBusy;
        }

        private void OnSocketChanged(object sender, SocketStatus status)
        {
            if (status == SocketStatus.Connected)
            {
                ServerCommandWrapperService.ServerCommandWrapperParallel(SyncData);
            }
        }
    }
}
