/*
 * Shows the countries returned by the country info API and hands the one the user picks back to
 * the screen that opened this one. Initialize, SyncData and ReloadData all end in
 * FillItemsSourceTask, which loads the data, sets the empty-view state and replaces ItemsSource.
 * Blocker's WaitAsync and Release pair keeps those loads from overlapping.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.Models;
using VALBETRA.Core.ViewModels.Abstract;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Authorization
{
    public class GetCountryCodeViewModel : BaseListViewModel
    {
        private readonly ICountryInfoApiService _countryInfoApiService;

        public override string Title => GetText("Authorization.GetCountryCode.Title");

        public GetCountryCodeViewModel(ICountryInfoApiService countryInfoApiService)
        {
            _countryInfoApiService = countryInfoApiService;
            // The empty view is built for the country-info case; FillItemsSourceTask sets its
            // State.
            EmptyData = new EmptyData(InternetEmptyViewType.CountryInfo);
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }

        protected override async Task SyncData()
        {
            await Initialize();
        }

        /// <summary>
        /// Unlike Initialize, this path sets IsLoading to true before the load and back to false
        /// after it.
        /// </summary>
        protected override async Task ReloadData()
        {
            IsLoading = true;
            await FillItemsSourceTask();
            IsLoading = false;
        }

        protected override async Task SelectionChanged(object item)
        {
            // Any item that is not a CountryInfo, including null, is ignored.
            if (!(item is CountryInfo countryInfo))
                return;

            Logger.Log(LogLevel.Information, $"View model: {GetType()}. Method: {nameof(SelectionChanged)}. Country code: {countryInfo?.Code}. Country name: {countryInfo?.Name}. Country name localized: {countryInfo?.NameLocalized}. Country flag link: {countryInfo?.FlagLink}. Phone placeholder: {countryInfo?.PhonePlaceholder}. Phone number length: {countryInfo?.PhoneNumberLength}. Android Number Mask: {countryInfo?.AndroidNumberMask}. Ios number mask: {countryInfo?.IosNumberMask}");
            
            // Closes the screen and returns the chosen country as the ViewModelResult.
            await NavigationService.Close(this, new ViewModelResult(countryInfo));
        }

        protected override async Task FillItemsSourceTask()
        {
            // Waits on Blocker so that only one load runs at a time; it is released after the
            // wrapped call finishes.
            await Blocker.WaitAsync().ConfigureAwait(false);
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var result = await _countryInfoApiService.GetCountryInfo();
                if (!result.OperationSucceeded)
                {
                    // A failed load changes the empty view only when no items are shown yet, so an
                    // existing list stays visible after a later failure.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if(result.ErrorKey == AppSettings.ServiceUnavailableError)
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        else
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                    }
                    return;
                }

                // An empty response clears the old items and shows the empty-list state;
                // ItemsSource is replaced below in either case.
                if (result.Result.Count == 0)
                {
                    ItemsSource?.Clear();
                    EmptyData.State = EmptyViewState.EmptyList;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }
                ItemsSource = new List<CountryInfo>(result.Result);
            });
            Blocker.Release();
        }
    }
}
