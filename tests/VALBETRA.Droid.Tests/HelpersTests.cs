/*
 * Checks the Android helper extensions and widgets one fact at a time: phone number formatting as
 * a string extension and inside PhoneNumberEditText, the HTML page built from a publication text
 * in day and night mode, layout id lookup by name, turning a picked Uri into a device path, free
 * file names in a folder, and a trimming input filter. The day and night fact changes the app-wide
 * configuration, and the file-name fact creates a temporary folder. Each of these puts things back
 * in a finally block so later facts start from the usual state.
 */
using System;
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.Text;
using Android.Widget;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.InputFilters;
using VALBETRA.Droid.Widgets;
using Xunit;
using Uri = Android.Net.Uri;

namespace VALBETRA.Droid.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void A_phone_number_is_shown_in_the_international_form_when_it_is_a_valid_one()
        {
            // A valid number comes back grouped as country code, operator code and subscriber
            // number. "12345" is not a valid number, so it comes back as typed, and a null string
            // gives null without an exception.
            Assert.Equal("+380 50 123 4567", "+38 (050) 123-45-67".GetFormattedPhoneNumber());
            Assert.Equal("12345", "12345".GetFormattedPhoneNumber());
            Assert.Null(((string)null).GetFormattedPhoneNumber());
        }

        [Fact]
        public void A_phone_field_rewrites_what_is_typed_as_an_international_number_once_it_is_valid()
        {
            // Setting Text runs the field's own rewriting, so each assignment below is read back
            // straight away.
            var field = new PhoneNumberEditText(Application.Context);

            // Three typed forms all reach the same international layout: a leading 8 before the
            // national 0, the country code without a plus, and only the national 0.
            field.Text = "80501234567";
            Assert.Equal("+380 50 123 4567", field.Text);
            // After the rewrite the cursor sits at the end of the new text: 16 for "+380 50 123
            // 4567".
            Assert.Equal(field.Text.Length, field.SelectionStart);

            field.Text = "380671234567";
            Assert.Equal("+380 67 123 4567", field.Text);

            field.Text = "0931234567";
            Assert.Equal("+380 93 123 4567", field.Text);

            // "3805" is too short to be valid, so the field leaves it exactly as typed.
            field.Text = "3805";
            Assert.Equal("3805", field.Text);
        }

        [Fact]
        public void A_publication_text_becomes_a_page_in_the_style_of_the_day_or_night_mode()
        {
            // This is the shared app configuration that the page colours follow, so any change to
            // UiMode here reaches every later call.
            var configuration = Resources.App.Configuration;
            var page = "Line one\nLine two".GetPublicationHtmlData();

            // The newline in plain text becomes a <br/> inside one paragraph, which is wrapped in
            // the page's body.
            Assert.Contains("<body>\n        <p>Line one<br/>Line two</p>\n        </body>", page);
            Assert.Contains("color: black;", page);
            // Text that is already HTML markup goes into the body as it is, with no <p> wrapper.
            Assert.Contains("<body>\n        <ul><li>one</li></ul>\n        </body>", "<ul><li>one</li></ul>".GetPublicationHtmlData());

            // Night mode turns the text white. The finally block puts day mode back so that later
            // pages are black again.
            configuration.UiMode = UiMode.NightYes | UiMode.TypeNormal;
            try
            {
                Assert.Contains("color: white;", "Line".GetPublicationHtmlData());
            }
            finally
            {
                configuration.UiMode = UiMode.NightNo | UiMode.TypeNormal;
            }
        }

        [Fact]
        public void A_layout_is_found_by_its_name_with_or_without_the_res_prefix_and_else_is_none()
        {
            // The "res:" prefix that image loaders use is optional. An unknown name or an empty
            // string gives 0, which is not a valid resource id.
            Assert.Equal(Resource.Layout.item_photo, "res:item_photo".GetLayoutIdFromString());
            Assert.Equal(Resource.Layout.item_photo, "item_photo".GetLayoutIdFromString());
            Assert.Equal(0, "res:no_such_layout".GetLayoutIdFromString());
            Assert.Equal(0, string.Empty.GetLayoutIdFromString());
        }

        [Fact]
        public void A_picked_file_is_found_on_the_device_by_its_uri()
        {
            // A file: Uri maps straight to its path. An external storage documents Uri whose id
            // starts with "primary:" (escaped as %3A) maps under the external storage directory.
            Assert.Equal("/storage/doc.pdf", Uri.Parse("file:///storage/doc.pdf").PathToFile());
            Assert.Equal(Android.OS.Environment.ExternalStorageDirectory + "/report.pdf",
                Uri.Parse("content://com.android.externalstorage.documents/document/primary%3Areport.pdf").PathToFile());
        }

        [Fact]
        public void A_copied_document_gets_a_free_name_in_its_folder()
        {
            // A new Guid in the folder name keeps separate runs from seeing each other's files.
            var folder = new Java.IO.File(Path.Combine(Path.GetTempPath(), "droid-tests-" + Guid.NewGuid().ToString("N")));
            folder.Mkdirs();
            try
            {
                // Only the last part of the given path is used, so "../inbox/report.pdf" stays in
                // the folder and becomes "report.pdf".
                Assert.Equal("report.pdf", UriExtensions.GenerateFileName("../inbox/report.pdf", folder).Name);
                // GenerateFileName creates the file it names. The first call takes report.pdf, so
                // the next one gets report(1).pdf and the one after that report(2).pdf, which the
                // following assertion finds on disk.
                Assert.Equal("report(1).pdf", UriExtensions.GenerateFileName("report.pdf", folder).Name);
                Assert.Equal("report(2).pdf", UriExtensions.GenerateFileName("report.pdf", folder).Name);
                Assert.True(File.Exists(Path.Combine(folder.AbsolutePath, "report(2).pdf")));
                // A name that is only ".." gives no file, and so does a null name.
                Assert.Null(UriExtensions.GenerateFileName("..", folder));
                Assert.Null(UriExtensions.GenerateFileName(null, folder));
            }
            finally
            {
                folder.Delete();
            }
        }

        [Fact]
        public void A_field_that_trims_white_space_drops_what_is_typed_before_its_text()
        {
            // The filter is put on a plain EditText, which shows that the trimming comes from the
            // filter and not from a custom field.
            var field = new EditText(Application.Context);
            field.SetFilters(new IInputFilter[] { new TrimWhiteSpacesInputFilter() });

            // The leading spaces are dropped, while the space between the words stays.
            field.Text = "  Ivan Petrenko";
            Assert.Equal("Ivan Petrenko", field.Text);
        }
    }
}
