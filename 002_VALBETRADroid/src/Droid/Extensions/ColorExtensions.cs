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
        if (text == null) {
            return;
        }

        SpannableString spannableString = new SpannableString(text.Text);

        foreach (var textFormat in text.Format)
        {
            spannableString.SetColorForText(textFormat.Color, textFormat.StartIndex, textFormat.LastIndex);
            spannableString.SetWeightPartOfText(textFormat.FontType, textFormat.StartIndex, textFormat.LastIndex);
        }

        textView.SetText(spannableString, TextView.BufferType.Spannable);
    }
    
    public static void SetColorForText(this SpannableString spannableString, ColorPalette colorEnum, int start, int end) {
        spannableString.SetSpan(new ForegroundColorSpan(GetColorForPallete(colorEnum)), start, end, SpanTypes.ExclusiveExclusive);
    }
    
    public static void SetWeightPartOfText(this SpannableString spannableString, FontType fontType, int start, int end) {
        if (fontType == FontType.Medium) {
            spannableString.SetSpan(new TypefaceSpan("sans-serif-medium"), start, end, SpanTypes.ExclusiveExclusive);
        }
        else {
            spannableString.SetSpan(new StyleSpan(fontType.GetFontWeight()), start, end, SpanTypes.ExclusiveExclusive);
        }
    }
    
    public static Color GetColorForPallete(this ColorPalette colorPalette) {
        switch (colorPalette) {
            case ColorPalette.Accent10:
                return GetColorFromResources(Resource.Color.mtrl_orange_accent_10);
            case ColorPalette.Accent20:
                return GetColorFromResources(Resource.Color.mtrl_orange_accent_20);
            case ColorPalette.BackgroundButton:
                return GetColorFromResources(Resource.Color.mtrl_green_bg_button);
            case ColorPalette.Divider:
                return GetColorFromResources(Resource.Color.mtrl_green_divider);
            case ColorPalette.Fish20:
                return GetColorFromResources(Resource.Color.mtrl_mint_fish_20);
            case ColorPalette.Fish40:
                return GetColorFromResources(Resource.Color.mtrl_mint_fish_40);
            case ColorPalette.Neutral10:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_10);
            case ColorPalette.Neutral20:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_20);
            case ColorPalette.Neutral30:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_30);
            case ColorPalette.Neutral40:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_40);
            case ColorPalette.Neutral50:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_50);
            case ColorPalette.Neutral60:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_60);
            case ColorPalette.Neutral70:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_70);
            case ColorPalette.Neutral80:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_80);
            case ColorPalette.Neutral90:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_90);
            case ColorPalette.SeparatorButton:
                return GetColorFromResources(Resource.Color.mtrl_green_separator_button);
            case ColorPalette.Shadow:
                return GetColorFromResources(Resource.Color.mtrl_green_shadow);
            case ColorPalette.TextError:
                return GetColorFromResources(Resource.Color.mtrl_red_error_text);
            case ColorPalette.Fish43:
                return GetColorFromResources(Resource.Color.mtrl_red_fish_43);
            case ColorPalette.White:
                return GetColorFromResources(Resource.Color.mtrl_white);
            case ColorPalette.Yellow21:
                return GetColorFromResources(Resource.Color.mtrl_yellow_21);
            case ColorPalette.Grey:
                return GetColorFromResources(Resource.Color.mtrl_grey);
            case ColorPalette.Accent30:
                return GetColorFromResources(Resource.Color.mtrl_orange_accent_30);
            case ColorPalette.Black:
                return GetColorFromResources(Resource.Color.mtrl_black);
            case ColorPalette.Blue:
                return GetColorFromResources(Resource.Color.mtrl_blue);
            default:
                return GetColorFromResources(Resource.Color.mtrl_green_neutral_90);
        }
    }
    
    public static TypefaceStyle GetFontWeight(this FontType fontType) {
        switch (fontType) {
            case FontType.Medium:
                return TypefaceStyle.Bold;
            case FontType.Regular:
                return TypefaceStyle.Italic;
            default:
                return TypefaceStyle.Normal;
        }
    }
    
    public static Color GetColorFromResources(this int colorId)
    {
        return Color.ParseColor(Android.App.Application.Context.Resources.GetString(colorId));
    }
}
