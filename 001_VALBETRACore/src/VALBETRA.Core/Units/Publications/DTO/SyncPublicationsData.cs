/*
 * JSON body for a publication sync that carries a lastUpdate value.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.DTO
{
	public class SyncPublicationsData
	{
		[JsonProperty(PropertyName = "lastUpdate")]
		public long LastUpdate;

		public SyncPublicationsData(long lastUpdate)
		{
			LastUpdate = lastUpdate;
		}
	}
}
