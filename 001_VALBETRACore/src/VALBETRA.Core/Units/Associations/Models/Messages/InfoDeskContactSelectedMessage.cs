/*
 * Messenger message carrying the selected InfoDeskContact in a get-only property, so subscribers
 * read it but cannot replace it.
 */
using System;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class InfoDeskContactSelectedMessage : MvxMessage
    {
        public InfoDeskContact Contact { get; }

        public InfoDeskContactSelectedMessage(Object sender, InfoDeskContact contact) : base(sender)
        {
            Contact = contact;
        }
    }
}
