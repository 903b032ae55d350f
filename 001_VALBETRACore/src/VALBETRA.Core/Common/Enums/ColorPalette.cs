/*
 * Names the palette colors: a base set of primary, accent, text, gray, background and white
 * entries, followed by a group of alternate hues.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum ColorPalette
    {
        DARK_PRIMARY_COLOR,

        PRIMARY_COLOR,

        ACCENT_COLOR,

        ACCENT_BUTTON_COLOR,

        PRIMARY_TEXT_COLOR,

        SECONDARY_TEXT_COLOR,

        GRAY_COLOR,

        LIGHTGRAY_COLOR,

        BACKGROUND_COLOR,

        WHITE_COLOR,
        
        /// <summary>
        /// The alternate hues follow the base colors, and with no explicit values the members
        /// number upward from zero.
        /// </summary>
        ALTERNATE_RED,

        ALTERNATE_PINK,
        
        ALTERNATE_PURPLE,
        
        ALTERNATE_INDIGO,
        
        ALTERNATE_BLUE,
        
        ALTERNATE_LIGHTBLUE,
        
        ALTERNATE_CYAN,
        
        ALTERNATE_GREEN,
        
        ALTERNATE_LIME,
        
        ALTERNATE_YELLOW,
        
        ALTERNATE_AMBER,
        
        ALTERNATE_ORANGE,
        
        ALTERNATE_DEEP_ORANGE,
        
        ALTERNATE_BROWN,
        
        ALTERNATE_BLUE_GRAY
    }
}
