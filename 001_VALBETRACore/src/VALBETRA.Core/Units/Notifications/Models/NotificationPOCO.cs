/*
 * Wraps a server Notification as a bindable list item based on RangedCollectionPOCO. Init copies
 * the fields and formats UnixTime into a display string once. Equals matches a server model by Id,
 * and NeedUpdate reports whether any compared field differs from it. Only Status raises change
 * notification. Services are resolved from the MvvmCross IoC container at the moment they are
 * needed.
 */
using System;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models.Messages;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Text = VALBETRA.Core.Common.DTO.TextDTO;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class NotificationPOCO : RangedCollectionPOCO<Notification>
  {
    /// <summary>
    /// Leaves every field at its default until Init is called.
    /// </summary>
    public NotificationPOCO()
    {

    }
    public NotificationPOCO(Notification notification)
    {
      Init(notification);
    }

    /// <summary>
    /// Sealed, so the constructor's call to this virtual method can never reach a further override
    /// in a subclass.
    /// </summary>
    public override sealed void Init(Notification notification)
    {
      Notification = notification;
      Id = notification.Id;
      UnixTime = notification.UnixTime;
      // Time is computed only here, so it keeps the text formatted at Init and does not refresh as
      // time passes.
      Time = DateConvertor.AppropriateStringChat(DateConvertor.UnixTimeStampToDateTime(UnixTime));
      ReferenceId = notification.ReferenceId;
      ApartmentId = notification.ApartmentId;
      Priority = notification.Priority;
      Status = notification.Status;
      Text = notification.Text;
      Type = notification.Type;
      // For VERSION notifications, asks IVersionsService whether the referenced version is new; if
      // not, the secondary text is shown. Other types leave VersionPriority and IsNewVersion as
      // they were, which is null and false for a fresh item.
      if (Type == NotificationType.VERSION)
      {
        VersionPriority = notification.VersionPriority;
        IsNewVersion = Mvx.IoCProvider.Resolve<IVersionsService>().IsNewVersion(notification.ReferenceId);
        if (!IsNewVersion)
        {
          Text = notification.SecondaryText;
        }
      }
    }

    /// <summary>
    /// Text, SecondaryText, ApartmentId and VersionPriority are not compared, so a change in only
    /// those fields returns false.
    /// </summary>
    public override bool NeedUpdate(Notification notification)
    {
      return UnixTime != notification.UnixTime ||
             ReferenceId != notification.ReferenceId ||
             Priority != notification.Priority ||
             Status != notification.Status ||
             Type != notification.Type;
    }

    /// <summary>
    /// Compares only Id against the server model, so two notifications with the same id count as
    /// equal even if their other fields differ.
    /// </summary>
    public override bool Equals(Notification notification)
    {
      return notification.Id == Id;
    }

    public override string Id { get; set; }
    public Notification Notification { get; set; }
    public string ReferenceId { get; set; }
    public string ApartmentId { get; set; }
    public long UnixTime { get; set; }
    public string Time { get; set; }
    public NotificationPriority? Priority { get; set; }
    public Text Text { get; set; }
    public NotificationType? Type { get; set; }

    private NotificationStatus? _status;
    /// <summary>
    /// The only property that raises change notification through SetProperty, so bindings see read
    /// or unread changes; the others are plain properties.
    /// </summary>
    public NotificationStatus? Status
    {
      get => _status;
      set => SetProperty(ref _status, value);
    }

    public VersionPriority? VersionPriority { get; set; }
    public bool IsNewVersion { get; set; }

    private MvxCommand _openMenuCommand;
    /// <summary>
    /// Created lazily on first get and cached. Running it publishes an OpenMenuNotificationMessage
    /// with this item as both the notification and the sender.
    /// </summary>
    public IMvxCommand OpenMenuCommand
    {
      get => _openMenuCommand ?? (_openMenuCommand = new MvxCommand(() =>
                 Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenMenuNotificationMessage(this, this))));

    }
  }
}
