namespace VALBETRA.Core.Units.Network.Enums
{
    public enum PublicationsApiCommand
    {
        AnswerOnPublicationPercentage,

        GetPublicationLikedUsers,

        GetPublicationReactions,

        GetPublicationViewedUsers,

        SearchPublications,

        SyncPublications,

        ViewPublication
    }
}
