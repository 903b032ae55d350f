/*
 * Lists the resource types passed in the navigation parameter and closes with the one the user
 * picks, returning it as the result.
 */
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.ViewModels.Abstract;
using System.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.ViewModels.Associations.Counters
{
    public class SelectResourceTypeViewModel : BaseListViewModel
    {
        public override string Title => GetText("Counter.ResourceType");

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // False sorts before true, so types that can be added come first, and each group is
            // ordered by UtilityType.
            ItemsSource = parameter
                .Deserialize<System.Collections.Generic.List<ResourceType>>()
                .OrderBy(x => !x.CanAdd)
                .ThenBy(x => x.UtilityType)
                .ToList();
        }

        protected override async Task SelectionChanged(object item)
        {
            if (!(item is ResourceType resourceType))
            {
                return;
            }

            // Types that cannot be added stay on screen and the tap is ignored.
            if (!resourceType.CanAdd)
            {
                return;
            }

            await NavigationService.Close(this, new ViewModelResult(resourceType));
        }
    }
}
