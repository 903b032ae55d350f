/*
 * Navigation parameter holding a version string and whether that version is critical.
 */
using System;

namespace VALBETRA.Core.Units.Notifications.Models.ViewModelParameters
{
  public class VersionViewModelParameter
  {
    public string Version { get; set; }
    public bool Critical { get; set; }
  }
}
