/*
 * Checks value converters and string and number extensions. These cover balance text by sign and
 * side, meeting status text by date, file type and image detection, byte-size text, image URIs for
 * storage ids and URLs, and SMS code validation. Expected texts come from Translator, so the
 * checks hold in any language.
 */
using System;
using VALBETRA.Core.Common.Converters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    public class ConvertersAndExtensionsTests
    {
        [Fact]
        public void A_balance_reads_as_debt_or_overbilling_from_the_chosen_side()
        {
            var converter = new BalanceToDescriptionTextConverter();
            var debt = Translator.GetText("Finances.Debt");
            var overBilling = Translator.GetText("Finances.OverBilling");

            // A positive balance reads as overbilling and a negative one as debt. With the
            // parameter set to true, the side is flipped, so the positive 120.5 reads as debt.
            Assert.Equal(overBilling, converter.Convert(120.5, typeof(string), null, null));
            Assert.Equal(debt, converter.Convert(-3.0, typeof(string), null, null));
            Assert.Equal(debt, converter.Convert(120.5, typeof(string), true, null));
            // Makes sure the two texts differ, otherwise the checks above could not tell the cases
            // apart.
            Assert.NotEqual(debt, overBilling);
        }

        [Fact]
        public void A_meeting_in_list_signing_reads_as_finished_once_its_date_passed()
        {
            var converter = new MeetingStatusTextConverter();

            // The converter parameter is the meeting date. A date tomorrow keeps the plain signing
            // status, and a date yesterday reads as signing finished.
            Assert.Equal(Translator.GetText("Meeting.Status.VotingListSigning"),
                converter.Convert(MeetingStatus.VOTING_LIST_SIGNING, typeof(string), DateTime.Now.AddDays(1), null));
            Assert.Equal(Translator.GetText("Meeting.Status.VotingListSigningFinished"),
                converter.Convert(MeetingStatus.VOTING_LIST_SIGNING, typeof(string), DateTime.Now.AddDays(-1), null));
        }

        [Fact]
        public void A_file_is_known_by_its_format_and_its_size_is_shown_in_the_largest_unit()
        {
            // The extension is matched whatever its letter case, and the query string after it is
            // ignored.
            Assert.Equal(DocumentType.PDF, "https://host/report.PDF?token=1".GetFileType().Result);
            Assert.False("archive.tar".GetFileType().OperationSucceeded);
            Assert.True("/tmp/photo.png".IsImage());
            // A bare storage id without an extension is not taken as an image.
            Assert.False("5f3c2a".IsImage());
            Assert.Equal("0 B", 0L.SizeSuffix(2));
            // 1536 bytes = 1.5 × 1024, so the size is shown in KB.
            Assert.Equal("1.5 KB", 1536L.SizeSuffix(2));
        }

        [Fact]
        public void An_image_is_asked_from_the_storage_in_the_size_the_view_needs()
        {
            // A bare id becomes a storage URL, and Middle asks for size 600.
            Assert.EndsWith("/storage/get/5f3c2a?img_size=600&img_compress=true&img_type=SOURCE", "5f3c2a".GetImagesUri(PhotoSize.Middle));
            // With the flag set, a full URL gets a size suffix for Preload. Original and local
            // paths come back unchanged.
            Assert.Equal("https://cdn/x-s50-v2", "https://cdn/x".GetImagesUri(PhotoSize.Preload, true));
            Assert.Equal("https://cdn/x", "https://cdn/x".GetImagesUri(PhotoSize.Original));
            Assert.Equal("/tmp/photo.png", "/tmp/photo.png".GetImagesUri(PhotoSize.Small));
        }

        [Fact]
        public void An_sms_code_needs_four_digits()
        {
            // The space does not count, leaving four digits. A letter makes the code invalid, and
            // null gives false instead of throwing.
            Assert.True("12 34".IsSmsCodeValid());
            Assert.False("12a".IsSmsCodeValid());
            Assert.False(((string)null).IsSmsCodeValid());
        }
    }
}
