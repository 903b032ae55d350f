/*
 * Lists loading states; Loaded is zero, so an unset value reads Loaded.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum LoadingState
    {
        Loaded,
        Loading,
        Error,
        WaitingForNetwork
    }
}
