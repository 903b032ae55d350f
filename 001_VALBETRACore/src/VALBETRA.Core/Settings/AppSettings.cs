/*
 * Holds app-wide constants and mutable static defaults: app and database names, phone formatting,
 * page sizes, file limits, voting variant ids and storage paths. The path properties are
 * recomputed on every read from AppName, so assigning AppName changes all of them.
 */
namespace VALBETRA.Core.Settings
{
    public class AppSettings
    {
		public static string AppName = "VALBETRAOnline";

		public static string DatabaseName = "ocbb.db";

		public static string DefaultPhoneNumberPrefix = "+380";

		public const string ResetMainViewModelPresentationKey = "ResetMainViewModel";

		/// <summary>
		/// Thirteen symbols is the four-character "+380" prefix plus nine digits.
		/// </summary>
		public static int PhoneNumberSymbolsCount = 13;

		/// <summary>
		/// Both this mask and the Android one have nine digit slots (2+3+2+2), which matches the
		/// digits after the prefix.
		/// </summary>
		public static string DefaultIosPhoneMask = "[00] [000] [00] [00]";

		public static string DefaultDroidPhoneMask = "## ### ## ##";

        public static int LargePageSize = 50;

        public static int DefaultPageSize = 20;

        public static int SmallPageSize = 10;

        /// <summary>
        /// The limit is 30,000,000 bytes, which is decimal megabytes and slightly below 30 MiB
        /// (31,457,280).
        /// </summary>
        public static long MaxFileSize = 30000000; // 30Mb

        public static int DefaultPublicationEpirationDays = 14;

        public const string PushNotificationServiceKey = "<PUSH_NOTIFICATION_SERVICE_KEY>";

        public static string VotingForVariantId = "be81a5c7-3976-4c98-9551-0eb250c65e4f";

        public static string VotingAgainstVariantId = "5e77ac93-b582-40fc-9cc1-a8da241c12dd";

        public static string VotingAbstainedVariantId = "b6126937-2bfc-4480-bac1-03aab00d44e3";

        public static int DefaultReconnectTimeoutInSeconds = 30;

        public static string ImagesPath => $"{AppName}/Images";

        public static string FilesPath => $"{AppName}/Files";

        /// <summary>
        /// With the default AppName this resolves to "VALBETRAOnline/Images/Cache".
        /// </summary>
        public static string ImagesCachePath => $"{ImagesPath}/Cache";

        public static string ServiceUnavailableError => "service_unavailable";

        public static int DefaultLaunchCountBeforeRequestReview = 15;

        public static string AndroidDefaultChanelName = "DefaultChannel";
    }
}
