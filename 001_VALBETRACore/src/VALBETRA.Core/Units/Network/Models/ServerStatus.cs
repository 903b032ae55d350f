namespace VALBETRA.Core.Units.Network.Models
{
    /// <summary>
    /// The body the server answers a failed request with.
    /// </summary>
    public class ServerStatus
    {
        public string Message { get; set; }
    }
}
