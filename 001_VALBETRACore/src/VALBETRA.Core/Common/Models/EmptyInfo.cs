namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// The server's texts for an empty screen (the profile's Empties, by InternetEmptyViewType name).
    /// </summary>
    public class EmptyInfo
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string DescriptionSecondary { get; set; }

        public string Button { get; set; }

        public string Details { get; set; }
    }
}
