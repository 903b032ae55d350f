/*
 * Picks the res: icon path for a document's type, with a separate icon for each of DOC, EXCEL,
 * IMG, PDF and ZIP.
 */
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class FileFormatImageConverter : MvxValueConverter<DocumentType, string>
{
    protected override string Convert(DocumentType value, Type targetType, object parameter, CultureInfo culture)
    {
        switch (value)
        {
            case DocumentType.DOC:
                return "res:general_doc_icon";
            case DocumentType.EXCEL:
                return "res:general_xls_icon";
            case DocumentType.IMG:
                return "res:general_img_icon";
            case DocumentType.PDF:
                return "res:general_pdf_icon";
            case DocumentType.ZIP:
                return "res:general_zip_icon";
            // Any other DocumentType value returns an empty path rather than throwing. Adding a
            // type therefore needs a new case here to get an icon.
            default:
                return string.Empty;

        }
    }

}
