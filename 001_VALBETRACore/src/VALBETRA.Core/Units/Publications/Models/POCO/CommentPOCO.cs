/*
 * Wraps a server comment for display in a bound list: Init copies the comment's id, time, type,
 * decoded payload and author details, and later refreshes go through NeedUpdate and Update, which
 * look only at the like state. IsLiked and LikesCount raise change notifications so the view
 * redraws them in place. The commands do no work of their own; each resolves the messenger and
 * publishes a message carrying this object, and subscribers act on it.
 */
using System;
using System.Windows.Input;
using VALBETRA.Core.Common;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Factories;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class CommentPOCO : RangedCollectionPOCO<Comment>
    {
        private bool _isLiked;
        private int _likesCount;

        public override string Id {get; set;}
        public long CreateTime { get; set; }
        public ContentType Type { get; set; }
        public string SenderId { get; set; }
        public IPayload Payload { get; set; }
        public string AuthorAvatarUrl { get; set; }
        public string AuthorLine2 { get; set; }
        public string UserShortName { get; set; }
        public string MessageTime { get; set; }
        public bool IsMine { get; set; }
        public CommentUser UserInfo { get; set; }

        public bool IsLiked
        {
            get => _isLiked;
            set => SetProperty(ref _isLiked, value);
        }

        public int LikesCount
        {
            get => _likesCount;
            set
            {
                SetProperty(ref _likesCount, value);
                RaisePropertyChanged(nameof(LikesCountString));
            }
        }

        public string LikesCountString => LikesCount.ToString();

        public override void Init(Comment t)
        {
            this.Id = t.Id;
            this.CreateTime = t.CreateTime;
            this.Type = t.MessageType;

            // The raw payload is decoded according to MessageType; with no raw payload, Payload
            // stays null and the photo command does nothing.
            if (t.Payload != null)
                this.Payload = MessagePayloadFactory.GetPayload(t.Payload, t.MessageType);

            // Without UserInfo the object stops here, with author fields null, IsMine false,
            // IsLiked false and LikesCount 0.
            if (t.UserInfo == null)
                return;

            this.UserInfo = t.UserInfo;
            this.SenderId = t.UserInfo.Id;
            this.AuthorAvatarUrl = t.UserInfo.AvatarLink;
            this.AuthorLine2 = t.UserInfo.Line2;
            this.UserShortName = t.UserInfo.ShortName;
            // Compares against the signed-in profile; if there is no profile the left side is
            // null, which matches only a null SenderId.
            this.IsMine = Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id == this.SenderId;
            this.IsLiked = t.CommentLikes?.IsLiked ?? false;
            this.LikesCount = t.CommentLikes?.LikesCount ?? 0;
        }

        public void Update(Comment comment)
        {
            IsLiked = comment.CommentLikes?.IsLiked ?? false;
            LikesCount = comment.CommentLikes?.LikesCount ?? 0;
        }

        public override bool NeedUpdate(Comment comment)
        {
            return comment.CommentLikes?.IsLiked != IsLiked || comment.CommentLikes?.LikesCount != LikesCount;
        }

        /// <summary>
        /// Matches items by Id alone, so a refreshed copy of the same comment counts as equal.
        /// </summary>
        public override bool Equals(Comment t) => Id == t.Id;

        private MvxCommand _showFullScreenPhotoCommand;
        /// <summary>
        /// Created once and cached on first read; publishes only for PHOTO comments whose decoded
        /// payload really is a PhotoPayload.
        /// </summary>
        public ICommand ShowScreenPhotoCommand =>
            _showFullScreenPhotoCommand ??= (_showFullScreenPhotoCommand = new MvxCommand(() =>
            {
                if (Type != ContentType.PHOTO)
                    return;

                if (!(Payload is PhotoPayload photoPayload))
                    return;

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowFullPhotoMessage(this, photoPayload));
            }));

        private MvxCommand _showAuthorInformationCommand;
        public ICommand ShowAuthorInformationCommand =>
            _showAuthorInformationCommand ??= (_showAuthorInformationCommand = new MvxCommand(() =>
            {
                // Own comments publish nothing, so this command does nothing for the current
                // user's comments.
                if (IsMine)
                    return;

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowCommentAuthorInfo(this, this.UserInfo));
            }));

        private MvxCommand _showMenuCommand;
        public ICommand ShowMenuCommand =>
            _showMenuCommand ??= (_showMenuCommand = new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CommentMenuMessage(this, this));
            }));

        private MvxCommand _setLikeCommand;
        public ICommand SetLikeCommand =>
        _setLikeCommand ??= (_setLikeCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CommentLikeMessage(this, this));
        }));

        private MvxCommand _showLikesDetailsCommand;
        public ICommand ShowLikesDetailsCommand =>
        _showLikesDetailsCommand ??= (_showLikesDetailsCommand = new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CommentShowUsers(this, this));
        }));
    }
}
