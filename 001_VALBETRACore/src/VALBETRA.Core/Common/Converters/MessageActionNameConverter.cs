/*
 * Gives the localized caption for each action in a message's action menu: delete, details, copy,
 * edit and reply.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Message action name converter.
    /// </summary>
    public class MessageActionNameConverter : MvxValueConverter<ActionTypeEnum, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(ActionTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            // The Data action is captioned with the messenger details string, and Copy uses a
            // general key rather than a messenger-prefixed one.
            switch (value)
            {
                case ActionTypeEnum.Delete:
                    return Translator.GetText(LocalizableStrings.DeleteString);
                case ActionTypeEnum.Data:
                    return Translator.GetText(LocalizableStrings.Messenger_Details);
                case ActionTypeEnum.Copy:
                    return Translator.GetText(LocalizableStrings.Copy);
                case ActionTypeEnum.Edit:
                    return Translator.GetText(LocalizableStrings.Messenger_Edit);
                case ActionTypeEnum.Reply:
                    return Translator.GetText(LocalizableStrings.Messenger_Reply);
                default:
                    // Any other action, including a value cast from an unlisted integer, gets an
                    // empty caption, so a menu bound to it shows a blank entry.
                    return string.Empty;
            }
        }

        #endregion
    }
}
