/*
 * Labels a user contact as email or as one of three kinds of phone, taking the phone kind from the
 * binding parameter.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Contact type converter.
    /// </summary>
    public class ContactTypeConverter : MvxValueConverter<UserContactType, string>
    {
        #region -- Overrides --

        protected override string Convert(UserContactType value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The parameter must be null or a boxed PhoneType; any other object makes this cast
            // throw.
            var phoneType = (PhoneType?)parameter;

            // Email is decided before the parameter is looked at, so an email contact gets the
            // email label whatever phone type is passed.
            if (value == UserContactType.EMAIL)
            {
                return Translator.GetText(Constants.LocalizableStrings.EmailString);
            }

            if (phoneType.HasValue)
            {
                switch (phoneType.Value)
                {
                    case PhoneType.MAIN:
                        return Translator.GetText(Constants.LocalizableStrings.Profile_Contacts_MainPhone);
                    case PhoneType.WORK:
                        return Translator.GetText(Constants.LocalizableStrings.Profile_Contacts_WorkPhone);
                    case PhoneType.LOGIN:
                        return Translator.GetText(Constants.LocalizableStrings.Profile_Contacts_LoginPhone);
                }
            }

            // A non-email contact with no phone type, or with a phone type outside the three
            // listed, yields an empty label.
            return string.Empty;
        }

        #endregion
    }
}
