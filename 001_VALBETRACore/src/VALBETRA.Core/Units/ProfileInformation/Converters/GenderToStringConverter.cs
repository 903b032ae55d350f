/*
 * Turns a Gender value into localized display text for MvvmCross bindings, looking up each text
 * through Translator by a resource key.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace VALBETRA.Core.Units.ProfileInformation.Converters
{
	public class GenderToStringConverter : MvxValueConverter<Gender, string>
	{
		protected override string Convert(Gender value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case Gender.UNDEFINED:
					return Translator.GetText("GenderString");
				case Gender.FEMALE:
					return Translator.GetText("FemaleGenderString");
				case Gender.MALE:
					return Translator.GetText("MaleGenderString");
				// Any value outside the three named members, such as an integer cast to Gender,
				// shows as an empty string.
				default:
					return string.Empty;
			}
		}
	}
}
