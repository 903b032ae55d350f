/*
 * Checks that an unknown enum value in JSON reads as the default, that Translator formats texts
 * with parameters and falls back to the key, and that ViewModelParameter and ViewModelResult
 * return their value typed or converted.
 */
using Newtonsoft.Json;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    public class ResultsAndTextsTests
    {
        private class Rated
        {
            public RateType Rate { get; set; }
        }

        private class Period
        {
            public int Year { get; set; }
        }

        [Fact]
        public void An_enum_value_the_app_does_not_know_reads_as_the_default()
        {
            // A RateType can come as a name or a number. An unknown name or a number outside the
            // enum reads as UNDEFINED instead of failing.
            Assert.Equal(RateType.LIKE, JsonConvert.DeserializeObject<Rated>("{\"Rate\":\"LIKE\"}").Rate);
            Assert.Equal(RateType.DISLIKE, JsonConvert.DeserializeObject<Rated>("{\"Rate\":2}").Rate);
            Assert.Equal(RateType.UNDEFINED, JsonConvert.DeserializeObject<Rated>("{\"Rate\":\"LOVE\"}").Rate);
            Assert.Equal(RateType.UNDEFINED, JsonConvert.DeserializeObject<Rated>("{\"Rate\":7}").Rate);
        }

        [Fact]
        public void A_text_is_formatted_with_its_parameters_and_an_unknown_key_stays_the_key()
        {
            // The parameter "05" fills the placeholder. The expected texts assume English
            // resources.
            Assert.Equal("Resend the code in 05 s", Translator.GetText("ResendSmsTimerString", "05"));
            Assert.Equal("Yes", BaseViewModel.GetText("YesString"));
            // An unknown key comes back unchanged, even when a parameter is passed.
            Assert.Equal("No.Such.Key", Translator.GetText("No.Such.Key", 1));
        }

        [Fact]
        public void A_navigation_parameter_hands_its_value_back_typed_or_converted()
        {
            var period = new Period { Year = 2024 };

            // When the type already matches, the same instance comes back.
            Assert.Same(period, new ViewModelParameter(period).Deserialize<Period>());
            // An anonymous object is converted into Period by its matching Year member.
            Assert.Equal(2024, new ViewModelParameter(new { Year = 2024 }).Deserialize<Period>().Year);
            // A null result gives null instead of throwing.
            Assert.Null(new ViewModelResult(null).Deserialize<Period>());
        }
    }
}
