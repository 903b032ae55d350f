namespace VALBETRA.Core.Units.Messenger.Models.FilePayloads
{
    /// <summary>
    /// The payload of a file message as the server stores it.
    /// </summary>
    public interface IPayloadDTO
    {
        string Description { get; set; }
    }
}
