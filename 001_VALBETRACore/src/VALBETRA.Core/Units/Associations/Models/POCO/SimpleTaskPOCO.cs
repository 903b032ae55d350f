/*
 * Wraps one customer-service task for binding in a list. Update copies the task's fields into
 * properties, and several setters derive display values from them: the high-priority flag, the
 * subscriber line and the comment-count line. Three commands act on the task. Subscribing changes
 * local state first and then calls the subscribe service, while the other two navigate to the
 * subscriber list or the comments view. Both Subscribed and SubscribersCount rebuild
 * SubscribersCountString, so the text stays in step after either one changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class SimpleTaskPOCO : MvxNotifyPropertyChanged
    {
        public SimpleTaskPOCO()
        {
        }

        /// <summary>
        /// Delegates to Update, so construction and later refreshes share a single mapping path.
        /// </summary>
        public SimpleTaskPOCO(SimpleTask simpleTask) => Update(simpleTask);

        /// <summary>
        /// Keeps the source task; OpenCommentsCommand passes this object, not just the Id, to the
        /// comments view.
        /// </summary>
        public SimpleTask Task { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Id, CreatedAt, Subscribable, AuthorInformation and CreatedAtString are plain
        /// auto-properties and raise no change notification when reassigned.
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public bool Subscribable { get; set; }

        public AuthorData AuthorInformation { get; set; }

        public string CreatedAtString { get; set; }

        private string _categoryName;
        public string CategoryName
        {
            get => _categoryName;
            set => SetProperty(ref _categoryName, value);
        }

        private string _content;
        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        private CustomerTaskPriority _priority;
        public CustomerTaskPriority Priority
        {
            get => _priority;
            set
            {
                SetProperty(ref _priority, value);
                // Recomputed on every assignment, even when SetProperty finds the priority
                // unchanged. Only HIGH yields true.
                IsHighPriority = value == CustomerTaskPriority.HIGH;
            }
        }

        private CustomerTaskStatus _status;
        public CustomerTaskStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public CustomerTaskType _type;
        public CustomerTaskType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        private bool _subscribed;
        public bool Subscribed
        {
            get => _subscribed;
            set
            {
                SetProperty(ref _subscribed, value);
                // Rebuilds the subscriber line using the new flag together with the current count.
                SetSubscribersCount();
            }
        }

        private int _subscribersCount;
        public int SubscribersCount
        {
            get => _subscribersCount;
            set
            {
                SetProperty(ref _subscribersCount, value);
                // Rebuilds the subscriber line using the new count together with the current
                // Subscribed flag.
                SetSubscribersCount();
            }
        }

        private string _subscribersCountString;
        public string SubscribersCountString
        {
            get => _subscribersCountString;
            set => SetProperty(ref _subscribersCountString, value);
        }

        private string _commentsCountString;
        public string CommentsCountString
        {
            get => _commentsCountString;
            set => SetProperty(ref _commentsCountString, value);
        }

        private int _commentsCount;
        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                SetProperty(ref _commentsCount, value);
                // Combines the translated label and the number. For example, 5 comments gives the
                // label followed by ": 5".
                CommentsCountString = $"{Translator.GetText("CommentsCountString")}: {value}";
            }
        }

        private bool _isHighPriority;
        public bool IsHighPriority
        {
            get => _isHighPriority;
            set => SetProperty(ref _isHighPriority, value);
        }

        /// <summary>
        /// There are three cases. When not subscribed, the "other" text shows the full count. When
        /// subscribed with a count above 1, the "others and you" text shows the count minus one, so
        /// 3 shows 2. When subscribed with a count of 0 or 1, the "only me" text is used.
        /// </summary>
        private void SetSubscribersCount()
        {
            if (!Subscribed)
                SubscribersCountString = string.Format(Translator.GetText("CustomerService.SubscribersCountOther"), SubscribersCount.ToString());
            else if (SubscribersCount > 1)
                SubscribersCountString = string.Format(Translator.GetText("CustomerService.SubscribersCountOtherAndYou"), (SubscribersCount - 1).ToString());
            else
                SubscribersCountString = Translator.GetText("CustomerService.SubscribersCountOnlyMe");
        }

        private MvxAsyncCommand _subscribeCommand;
        public ICommand SubscribeCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _subscribeCommand ?? (_subscribeCommand = new MvxAsyncCommand(async () =>
                {
                    if (!Subscribable)
                        return;

                    // The count changes before the flag flips, so the line is built twice.
                    // Example: not subscribed with count 2 becomes count 3, still the "other" text
                    // with 3, and then Subscribed true gives "others and you" with 2.
                    if (Subscribed)
                        SubscribersCount--;
                    else
                        SubscribersCount++;
                    Subscribed = !Subscribed;

                    // The service is called only after local state has already changed, so the
                    // view updates before the call completes. Its outcome is not checked here.
                    await Mvx.IoCProvider
                        .Resolve<Interfaces.CustomerService.ITaskSubscribeService>()
                        .Subscribe(Id);
                }));
            }
        }

        private MvxAsyncCommand _openSubscribedUsersCommand;
        public ICommand OpenSubscribedUsersCommand
        {
            get
            {
                return _openSubscribedUsersCommand ?? (_openSubscribedUsersCommand = new MvxAsyncCommand(async () =>
                {
                    // Nothing opens when there are no subscribers. Otherwise the subscriber list
                    // is opened for this task's Id.
                    if (SubscribersCount == 0)
                        return;
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                        .Navigate<SubscribedUsersViewModel, ViewModelParameter>(
                         new ViewModelParameter(Id));
                }));
            }
        }

        private MvxAsyncCommand _openCommentsCommand;
        public ICommand OpenCommentsCommand
        {
            get
            {
                return _openCommentsCommand ?? (_openCommentsCommand = new MvxAsyncCommand(async () =>
                {
                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                    .Navigate<TaskCommentsViewModel, ViewModelParameter>(
                             new ViewModelParameter(Task));
                }));
            }
        }

        public void Update(SimpleTask simpleTask)
        {
            Task = simpleTask;
            Id = simpleTask.Id;
            CreatedAt = simpleTask.CreatedAt;
            CategoryName = simpleTask.CategoryName;
            Content = simpleTask.Content;
            Priority = simpleTask.Priority;
            Type = simpleTask.Type;
            Status = simpleTask.Status;
            // Subscribed is set before SubscribersCount. Each setter rebuilds the subscriber line,
            // and the second one sees both new values, so the final text matches the task.
            Subscribed = simpleTask.Subscribed;
            Subscribable = simpleTask.Subscribable;
            SubscribersCount = simpleTask.SubscribersCount;
            AuthorInformation = simpleTask.AuthorInformation;
            CommentsCount = simpleTask.CommentsCount;
            // Formats the creation time as the display string through DateConvertor.
            CreatedAtString = DateConvertor.ItemCreatedUpdatedString(simpleTask.CreatedAt);
        }
    }
}
