/*
 * Picks the title of the group selector when creating a publication: true shows the prompt to
 * select a group, false the title used once a group is selected.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Create publication group select title converter.
    /// </summary>
    public class CreatePublicationGroupSelectTitleConverter : MvxValueConverter<bool, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(bool value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The chosen key is looked up on every call, so the text follows the translator's
            // current language.
            return value ? Translator.GetText(Constants.LocalizableStrings.Publications_Create_SelectGroup) :
                           Translator.GetText(Constants.LocalizableStrings.Publications_Create_GroupSelected_Title);
        }

        #endregion
    }
}
