/*
 * Turns formatted-text DTOs into styled Android text and maps the app's color and font enums to
 * platform values. SetFormattedLabel wraps the text in a SpannableString. For each format entry it
 * applies a color span and a weight span over the same index range, then hands the result to the
 * TextView. Colors come from color resources that are read as strings and parsed by
 * Color.ParseColor.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Common.Enums;
using Java.Util;
using Color = Android.Graphics.Color;

namespace VALBETRA.Droid.Extensions;

public static class ColorExtensions {
    public static void SetFormattedLabel(this TextView textView, TextDTO text) {
        // A null DTO returns early and leaves whatever the TextView already shows.
        if (text == null) {
            return;
        }

        SpannableString spannableString = new SpannableString(text.Text);

        // Each entry adds spans rather than replacing earlier ones, so overlapping ranges carry
        // several spans.
        foreach (var textFormat in text.Format)
        {
            spannableString.SetColorForText(textFormat.Color, textFormat.StartIndex, textFormat.LastIndex);
            spannableString.SetWeightPartOfText(textFormat.FontType, textFormat.StartIndex, textFormat.LastIndex);
        }

        textView.SetText(spannableString, TextView.BufferType.Spannable);
    }
    
    public static void SetColorForText(this SpannableString spannableString, ColorPalette colorEnum, int start, int end) {
        // SetSpan treats end as exclusive, and ExclusiveExclusive keeps text inserted at either
        // edge unstyled. For example, start 0 and end 5 color characters 0 through 4.
        spannableString.SetSpan(new ForegroundColorSpan(GetColorForPallete(colorEnum)), start, end, SpanTypes.ExclusiveExclusive);
    }
    
    public static void SetWeightPartOfText(this SpannableString spannableString, FontType fontType, int start, int end) {
        // BOLD is drawn with the sans-serif-medium family instead of a bold StyleSpan, so from
        // here GetFontWeight only receives non-BOLD values.
        if (fontType == FontType.BOLD) {
            spannableString.SetSpan(new TypefaceSpan("sans-serif-medium"), start, end, SpanTypes.ExclusiveExclusive);
        }
        else {
            spannableString.SetSpan(new StyleSpan(fontType.GetFontWeight()), start, end, SpanTypes.ExclusiveExclusive);
        }
    }
    
    public static Color GetColorForPallete(this ColorPalette colorPalette) {
        switch (colorPalette) {
            case ColorPalette.ACCENT_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_orange_accent_10);
            case ColorPalette.ACCENT_BUTTON_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_green_bg_button);
            case ColorPalette.LIGHTGRAY_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_green_divider);
            case ColorPalette.ALTERNATE_RED:
                return GetColorFromResources(Resource.Color.mtrl_red_error_text);
            case ColorPalette.WHITE_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_white);
            case ColorPalette.ALTERNATE_YELLOW:
                return GetColorFromResources(Resource.Color.mtrl_yellow_21);
            case ColorPalette.GRAY_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_grey);
            case ColorPalette.PRIMARY_TEXT_COLOR:
                return GetColorFromResources(Resource.Color.mtrl_black);
            case ColorPalette.ALTERNATE_BLUE:
                return GetColorFromResources(Resource.Color.mtrl_blue);
            default:
                // Any palette value without its own case falls back to mtrl_green_neutral_90.
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_90);
        }
    }
    
    public static TypefaceStyle GetFontWeight(this FontType fontType) {
        switch (fontType) {
            case FontType.BOLD:
                return TypefaceStyle.Bold;
            case FontType.ITALIC:
                return TypefaceStyle.Italic;
            default:
                return TypefaceStyle.Normal;
        }
    }
    
    public static Color GetColorFromResources(this int colorId)
    {
        // Reads the resource through the application context, so no Activity is needed. The string
        // must be a color that ParseColor accepts, or ParseColor throws.
        return Color.ParseColor(Android.App.Application.Context.Resources.GetString(colorId));
    }
}
