namespace VALBETRA.Core.Units.Network.Enums
{
    public enum PrivacyPolicyApiCommand
    {
        GetPrivacyPolicyLink
    }
}
