/*
 * Represents one entry in a task's comment thread, which is either a plain comment or a status
 * change, for display with a context menu. The constructor copies author, time and content fields
 * and builds the menu actions. ActionCommand publishes the chosen action through the messenger
 * with this item as both sender and payload, leaving the handling to subscribers of
 * MenuActionCommentMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using Extend;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class TaskCommentPOCO : MvxNotifyPropertyChanged, IMenuActions
    {
        public TaskCommentPOCO(TaskComment taskComment, string ownUserId)
        {
            Id = taskComment.Id;
            // An entry without a Status counts as a plain comment. An entry with a Status is a
            // status change, whose text, if any, is still read into Comment.
            IsComment = taskComment.Status == null;
            Comment = taskComment.StatusComment;
            Status = taskComment.Status;

            // If the author information is missing, the null-conditional leaves the avatar link,
            // name and second line null.
            AuthorAvatarImageLink = taskComment.AuthorInformation?.AuthorFullPhotoUrl;
            AuthorName = taskComment.AuthorInformation?.AuthorFullName;
            AuthorLine2 = taskComment.AuthorInformation?.AuthorLine2;

            CreatedTime = taskComment.CreatedAt;

            // Actions exist only when there is text. Copy is always offered, and Edit is added
            // only when the author id equals ownUserId. Empty text leaves ActionsForComment null,
            // and because the list is built only here, a later Update does not change it.
            if (!Comment.IsNullOrEmpty())
            {
                ActionsForComment = new List<ActionTypeEnum>
                {
                    ActionTypeEnum.Copy
                };

                if (taskComment.AuthorInformation?.AuthorId == ownUserId)
                    ActionsForComment.Add(ActionTypeEnum.Edit);
            }
        }

        /// <summary>
        /// Replaces only the text; the author, status and menu actions keep their constructed
        /// values.
        /// </summary>
        public void Update(TaskComment taskComment) => Comment = taskComment.StatusComment;

        public string Id { get; set; }
        public string AuthorAvatarImageLink { get; set; }
        public string AuthorName { get; set; }
        public string AuthorLine2 { get; set; }
        public DateTime CreatedTime { get; set; }
        public bool IsComment { get; set; }

        private string _comment;
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        public CustomerTaskStatus? Status { get; set; }

        public List<ActionTypeEnum> ActionsForComment { get; }

        private MvxCommand<ActionTypeEnum> _actionCommand;
        public ICommand ActionCommand =>
            _actionCommand ?? (_actionCommand = new MvxCommand<ActionTypeEnum>(action =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>()
                .Publish(new MenuActionCommentMessage(this, this, action));
            }));
    }
}
