/*
 * Display row for one app version, copying the priority, name and number from a Version.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace VALBETRA.Core.Units.ProfileInformation.Models.POCO
{
	public class VersionHistoryPOCO
	{
		public VersionPriority Priority { get; set; }

		public string VersionName { get; set; }
		public string VersionNumberName { get; set; }
		public string VersionNumber { get; set; }
		public bool NeedUpdate { get; set; }

		public VersionHistoryPOCO(Version version)
		{
			Priority = version.Priority;
			VersionName = version.Name;
			VersionNumber = version.Number;
			VersionNumberName = version.VersionName;

			// Each construction resolves IVersionsService from the IoC container, so the container
			// must be set up first. NeedUpdate records whether that service reports this number as
			// a new version.
			NeedUpdate = MvvmCross.Mvx.IoCProvider.Resolve<VALBETRA.Core.Units.ProfileInformation.Interfaces.IVersionsService>().IsNewVersion(VersionNumber);
		}
	}
}
