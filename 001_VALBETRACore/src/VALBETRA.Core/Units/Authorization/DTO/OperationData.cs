/*
 * Wraps one operation id, serialized as operationId. The constructor sets it, but the field stays
 * public and writable.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class OperationData
    {
        [JsonProperty("operationId")] public string OperationId;

        public OperationData(string operationId)
        {
            OperationId = operationId;
        }
    }
}
