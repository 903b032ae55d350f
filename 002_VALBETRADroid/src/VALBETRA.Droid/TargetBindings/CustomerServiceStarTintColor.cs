/*
 * Tints an ImageView by customer task status. SetValue casts the target and the value, maps the
 * status to a color resource id, and passes that id to the SetColorFilter extension.
 */
using Android.Widget;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.TargetBindings
{
    public class CustomerServiceStarTintColor : BaseTargetBinding<ImageView, CustomerTaskStatus>
    {
        public CustomerServiceStarTintColor(object target) : base(target)
        {
        }

        public static string PropertyName => "StatusTint";

        public override void SetValue(object value)
        {
            var view = (ImageView) Target;
            var status = (CustomerTaskStatus) value;
            // Statuses other than NEW and DONE match no case, so color stays 0 and is passed to
            // SetColorFilter as it is.
            int color = 0;
            switch (status)
            {
                case CustomerTaskStatus.NEW:
                    color = Resource.Color.yellowColor;
                    break;
                case CustomerTaskStatus.DONE:
                    color = Resource.Color.GreenColor;
                    break;
            }

            ColorFilterExtensions.SetColorFilter(view, color);
        }
    }
}
