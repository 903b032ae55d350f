/*
 * Extension methods that turn counters, ResourceSettings and zone or indication parameters into
 * display strings and UI decisions. The owner checks share one pattern: a USER-owned counter skips
 * the ResourceSettings rules, and any other owner follows them. The zone label methods take a
 * 1-based zone number and the counter's zone count, map the pair to a Translator key, and return
 * an empty string for any pair they do not cover. GetConsumedString calls GetIndicationsPeriod, so
 * the period in the consumed text uses the same month-and-year format as elsewhere.
 */
using System;
using System.Globalization;
using System.Text;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Resources;
using ResourceSettings = VALBETRA.Core.Units.Associations.Models.Counters.ResourceSettings;
using Extend;
using VALBETRA.Core;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class CounterExtensions
    {
        /// <summary>
        /// Tries three sources in turn: the name set in the settings, then the converter's name for
        /// the resource type, then an empty string, so the result is never null.
        /// </summary>
        public static string GetCounterName(this ResourceSettings resourceSettings, UtilityType resourceType)
        {
            return resourceSettings.ResourceName ?? ResourceTypeConverter.ResourceNameString(resourceType) ?? "";
        }

        public static string GetCounterNumber(this Counter counter)
        {
            return $"#{counter.Number}";
        }

        /// <summary>
        /// With Number "12" and no comment this gives "#12 "; with comment "flat" it gives "#12
        /// (flat)". The space after the number is always appended, and a whitespace-only comment
        /// counts as no comment.
        /// </summary>
        public static string GetCounterNumberWithComment(this Counter counter)
        {
            var counterCommentString = string.IsNullOrWhiteSpace(counter.Comment) ? "" : $" ({counter.Comment})";

            return $"#{counter.Number} {counterCommentString}";
        }

        /// <summary>
        /// A USER-owned counter always gets More, whatever the settings say. Any other owner gets
        /// Edit only when CounterEdit is set, and None otherwise.
        /// </summary>
        public static ItemActionType GetCounterActionType(this Counter counter, ResourceSettings resourceSettings)
        {
            if (counter.Owner == CounterOwnerType.USER) return ItemActionType.More;
            return resourceSettings.CounterEdit ? ItemActionType.Edit : ItemActionType.None;
        }

        /// <summary>
        /// Readings are never forbidden for a USER-owned counter. For other owners they are
        /// forbidden only when SetIndicationType is DISABLED; ADMIN and ADMIN_PRIORITY still allow
        /// them.
        /// </summary>
        public static bool GetIndicationsForbidden(this Counter counter, ResourceSettings resourceSettings)
        {
            if (counter.Owner == CounterOwnerType.USER) return false;
            return resourceSettings.SetIndicationType == SetIndicationType.DISABLED;
        }

        public static bool GetPhotoRequired(this Counter counter, ResourceSettings resourceSettings)
        {
            if (counter.Owner == CounterOwnerType.USER) return false;
            return resourceSettings.PhotoRequired;
        }

        /// <summary>
        /// With no pending switch request the state is None. With a pending request the state names
        /// the other owner: an ORGANIZATION counter gives RequestUserOwner, and every other owner
        /// gives RequestOrganisationOwner.
        /// </summary>
        public static AdminRequestState GetAdminRequestState(this Counter counter)
        {
            if (!counter.DirectSwitchRequest) return AdminRequestState.None;
            return counter.Owner == CounterOwnerType.ORGANIZATION
                ? AdminRequestState.RequestUserOwner : AdminRequestState.RequestOrganisationOwner;
        }

        /// <summary>
        /// This is the complement of GetAdminRequestState for organization counters. A pending
        /// switch request hides the restriction view, so the view and a request state are never
        /// shown for the same counter.
        /// </summary>
        public static bool ShowCounterRestrictionView(this Counter counter)
        {
            if (counter.DirectSwitchRequest) return false;
            return counter.Owner == CounterOwnerType.ORGANIZATION;
        }

        /// <summary>
        /// Builds the base text, then a numbered list of restrictions with a blank line before each
        /// item. Items 1 and 2, add and delete, are always present.
        /// </summary>
        public static string GetCounterRestrictionInfo(this Counter counter, ResourceSettings resourceSettings)
        {
            var sb = new StringBuilder();
            // index is raised just before each item is appended, so the numbering stays unbroken
            // however many optional items are skipped.
            var index = 0;
            sb.Append(Translator.GetText("Counter.Restriction.Info.Base"));
            sb.Append("\n\n");
            index += 1;
            sb.Append($"{index}) {Translator.GetText("Counter.Restriction.Info.AddCounter")}");
            sb.Append("\n\n");
            index += 1;
            sb.Append($"{index}) {Translator.GetText("Counter.Restriction.Info.DeleteCounter")}");

            // The edit restriction is listed only when editing is not allowed. With CounterEdit
            // false and ADMIN_PRIORITY the list runs 1) add, 2) delete, 3) edit, 4) priority.
            if (!resourceSettings.CounterEdit)
            {
                sb.Append("\n\n");
                index += 1;
                sb.Append($"{index}) {Translator.GetText("Counter.Restriction.Info.EditCounter")}");
            }

            // SetIndicationType holds a single value, so at most one of this item and the
            // ADMIN_PRIORITY item below is added.
            if (resourceSettings.SetIndicationType == SetIndicationType.ADMIN)
            {
                sb.Append("\n\n");
                index += 1;
                sb.Append($"{index}) {Translator.GetText("Counter.Restriction.Info.SetIndications")}");
            }

            if (resourceSettings.SetIndicationType == SetIndicationType.ADMIN_PRIORITY)
            {
                sb.Append("\n\n");
                index += 1;
                sb.Append($"{index}) {Translator.GetText("Counter.Restriction.Info.AdminIndicationPriority")}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// The format has no culture argument, so the full month name comes from the current
        /// culture. It is followed by the four-digit year, and the result is passed through
        /// CapitalizeFirstLetter.
        /// </summary>
        public static string GetIndicationsPeriod(this DateTime date)
        {
            return date.ToString("MMMM yyyy").CapitalizeFirstLetter();
        }

        /// <summary>
        /// zoneCount 1 returns the generic label for any zoneNumber. In a two-zone counter zone 2
        /// is Night, but in a three-zone counter zone 2 is Pick and Night moves to zone 3. A zone
        /// number outside the count, or a count outside 1 to 3, breaks out to the empty result.
        /// </summary>
        public static string GetAddCounterZoneName(this int zoneNumber, int zoneCount)
        {
            switch (zoneCount)
            {
                case 1:
                    return Translator.GetText("Counters.Zone.Add");
                case 2:
                    if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Add.Day");
                    if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Add.Night");
                    break;
                case 3:
                    if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Add.Day");
                    if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Add.Pick");
                    if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Add.Night");
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike GetAddCounterZoneName, there is no case for a zone count of 1, so a single-zone
        /// counter gets an empty zone name. Otherwise this uses the same day, Pick and night
        /// numbering.
        /// </summary>
        public static string GetZoneName(this int zoneNumber, int zoneCount)
        {
            switch (zoneCount)
            {
                case 2:
                    if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Day");
                    if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Night");
                    break;
                case 3:
                    if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Day");
                    if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Pick");
                    if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Night");
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// indicationType selects the Consumption or Indication key family, and the zone count and
        /// number then select the key as in GetAddCounterZoneName. Any other indication type
        /// returns an empty string, and so does any zone pair that is not covered.
        /// </summary>
        public static string GetZoneStartValueTitle(this int zoneNumber, int zoneCount, IndicationType indicationType)
        {
            switch (indicationType)
            {
                case IndicationType.Consumption:
                    switch (zoneCount)
                    {
                        case 1:
                            return Translator.GetText("Counters.Zone.Consumption.Start");
                        case 2:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Consumption.Start.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Consumption.Start.Night");
                            break;
                        case 3:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Consumption.Start.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Consumption.Start.Pick");
                            if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Consumption.Start.Night");
                            break;
                    }

                    return string.Empty;
                case IndicationType.AddIndication:
                    switch (zoneCount)
                    {
                        case 1:
                            return Translator.GetText("Counters.Zone.Indication.Start");
                        case 2:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Indication.Start.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Indication.Start.Night");
                            break;
                        case 3:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Indication.Start.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Indication.Start.Pick");
                            if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Indication.Start.Night");
                            break;
                    }

                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// This mirrors GetZoneStartValueTitle with End keys in place of Start keys. A form showing
        /// both titles gets matching zone suffixes for the same zone number and count.
        /// </summary>
        public static string GetZoneEndValueTitle(this int zoneNumber, int zoneCount, IndicationType indicationType)
        {
            switch (indicationType)
            {
                case IndicationType.Consumption:
                    switch (zoneCount)
                    {
                        case 1:
                            return Translator.GetText("Counters.Zone.Consumption.End");
                        case 2:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Consumption.End.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Consumption.End.Night");
                            break;
                        case 3:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Consumption.End.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Consumption.End.Pick");
                            if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Consumption.End.Night");
                            break;
                    }

                    return string.Empty;
                case IndicationType.AddIndication:
                    switch (zoneCount)
                    {
                        case 1:
                            return Translator.GetText("Counters.Zone.Indication.End");
                        case 2:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Indication.End.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Indication.End.Night");
                            break;
                        case 3:
                            if (zoneNumber == 1) return Translator.GetText("Counters.Zone.Indication.End.Day");
                            if (zoneNumber == 2) return Translator.GetText("Counters.Zone.Indication.End.Pick");
                            if (zoneNumber == 3) return Translator.GetText("Counters.Zone.Indication.End.Night");
                            break;
                    }

                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only counts 1 to 3 have labels. Zero, negative or larger counts return an empty string.
        /// </summary>
        public static string GetCounterZoneCountName(this int zoneCount)
        {
            switch (zoneCount)
            {
                case 1:
                    return Translator.GetText("Counters.ZoneCount.One");
                case 2:
                    return Translator.GetText("Counters.ZoneCount.Two");
                case 3:
                    return Translator.GetText("Counters.ZoneCount.Three");
            }

            return string.Empty;
        }

        /// <summary>
        /// For AddIndication the template receives the formatted period as {0}, the amount as {1}
        /// and the unit as {2}. For other types it receives only the amount as {0} and the unit as
        /// {1}. The amount is always formatted with the invariant culture, so 12.5 becomes "12.5"
        /// with a dot, while the period text follows the current culture.
        /// </summary>
        public static string GetConsumedString(
            this double consumed,
            IndicationType indicationType,
            DateTime period,
            string unit)
        {
            if (indicationType == IndicationType.AddIndication)
                return string.Format(Translator.GetText("Counter.ConsumedInPeriodString"),
                    period.GetIndicationsPeriod(),
                    consumed.ToString(NumberFormatInfo.InvariantInfo),
                    unit);
            else
                return string.Format(Translator.GetText("Counter.Consumed"), consumed.ToString(NumberFormatInfo.InvariantInfo), unit);
        }
    }
}
