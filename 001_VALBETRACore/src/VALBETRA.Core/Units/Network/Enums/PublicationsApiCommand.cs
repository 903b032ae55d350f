namespace VALBETRA.Core.Units.Network.Enums
{
    public enum PublicationsApiCommand
    {
        AddPublication,

        AnswerOnPublicationPercentage,

        ChangeStatus,

        EditPublication,

        GetPublication,

        GetPublicationLikedUsers,

        GetPublicationReactions,

        GetPublicationViewedUsers,

        RatePublication,

        SearchPublications,

        SyncPublications,

        ViewPublication
    }
}
