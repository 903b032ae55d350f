/*
 * Shows one info-desk entry with its contacts. Tapping a contact publishes a messenger message for
 * a subscriber to handle. A long press copies the contact's value to the clipboard and shows a
 * confirmation toast.
 */
using System.Collections.Generic;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;
using VALBETRA.Core.Units.Associations.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class InfoDeskItemPOCO
    {
        public InfoDeskItemPOCO(InfoDeskItem item)
        {
            Description = item.Description;
            Name = item.Name;
            // The list is taken by reference, so changes to the source item's contact list show up
            // here too.
            Contacts = item.Contacts;
        }
        public string Description { get; set; }
        public string Name { get; set; }
        public List<InfoDeskContact> Contacts { get; set; }
        
        private MvxCommand<InfoDeskContact> _selectionChangedCommand;

        /// <summary>
        /// Created on first access. Each execution publishes InfoDeskContactSelectedMessage with
        /// this item as sender and the chosen contact.
        /// </summary>
        public IMvxCommand<InfoDeskContact> SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<InfoDeskContact>(contact => Mvx.IoCProvider
                                                                              .Resolve<IMvxMessenger>()
                                                                              .Publish(new InfoDeskContactSelectedMessage(this, contact))));
        
        private MvxAsyncCommand<InfoDeskContact> _longClickCommand;

        public IMvxAsyncCommand<InfoDeskContact> LongClickCommand =>
            _longClickCommand ?? (_longClickCommand = new MvxAsyncCommand<InfoDeskContact>(async contact =>
            {
                // Copies contact.Value through the platform service. The contact must not be null.
                Mvx.IoCProvider.Resolve<IPlatformService>().CopyText(contact.Value);
                
                Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(Translator.GetText("Common.CopyContactToast"));
            }));
    }
}
