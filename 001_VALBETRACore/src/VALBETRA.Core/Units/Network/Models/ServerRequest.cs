using System;

namespace VALBETRA.Core.Units.Network.Models
{
    /// <summary>
    /// A request sent over the socket; its answer comes back with the request's id as origin.
    /// </summary>
    public class ServerRequest
    {
        public string Uuid { get; set; } = Guid.NewGuid().ToString();
    }
}
