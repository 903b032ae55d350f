/*
 * JSON models of an app version and its description, returned by GetVersionHistory and
 * VersionLoaderService.GetVersion.
 */
using System;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Notifications.Models
{
  public class Version
  {

    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// The key "number" fills VersionName while the key "version" fills Number; keep this mapping
    /// when renaming either property.
    /// </summary>
    [JsonProperty("number")]
    public string VersionName { get; set; }

    [JsonProperty("priority")]
    public VersionPriority Priority { get; set; }

    [JsonProperty("version")]
    public string Number { get; set; }

    [JsonProperty("description")]
    public VersionDescription Description { get; set; }
  }

  public class VersionDescription
  {
    [JsonProperty("image")]
    public string Image { get; set; }

    [JsonProperty("main")]
    public string Main { get; set; }

    [JsonProperty("secondary")]
    public string Secondary { get; set; }
  }
}
