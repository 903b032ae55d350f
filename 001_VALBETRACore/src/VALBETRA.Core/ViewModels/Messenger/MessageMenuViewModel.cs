/*
 * Lists the message actions passed in through navigation and closes itself, returning the chosen
 * action as its result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross.ViewModels;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Messenger
{
    public class MessageMenuViewModel : BaseListViewModel
    {
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // A null parameter leaves ItemsSource null.
            ItemsSource = parameter?.Deserialize<List<ActionTypeEnum>>();
        }
        protected override async Task SelectionChanged(object item)
        {
            ActionTypeEnum? action;
            // Items that are not an ActionTypeEnum are ignored and the screen stays open.
            if (item is ActionTypeEnum actionEnum)
                action = actionEnum;
            else
                return;

            await NavigationService.Close(this,
                new ViewModelResult(action));
        }
    }
}
