using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models
{
    /// <summary>
    /// One element of an autocomplete list, mapped from a server model.
    /// </summary>
    public class AutocompleteItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string ImageUrl { get; set; }

        public AutocompleteType AutocompleteType { get; set; }

        /// <summary>
        /// A value that goes with the element (the transport type of a brand, the code of a colour).
        /// </summary>
        public object Additional { get; set; }

        /// <summary>
        /// The elements that are chosen next inside this one (the streets or garage coops of an association).
        /// </summary>
        public List<AutocompleteItem> Subitems { get; set; }
    }
}
