/*
 * Shape of a photo by its aspect: square, vertical or horizontal.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{

    public enum PhotoOrientation
    {
        Square,
        Vertical,
        Horizontal
    }
}
