/*
 * MvvmCross messenger message that carries the CommentUser whose author details should be shown.
 */
using VALBETRA.Core.Units.Publications.Models;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class ShowCommentAuthorInfo : MvxMessage
    {
        public CommentUser User { get; }

        public ShowCommentAuthorInfo(object sender, CommentUser user) : base(sender)
        {
            User = user;
        }
    }
}
