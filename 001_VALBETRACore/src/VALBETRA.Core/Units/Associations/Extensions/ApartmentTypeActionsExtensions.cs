/*
 * Builds the list of role choices that a selector shows for an apartment, pairing each localized
 * role name with the command the caller passes for that role. The apartment type decides whether a
 * habitant choice is offered in addition to tenant and owner.
 */
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using System.Collections.Generic;
using System.Windows.Input;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class ApartmentTypeActionsExtensions
    {
        /// <summary>
        /// Habitant is offered only for APARTMENT and PRIVATE_BUILDING; every other type, including
        /// unlisted ones through default, gets tenant and owner only.
        /// </summary>
        public static List<SelectorItem> GetApartmentTypeActions(this ApartmentType apartmentType, ICommand chooseHabitantRoleCommand, ICommand chooseTenantRoleCommand, ICommand chooseOwnerRoleCommand)
        {
            switch (apartmentType)
            {
                case ApartmentType.APARTMENT:
                case ApartmentType.PRIVATE_BUILDING:
                    return GetApartmentActionsWithHabitant(chooseHabitantRoleCommand, chooseTenantRoleCommand, chooseOwnerRoleCommand);
                case ApartmentType.STORAGE:
                case ApartmentType.COMMERCIAL:
                case ApartmentType.GARAGE:
                case ApartmentType.OTHER:
                case ApartmentType.PARKING_PLACE:
                default:
                    return GetApartmentActionsWithoutHabitant(chooseTenantRoleCommand, chooseOwnerRoleCommand);
            }
        }

        /// <summary>
        /// Ids are positions in the list, 0 to 2, so tenant is Id 1 here but Id 0 in the list
        /// without habitant; callers should tell roles apart by their command, not by Id.
        /// </summary>
        private static List<SelectorItem> GetApartmentActionsWithHabitant(ICommand chooseHabitantRoleCommand, ICommand chooseTenantRoleCommand, ICommand chooseOwnerRoleCommand)
        {
            return new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = Translator.GetText("HabitantString"),
                    Id = 0,
                    Command = chooseHabitantRoleCommand
                },
                new SelectorItem
                {
                    Text = Translator.GetText("TenantString"),
                    Id = 1,
                    Command = chooseTenantRoleCommand
                },
                new SelectorItem
                {
                    Text = Translator.GetText("OWNER"),
                    Id = 2,
                    Command = chooseOwnerRoleCommand
                }
            };
        }

        /// <summary>
        /// Two items with Ids 0 and 1; the habitant command is not needed here and is not passed
        /// in.
        /// </summary>
        private static List<SelectorItem> GetApartmentActionsWithoutHabitant(ICommand chooseTenantRoleCommand, ICommand chooseOwnerRoleCommand)
        {
            return new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = Translator.GetText("TenantString"),
                    Id = 0,
                    Command = chooseTenantRoleCommand
                },
                new SelectorItem
                {
                    Text = Translator.GetText("OWNER"),
                    Id = 1,
                    Command = chooseOwnerRoleCommand
                }
            };
        }


    }
}
