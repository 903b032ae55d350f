/*
 * Copies one user who liked a publication into a flat object for a likes list, matched to incoming
 * records by Id.
 */
using VALBETRA.Core.Common;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class PublicationLikedUserPOCO
    {
        public PublicationLikedUserPOCO(PublicationLikedUser user)
        {
            this.Id = user.Id;
            // UserName is dereferenced, so a null user or a null UserName throws here.
            this.FullName = user.UserName.FullName;
            this.PhotoUrl = user.UserAvatar;
            this.Line2 = user.UserLine;
        }

        /// <summary>
        /// An overload, not an override of object.Equals, so collections that use default equality
        /// ignore it.
        /// </summary>
        public bool Equals(PublicationLikedUser user) => user.Id == Id;
        public string Id { get; set; }
        public string FullName { get; set; }
        public string PhotoUrl { get; set; }
        public string Line2 { get; set; }
    }
}
