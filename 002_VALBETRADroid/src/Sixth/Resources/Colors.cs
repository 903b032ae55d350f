using VALBETRA.Droid;

namespace Sixth.Resources
{
    /// <summary>
    /// The colour resources that the meeting charts name under this class.
    /// </summary>
    public static class Colors
    {
        public static int GreenColor => Resource.Color.GreenColor;

        public static int redColor => Resource.Color.redColor;

        public static int refactor_willReviewColor => Resource.Color.refactor_willReviewColor;

        public static int refactor_willNotReviewColor => Resource.Color.refactor_willNotReviewColor;
    }
}
