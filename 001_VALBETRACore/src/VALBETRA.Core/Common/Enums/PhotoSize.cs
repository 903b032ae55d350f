/*
 * Each size has an explicit integer, 50 up to 3000; casts yield these.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum PhotoSize
    {
        Preload = 50,
        Small = 300,
        Middle = 600,
        Large = 1000,
        Original = 3000
    }
}
