/*
 * Orders NotificationPOCO items newest first by UnixTime. When x is null it sorts before y;
 * otherwise a null y sorts before x. The constructor is private, so the shared Instance is the
 * only way to get one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALBETRA.Core.Units.Notifications.Models;

namespace VALBETRA.Core.Units.Notifications.Comparers
{
  public class NotificationsComparer : IComparer<NotificationPOCO>
  {
    private NotificationsComparer() { }

    public int Compare(NotificationPOCO x, NotificationPOCO y)
    {
      if ((object)x == null)
      {
        return -1;
      }

      if ((object)y == null)
      {
        return 1;
      }

      // Comparing y against x reverses the order, so an item with UnixTime 200 sorts before one
      // with 100.
      return y.UnixTime.CompareTo(x.UnixTime);
    }

    public static IComparer<NotificationPOCO> Instance { get; } = new NotificationsComparer();
  }
}
