/*
 * JSON model of one notification as the server sends it, with each JsonProperty mapping a
 * camelCase key. The enum fields are nullable, so a missing key leaves them null instead of giving
 * them an enum default. NotificationPOCO.Init copies these values into the list item.
 */
using System;
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Units.Notifications.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class Notification
  {
    /// <summary>
    /// NotificationsComparer sorts by this value, and NotificationStorageService compares maxima of
    /// it to decide whether new notifications arrived.
    /// </summary>
    [JsonProperty(PropertyName = "unixTime")]
    public long UnixTime { get; set; }

    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    /// <summary>
    /// For VERSION notifications, NotificationPOCO passes this value to
    /// IVersionsService.IsNewVersion.
    /// </summary>
    [JsonProperty(PropertyName = "referenceId")]
    public string ReferenceId { get; set; }

    [JsonProperty(PropertyName = "apartmentId")]
    public string ApartmentId { get; set; }

    [JsonProperty(PropertyName = "priority")]
    public NotificationPriority? Priority { get; set; }

    [JsonProperty(PropertyName = "status")]
    public NotificationStatus? Status { get; set; }

    [JsonProperty(PropertyName = "text")]
    public TextDTO Text { get; set; }

    /// <summary>
    /// Only read for VERSION notifications whose version is not new, where it replaces Text.
    /// </summary>
    [JsonProperty(PropertyName = "secondaryText")]
    public TextDTO SecondaryText { get; set; }

    [JsonProperty(PropertyName = "type")]
    public NotificationType? Type { get; set; }

    [JsonProperty(PropertyName = "ownerNotification")]
    public OwnerNotification OwnerNotification { get; set; }

    [JsonProperty(PropertyName = "versionPriority")]
    public ProfileInformation.Enums.VersionPriority? VersionPriority { get; set; }
  }
}
