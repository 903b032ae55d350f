/*
 * Answer from a three-button confirmation; Positive is zero and the default.
 */
namespace VALBETRA.Core.Common.Enums.UserInteraction
{
    public enum ConfirmThreeButtonsResponse
    {
        Positive,
        Negative,
        Neutral
    }
}
