using System;
using System.Globalization;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// The text of a role in an apartment (its name is its text's key, as the role choices show it); none for no role.
    /// </summary>
    public class RoleInApartmentConverter : MvxValueConverter<RoleInApartment?, string>
    {
        #region -- Overrides --

        protected override string Convert(RoleInApartment? value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            return value.HasValue ? Translator.GetText(value.Value.ToString()) : string.Empty;
        }

        #endregion
    }
}
