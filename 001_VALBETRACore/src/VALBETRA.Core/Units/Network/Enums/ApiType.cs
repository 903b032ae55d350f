namespace VALBETRA.Core.Units.Network.Enums
{
    public enum ApiType
    {
        Accounting,

        Accrual,

        Associations,

        AssociationsDictionaries,

        Authorization,

        Feedback,

        Messenger,

        Notifications,

        Organization,

        Publications,

        Users
    }
}
