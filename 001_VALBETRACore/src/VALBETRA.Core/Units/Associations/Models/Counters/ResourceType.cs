/*
 * Pairs a utility type with a resource name and an add flag. It has no JSON mappings.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Models.Counters
{
	public class ResourceType
	{
		public UtilityType UtilityType { get; set; }

		public string ResourceName { get; set; }

		public bool CanAdd { get; set; }

		/// <summary>
		/// The empty constructor allows object-initializer use and creation by serializers that
		/// require one.
		/// </summary>
		public ResourceType()
		{
		}

		public ResourceType(UtilityType utilityType, string resourceName, bool canAdd)
		{
			UtilityType = utilityType;
			ResourceName = resourceName;
			CanAdd = canAdd;
		}
	}
}
