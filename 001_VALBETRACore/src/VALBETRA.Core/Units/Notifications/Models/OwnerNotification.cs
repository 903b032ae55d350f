/*
 * JSON shapes for the ownerNotification payload nested in Notification: a text plus the sender,
 * the apartment and the association it concerns. Each property maps to a camelCase key through
 * JsonProperty. The three nested classes carry ids and display fields such as names, avatar or
 * logo links, a position and an address.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class OwnerNotification
  {
    [JsonProperty("text")]
    public string Text { get; set; }

    [JsonProperty("sender")]
    public OwnerNotificationSender Sender { get; set; }

    [JsonProperty("apartment")]
    public OwnerNotificationApartment Apartment { get; set; }

    [JsonProperty("association")]
    public OwnerNotificationAssociation Association { get; set; }
  }

  public class OwnerNotificationAssociation
  {
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("logoLink")]
    public string LogoLink { get; set; }

    /// <summary>
    /// The "type" key maps to AssociationType. The property is not nullable, so a missing key
    /// leaves the enum's default value.
    /// </summary>
    [JsonProperty("type")]
    public AssociationsType AssociationType { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("address")]
    public string Address { get; set; }
  }

  public class OwnerNotificationApartment
  {
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
  }

  public class OwnerNotificationSender
  {
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("avatarLink")]
    public string AvatarLink { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("position")]
    public string Position { get; set; }
  }
}
