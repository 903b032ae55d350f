namespace VALBETRA.Core.Units.Publications.Models.Interfaces
{
    /// <summary>
    ///     An item of the publications feed: a publication or a meeting
    /// </summary>
    public interface IPublicationData
    {
        string Id { get; }
    }
}
