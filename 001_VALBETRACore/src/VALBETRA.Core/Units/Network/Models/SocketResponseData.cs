namespace VALBETRA.Core.Units.Network.Models
{
    /// <summary>
    /// A message the server sends over the web socket: a notification of <see cref="Type"/>,
    /// or the answer to the request whose uuid is <see cref="OriginUuid"/>.
    /// </summary>
    public class SocketResponseData
    {
        public string Type { get; set; }

        public string OriginUuid { get; set; }

        public object Data { get; set; }
    }
}
