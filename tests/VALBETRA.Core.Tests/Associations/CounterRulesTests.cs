/*
 * Checks the counter extension methods against ResourceSettings. A user-owned counter ignores the
 * settings, while an organization-owned one obeys CounterEdit, SetIndicationType and
 * PhotoRequired. It also covers the switch-request state, parsing and checking of a typed reading,
 * and the zone titles and consumed strings. The expected texts are built from the same Translator
 * keys, so the tests do not depend on the language.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;
using Xunit;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     Who may do what with a counter (the user's own counters are free, the association's follow its settings),
    ///     and what a reading must be.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class CounterRulesTests
    {
        /// <summary>
        /// Kept for the setup its construction performs; no test here reads the field.
        /// </summary>
        private readonly PublicationsHost _host = new PublicationsHost();

        /// <summary>
        /// Every restriction is on: no editing, photo required, readings disabled.
        /// </summary>
        private static readonly ResourceSettings Strict = new() { CounterEdit = false, PhotoRequired = true, SetIndicationType = SetIndicationType.DISABLED };

        [Fact]
        public void UsersOwnCounter_IsFree_AndTheAssociationsFollowsItsSettings()
        {
            var own = new Counter { Owner = CounterOwnerType.USER };
            var association = new Counter { Owner = CounterOwnerType.ORGANIZATION };

            // Under Strict, a user's own counter still gets the More action, no reading ban and no
            // required photo.
            Assert.Equal(ItemActionType.More, own.GetCounterActionType(Strict));
            Assert.False(own.GetIndicationsForbidden(Strict));
            Assert.False(own.GetPhotoRequired(Strict));
            // An organization counter gets no action under Strict, and Edit once CounterEdit is
            // true.
            Assert.Equal(ItemActionType.None, association.GetCounterActionType(Strict));
            Assert.Equal(ItemActionType.Edit, association.GetCounterActionType(new ResourceSettings { CounterEdit = true }));
            Assert.True(association.GetIndicationsForbidden(Strict));
            // SAME_PRIORITY lifts the reading ban that DISABLED imposes.
            Assert.False(association.GetIndicationsForbidden(new ResourceSettings { SetIndicationType = SetIndicationType.SAME_PRIORITY }));
            Assert.True(association.GetPhotoRequired(Strict));
        }

        [Fact]
        public void SwitchRequest_AsksTheOtherOwner_AndHidesTheRestrictions()
        {
            // Without a switch request the state is None. With one, the state names the opposite
            // owner: an organization counter asks for user ownership, and a user counter asks for
            // organization ownership.
            Assert.Equal(AdminRequestState.None, new Counter { Owner = CounterOwnerType.ORGANIZATION }.GetAdminRequestState());
            Assert.Equal(AdminRequestState.RequestUserOwner, new Counter { Owner = CounterOwnerType.ORGANIZATION, DirectSwitchRequest = true }.GetAdminRequestState());
            Assert.Equal(AdminRequestState.RequestOrganisationOwner, new Counter { Owner = CounterOwnerType.USER, DirectSwitchRequest = true }.GetAdminRequestState());
            // The restriction view shows only for an organization counter with no pending switch
            // request.
            Assert.True(new Counter { Owner = CounterOwnerType.ORGANIZATION }.ShowCounterRestrictionView());
            Assert.False(new Counter { Owner = CounterOwnerType.ORGANIZATION, DirectSwitchRequest = true }.ShowCounterRestrictionView());
            Assert.False(new Counter { Owner = CounterOwnerType.USER }.ShowCounterRestrictionView());
        }

        [Fact]
        public void Reading_IsANumberNotBelowTheLastOne_WithADotOrAComma()
        {
            // The previous reading runs from 100 to 112.5, so 112.5 is the value a new reading is
            // checked against.
            var info = new IndicationInfo
            {
                Period = new DateTime(2024, 3, 1),
                Indications = new Dictionary<int, IndicationValue> { [1] = new() { Start = 100, End = 112.5, Consumed = 12.5 } }
            };
            var reading = new IndicationPOCO(1, info.Indications[1], info, new ResourceUnit { Name = "m3" }, IndicationType.AddIndication, 2, true);

            // The current value is prefilled from End and written with a dot.
            Assert.Equal("112.5", reading.CurrentValue);
            Assert.True(reading.IsSingleIndication);
            Assert.True(reading.IndicationPhoto.CanAddPhoto);

            // "99,9" parses but is below the last reading, so it fails. "abc" fails because it is
            // not a number.
            reading.CurrentValue = "99,9";
            Assert.False(reading.ToIndicationValue().OperationSucceeded);
            reading.CurrentValue = "abc";
            Assert.False(reading.ToIndicationValue().OperationSucceeded);
            // A comma is accepted as the decimal separator: "130,25" becomes 130.25.
            reading.CurrentValue = "130,25";
            Assert.Equal(130.25, reading.ToIndicationValue().Result.End);
        }

        [Fact]
        public void ZonesAndConsumption_AreNamedByTheCountOfZones()
        {
            // A single zone has no name. The receiver and the argument together choose the
            // translation key.
            Assert.Equal(string.Empty, 1.GetZoneName(1));
            Assert.Equal(Translator.GetText("Counters.Zone.Night"), 2.GetZoneName(2));
            Assert.Equal(Translator.GetText("Counters.Zone.Pick"), 2.GetZoneName(3));
            Assert.Equal(Translator.GetText("Counters.Zone.Indication.Start.Night"), 3.GetZoneStartValueTitle(3, IndicationType.AddIndication));
            Assert.Equal(Translator.GetText("Counters.Zone.Consumption.End"), 1.GetZoneEndValueTitle(1, IndicationType.Consumption));

            var period = new DateTime(2024, 3, 1);
            // AddIndication puts the period, amount and unit into its string; Consumption leaves
            // the period out.
            Assert.Equal(string.Format(Translator.GetText("Counter.ConsumedInPeriodString"), period.GetIndicationsPeriod(), "12.5", "m3"),
                12.5.GetConsumedString(IndicationType.AddIndication, period, "m3"));
            Assert.Equal(string.Format(Translator.GetText("Counter.Consumed"), "7", "kWh"),
                7.0.GetConsumedString(IndicationType.Consumption, period, "kWh"));
        }
    }
}
