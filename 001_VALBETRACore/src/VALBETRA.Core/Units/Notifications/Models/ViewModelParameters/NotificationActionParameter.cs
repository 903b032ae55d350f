/*
 * Navigation parameter that names a notification, the user apartment it concerns, the chosen
 * ActionEnum action and the approval details already fetched for it.
 */
using VALBETRA.Core.Common.DTO;
using VALBETRA.Core.Units.Notifications.Enums;


namespace VALBETRA.Core.Units.Notifications.Models.ViewModelParameters
{
  public class NotificationActionParameter
  {
    public string NotificationId { get; set; }
    public string UserApartmentId { get; set; }
    public ActionEnum Action { get; set; }
    public UserApartmentAprovalDetails UserApartmentAprovalDetails { get; set; }
  }
}
