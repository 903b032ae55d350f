/*
 * Lists placeholder view states; None, being zero, is the default value.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum EmptyViewState
    {
        None,
        Loading,
        NoInternetConnection,
        EmptyList,
        EmptySearch,
        ServiceUnavailable,
        NotAuthorized
    }
}
