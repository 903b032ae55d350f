/*
 * Walks the signed-in neighbour through the association card's money and meeting screens by
 * sending text commands to the screen host, then checks shown texts, sent intents, toasts and pie
 * chart values. Each test starts from OpenMenu, which signs in, refreshes the card and opens one
 * menu row: 6 for utilities, 7 for finance and 10 for meetings. The tests therefore depend on the
 * menu order of the seeded association. Two helpers read the results: Texts scrapes the screen's
 * printed dump with a regular expression, and Chart reads the first pie series of a row in the
 * voting result list. The app is moved around with "back" touches, so the count of backs in each
 * test decides which screen the next tap lands on.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The home's money and meetings from the association tab of the seeded neighbour (flat 1 of OSBB Sadova 12, on its board).
    /// </summary>
    public class MoneyJobsTests
    {
        /// <summary>
        /// Print writes each text view as its id, the word TextView and its quoted text. The
        /// pattern captures the quoted part of every match, in dump order, so two rows with the id
        /// give two strings.
        /// </summary>
        private static string[] Texts(JobHost host, string id) =>
            Regex.Matches(host.Screen.Print(), id + " TextView \"([^\"]*)\"").Select(x => x.Groups[1].Value).ToArray();

        /// <summary>
        /// FindViewHolderForAdapterPosition only finds rows the list has laid out. The slice values
        /// are rounded to whole numbers so they can be compared with zero or with counts, in the
        /// slice order for, against, not voted.
        /// </summary>
        private static double[] Chart(JobHost host, int row) =>
            ((PieSeries)((RecyclerView)host.Screen.Find("rvVotingResult")).FindViewHolderForAdapterPosition(row).ItemView
                .FindViewById<PlotView>(Resource.Id.plotView).Model.Series[0]).Slices.Select(x => Math.Round(x.Value)).ToArray();

        /// <summary>The neighbour's association card, refreshed, and a row of its menu.</summary>
        private static JobHost OpenMenu(int row)
        {
            // The refresh loads the association card, and the menu row index then picks the
            // screen.
            var host = JobHost.SignedIn();
            host.Screen.Touch("tap refresh");
            host.Screen.Touch("item association_menu " + row);
            return host;
        }

        [Fact]
        public void Utilities_show_the_flats_bill_its_operations_their_details_and_the_receipt_kept_on_paper()
        {
            using var host = OpenMenu(6);
            // The debt is shown as a negative amount with a comma as the decimal separator.
            Assert.Equal("-406,50", host.Text("tvTotalAmount"));
            host.Screen.Touch("item rvUtilities 0");
            // This opens the second operation (index 1) of the first bill, whose detail carries
            // the payment comment.
            host.Screen.Touch("item rvBillOperations 1");
            Assert.Equal("Payment description Paid by card", host.Text("tvPaymentComment"));
            host.Screen.Touch("back");
            host.Screen.Touch("item rvBillOperations 0");
            // The whole dump is searched, so the date may sit in any view of the first operation's
            // detail.
            Assert.Contains("02/28/2025", host.Screen.Print());
            host.Screen.Touch("back");
            // Two backs leave the operation list and the bill and return to the utilities screen.
            host.Screen.Touch("back");

            host.Screen.Touch("tap btnReceipt");
            host.Screen.Touch("tap cbPrintPaperReceipt");
            host.Screen.Touch("tap btnGetReceipt");
            // A receipt request hands the receipt to another app through a view intent, which is
            // recorded as the last sent intent.
            Assert.Equal(Intent.ActionView, ActivityThread.SentIntents.Last().Action);
            host.Screen.Touch("back");
            host.Screen.Touch("back");
            // The utilities screen is left and opened again so the receipt screen is built anew
            // and must read the paper receipt choice back.
            host.Screen.Touch("item association_menu 6");
            host.Screen.Touch("tap btnReceipt");
            Assert.True(((CheckBox)host.Screen.Find("cbPrintPaperReceipt")).Checked);
        }

        [Fact]
        public void Paying_the_flats_bill_opens_the_payment_page_of_the_amount_chosen_which_stays_unpaid()
        {
            using var host = OpenMenu(6);
            host.Screen.Touch("tap btnPayMultiple");
            // The pay screen preselects the full debt as a positive amount.
            Assert.Equal("406,50", host.Text("tvTotalAmount"));
            host.Screen.Touch("type etPayTypeCustomAmount 200");
            // A custom amount replaces the total and is formatted with two decimals.
            Assert.Equal("200,00", host.Text("tvTotalAmount"));
            host.Screen.Touch("tap btnPay");

            Assert.IsType<LiqPayWebViewModel>(JobHost.Shown);
            var page = ActivityThread.SentIntents.Last().Data.ToString();
            // The payment page is served by the backend host, under its pay path.
            Assert.StartsWith(host.Backend.BaseUri + "/pay/", page);
            // The page is fetched synchronously. Its order text uses a dot as the decimal
            // separator and names the flat, and it stays unpaid because the test never completes
            // the payment.
            var order = new HttpClient().GetStringAsync(page).Result;
            Assert.Contains("200.00 UAH for apt-1", order);
            Assert.Contains("not paid", order);
        }

        [Fact]
        public void Finance_shows_the_report_its_accounts_the_debtors_by_flat_a_transaction_of_an_income_item_and_a_salary_by_article()
        {
            using var host = OpenMenu(7);
            // A space separates the thousands in the debtors total.
            Assert.Equal("1 253,25", host.Text("tvCurrentDebtorsAmount"));
            host.Screen.Touch("tap btnAccountDetails");
            Assert.Contains("tvAccountName TextView \"Repair fund\"", host.Screen.Print());
            host.Screen.Touch("back");

            host.Screen.Touch("tap tvCurrentDebtorsAmount");
            // The debtors list first shows flat 1, and sorting by debt in descending order moves
            // flat 5 to the top.
            Assert.Equal("1", host.Text("tvDebtorApartmentName"));
            host.Screen.Touch("tap btnSortByDebtDesc");
            Assert.Equal("5", host.Text("tvDebtorApartmentName"));
            host.Screen.Touch("item rvDebtors 0");
            // The first debtor's detail lists the resources behind the debt.
            Assert.Contains("tvResourceName TextView \"COLD_WATER\"", host.Screen.Print());
            host.Screen.Touch("back");
            // Two backs leave the debtor detail and the debtor list and return to finance.
            host.Screen.Touch("back");

            // The credit amount opens the income articles. The first payment of the first article
            // names its payer and its item.
            host.Screen.Touch("tap tvCreditAmount");
            host.Screen.Touch("item rvArticles 0");
            Assert.Equal("Flat 1", host.Text("tvPaymentTitle"));
            host.Screen.Touch("item rvPayments 0");
            Assert.Equal("Olena Kovalenko", host.Text("tvCompanyName"));
            Assert.Equal("Maintenance", host.Text("tvItemName"));
            host.Screen.Touch("back");
            host.Screen.Touch("back");
            // Three backs return from the transaction, the payments and the articles to finance.
            host.Screen.Touch("back");

            // The debit amount opens the expense side, the same path as the income side.
            host.Screen.Touch("tap tvDebitAmount");
            host.Screen.Touch("item rvArticles 0");
            host.Screen.Touch("item rvPayments 0"); // the cleaner's salary
            Assert.Equal("Salary of the cleaner", host.Text("tvAnalytics"));
            // Texts keeps dump order, so the salary breakdown must appear in exactly this order.
            Assert.Equal(new[] { "Paid out", "Personal income tax", "Military levy" }, Texts(host, "tvDetailName"));
        }

        [Fact]
        public void Meetings_the_board_starts_the_voting_the_neighbour_votes_signs_through_a_link_and_the_results_count_the_vote()
        {
            using var host = OpenMenu(10);
            // The status is checked both in the meeting list and in the opened meeting.
            Assert.Equal("In progress", host.Text("tvMeetingStatus"));
            host.Screen.Touch("item rvMeetings 0");
            Assert.Equal("In progress", host.Text("tvMeetingStatus"));
            host.Screen.Touch("tap btnMultipleAdministrateAction");
            host.Screen.Touch("item rvAdministrateActions 0");
            // Button1 is the dialog's positive button. It confirms the first administrative
            // action.
            host.Screen.Touch("tap Button1");

            host.Screen.Touch("item rvVotingListAgenda 1");
            // Only the second agenda question (index 1) is answered here, with "against".
            host.Screen.Touch("tap btnAnswerAgainst");
            host.Screen.Touch("tap btnClose");
            host.Screen.Touch("tap btnSignVotingList");
            Assert.IsType<SignDocumentViewModel>(JobHost.Shown);
            host.Screen.Touch("tap sign_document_sign_button");
            // Signing sends a view intent to the backend's sign path for the meeting, then the
            // screen returns to the opened meeting.
            Assert.StartsWith(host.Backend.BaseUri + "/sign/meeting-1/", ActivityThread.SentIntents.Last().Data.ToString());
            Assert.IsType<OpenMeetingViewModel>(JobHost.Shown);

            host.Screen.Touch("tap btnMultipleAdministrateAction");
            // The third administrative action opens the voting results.
            host.Screen.Touch("item rvAdministrateActions 2");
            // each question's chart (for, against, not voted) holds the neighbour's vote
            Assert.Equal((true, false), (Chart(host, 0)[0] > 0, Chart(host, 0)[1] > 0));
            // The second question's chart has an against slice and no for slice, which comes from
            // the vote cast above.
            Assert.Equal((false, true), (Chart(host, 1)[0] > 0, Chart(host, 1)[1] > 0));
        }

        [Fact]
        public void Meeting_progress_marks_a_participant_offline_filters_the_participants_by_it_and_notifies_them()
        {
            using var host = OpenMenu(10);
            host.Screen.Touch("item rvMeetings 0");
            host.Screen.Touch("tap btnMultipleAdministrateAction");
            // The second administrative action opens the meeting progress, where the first
            // participant is marked offline.
            host.Screen.Touch("item rvAdministrateActions 1");
            host.Screen.Touch("item meeting_progress_screen_participants_list 0");
            host.Screen.Touch("tap meeting_progress_screen_offline_switch");
            host.Screen.Touch("back");

            host.Screen.Touch("tap meeting_progress_screen_top_bar_filter_icon");
            // The filter shows a count of 1 offline participant, the one just marked.
            Assert.Equal("1", host.Text("meeting_progress_filter_offline"));
            host.Screen.Touch("tap meeting_progress_filter_offline");
            host.Screen.Touch("tap meeting_progress_filter_apply_button");
            // With the offline filter applied, the list holds only that participant.
            Assert.Equal(new[] { "Olena Kovalenko" }, Texts(host, "tvParticipantName"));

            host.Screen.Touch("tap meeting_progress_screen_notify_button");
            Assert.Equal("Notified", ActivityThread.Toasts.Last());
            host.Screen.Touch("back");
            host.Screen.Touch("back");
            host.Screen.Touch("back");
            // Three backs reach the main screen, whose notification text joins the association
            // name and a topic.
            Assert.Equal("OSBB Sadova 12: Yard of the house", host.Text("notification_text"));
        }
    }
}
