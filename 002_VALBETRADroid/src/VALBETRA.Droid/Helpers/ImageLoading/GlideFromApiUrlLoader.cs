/*
 * Loads images hosted under the app's API base URI with an authorization header. Before each load
 * it refreshes the token through the token service and rebuilds the shared static header set only
 * when the bearer value changed. It checks the hosting activity before and after the await, since
 * the refresh can outlast the activity. Users who are not authorized, and failed refreshes, get no
 * image.
 */
using System;
using System.Threading.Tasks;
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Model;
using MvvmCross;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Network.Interfaces;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideFromApiUrlLoader : GlideImageLoader
    {
        /// <summary>
        /// Shared by every instance and every call. It holds the last authorization header, so
        /// Glide URLs reuse it until the token changes.
        /// </summary>
        static IHeaders Headers { get; set; }

        public static bool Check(ImageView imageView, string url)
        {
            return url.StartsWith(SettingUriService.BaseUri, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// async void makes this fire-and-forget: callers cannot await it or observe its
        /// exceptions, and the Glide load starts only once the refresh completes.
        /// </summary>
        public override async void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null)
        {
            if (imageView is null)
            {
                return;
            }

            var isAcivityDestroyed = imageView.Context.GetActivity()?.IsDestroyed ?? true;
            if (isAcivityDestroyed)
            {
                return;
            }

            var isRefreshingSuccessful = await RefreshTokenForGlideHeader();
            // Re-checked because the activity may have been destroyed while the token was
            // refreshing.
            if (!isRefreshingSuccessful || (imageView.Context.GetActivity()?.IsDestroyed ?? true))
            {
                return;
            }
            
            var glideUrl = Headers is null ? new GlideUrl(url) : new GlideUrl(url, Headers);
            var glide = Glide.With(imageView.Context).Load(glideUrl);
            var glideWithProperties = SetGlideSource(glide, optionalParameters, imageView);
            glideWithProperties.Into(imageView);
        }

        static async Task<bool> RefreshTokenForGlideHeader()
        {
            // No refresh is attempted for a user who is not authorized, so nothing is loaded in
            // that case.
            var isAuthorized = Mvx.IoCProvider.Resolve<IAuthorizationService>().IsAutorized;
            if (!isAuthorized)
            {
                return false;
            }
            
            var refreshTokenResult = await Mvx.IoCProvider.Resolve<ITokenService>().RefreshToken();
            if (!refreshTokenResult.OperationSucceeded)
            {
                return false;
            }

            var jwToken = refreshTokenResult.Result?.Token;
            // Rebuilt when there is no header set, when the secure header key is absent, or when
            // its value differs from SettingUriService.Bearer, a space and the new token.
            // Otherwise the existing instance is kept.
            if (Headers is null || !Headers.Headers.ContainsKey(SettingUriService.SecureHeader) ||
                Headers.Headers[SettingUriService.SecureHeader] != SettingUriService.Bearer + " " + jwToken)
            {
                Headers = new LazyHeaders.Builder()
                    .AddHeader(SettingUriService.SecureHeader, SettingUriService.Bearer + " " + jwToken)
                    .Build();
            }

            return true;
        }
    }
}
