/*
 * JSON model returned by GetUserApartmentsApprovalDetails. It holds a user's avatar, name parts,
 * login and a text, plus whether approval is allowed.
 */
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Units.Users.DTO;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class UserApartmentAprovalDetails
  {
    [JsonProperty(PropertyName = "avatarId")]
    public string AvatarId { get; set; }

    [JsonProperty(PropertyName = "avatarLink")]
    public string AvatarLink { get; set; }

    [JsonProperty(PropertyName = "firstName")]
    public string FirstName { get; set; }

    [JsonProperty(PropertyName = "lastName")]
    public string LastName { get; set; }

    [JsonProperty(PropertyName = "paternalName")]
    public string PaternalName { get; set; }

    [JsonProperty(PropertyName = "text")]
    public TextDTO Text { get; set; }

    [JsonProperty(PropertyName = "login")]
    public UserLogin Login { get; set; }

    /// <summary>
    /// A non-nullable bool, so when the key is missing it stays false and approval reads as not
    /// allowed.
    /// </summary>
    [JsonProperty(PropertyName = "approveAllowed")]
    public bool ApproveAllowed { get; set; }
  }
}
