/*
 * Maps a ConversationType to a localized label, which it looks up by resource key through
 * Translator.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger.Enums;
namespace VALBETRA.Core.Units.Publications.Extensions
{
    public static class GroupTypeStringExtensions
    {
        public static string GroupTypeString(this ConversationType conversationType)
        {
            switch (conversationType)
            {
                case ConversationType.PUBLIC:
                    return Translator.GetText("AssociationGroupsString");
                case ConversationType.SYSTEM:
                    return Translator.GetText("BuildingGroupsString");
                case ConversationType.CUSTOM:
                    return Translator.GetText("CustomGroupsString");
                // Any ConversationType other than PUBLIC, SYSTEM or CUSTOM yields an empty string
                // rather than an exception.
                default:
                    return string.Empty;
            }
        }
    }
}
