/*
 * Exposes a single read-only HasAccess flag.
 */
namespace VALBETRA.Core.Common.Interfaces
{
    public interface INetworkAccessibilityService
    {
        bool HasAccess { get; }
    }
}
