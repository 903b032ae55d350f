namespace VALBETRA.Core.Units.Network.Enums
{
    public enum AuthorizationApiCommand
    {
        CheckCallStatus,

        CheckConfirmationCode,

        CheckPhoneNumber,

        GetConfirmationCode,

        Login
    }
}
