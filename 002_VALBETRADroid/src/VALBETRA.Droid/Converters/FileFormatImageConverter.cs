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
            case DocumentType.Txt:
                return "res:general_doc_icon";
            case DocumentType.Xlsx:
                return "res:general_xls_icon";
            case DocumentType.Image:
            case DocumentType.Other:
                return "res:general_img_icon";
            case DocumentType.Pdf:
                return "res:general_pdf_icon";
            case DocumentType.Zip:
                return "res:general_zip_icon";
            default:
                return string.Empty;

        }
    }

}
