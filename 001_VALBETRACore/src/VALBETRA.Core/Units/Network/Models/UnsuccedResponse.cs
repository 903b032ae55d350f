namespace VALBETRA.Core.Units.Network.Models
{
    /// <summary>
    /// The answer a socket request gets when none came before its time ran out.
    /// </summary>
    public sealed class UnsuccedResponse : SocketResponseData
    {
        public static UnsuccedResponse Instance { get; } = new UnsuccedResponse();

        private UnsuccedResponse()
        {
        }
    }
}
