/*
 * Sends analytics events through the Facebook App Events logger and tags each one with the current
 * user's id. The logger is created once per service from the application context. The user id is
 * read from the token service on every call, so it belongs to whoever is signed in when the event
 * fires.
 */
using Android.App;
using Android.OS;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Network.Interfaces;
using System;
using Xamarin.Facebook.AppEvents;

namespace VALBETRA.Droid.Services
{
    public class DroidAnalyticsService : IAnalyticsService
    {
        private ITimelessTokenService _timelessTokenService;
        private AppEventsLogger _logger;
        public DroidAnalyticsService(ITimelessTokenService timelessTokenService)
        {
            _timelessTokenService = timelessTokenService;
            _logger = AppEventsLogger.NewLogger(Application.Context);
        }

        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            // With no token the id is null and is sent as an empty string, so the UserId key is
            // always present.
            var userId = _timelessTokenService.TimelessToken?.UserId;

            // The enum member's name, not its numeric value, becomes the logged event name.
            string eventName = Enum.GetName(typeof(AnalyticsEvent), analyticsEvent);

            var bundle = new Bundle();
            bundle.PutString("UserId", userId ?? "");
            _logger.LogEvent(eventName, bundle);
        }

        public void AddOpenViewEvent(string viewName)
        {
            var userId = _timelessTokenService.TimelessToken?.UserId;

            // Uses the ViewOpened event name and adds the view name as a second parameter.
            string eventName = Enum.GetName(typeof(AnalyticsEvent), AnalyticsEvent.ViewOpened);

            var bundle = new Bundle();
            bundle.PutString("UserId", userId ?? "");
            bundle.PutString("ViewName", viewName);
            _logger.LogEvent(eventName, bundle);
        }
    }
}
