/*
 * Holds the fields a screen shows for an autocomplete element, copied one by one from an
 * AutocompleteItem, with ImageUrl carried over as LogoUrl.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models
{
    /// <summary>
    /// An autocomplete element as the screens show and hand it back.
    /// </summary>
    public class AutocompletePOCO
    {
        public AutocompletePOCO()
        {
        }

        public AutocompletePOCO(AutocompleteItem item)
        {
            // A null item leaves every property at its default, the same as the parameterless
            // constructor.
            if (item is null)
            {
                return;
            }

            Id = item.Id;
            Title = item.Title;
            Subtitle = item.Subtitle;
            LogoUrl = item.ImageUrl;
            AutocompleteType = item.AutocompleteType;
            Additional = item.Additional;
            // The Subitems list is shared with the item rather than copied, so a change to one
            // list shows in both.
            Subitems = item.Subitems;
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string LogoUrl { get; set; }

        public AutocompleteType AutocompleteType { get; set; }

        public object Additional { get; set; }

        public List<AutocompleteItem> Subitems { get; set; }
    }
}
