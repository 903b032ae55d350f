/*
 * Hides the view as Invisible only for IMG documents and shows it for every other document type.
 * It is the exact inverse of DocumentTypeToImageVisibilityConverter.
 */
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class DocumentTypeToFileInformationVisibilityConverter : MvxValueConverter<DocumentType, ViewStates>
{
    protected override ViewStates Convert(DocumentType value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == DocumentType.IMG)
            return ViewStates.Invisible;

        return ViewStates.Visible;
    }
}
