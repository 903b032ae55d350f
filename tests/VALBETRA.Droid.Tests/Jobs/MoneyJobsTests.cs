using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Widget;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The home's money and meetings from the association tab of the seeded neighbour (flat 1 of OSBB Sadova 12, on its board).
    /// </summary>
    public class MoneyJobsTests
    {
        private static string Text(JobHost host, string id) => ((TextView)host.Screen.Find(id)).Text;

        /// <summary>The neighbour's association card, refreshed, and a row of its menu.</summary>
        private static JobHost OpenMenu(int row)
        {
            var host = JobHost.SignedIn();
            host.Screen.Touch("tap refresh");
            host.Screen.Touch("item association_menu " + row);
            return host;
        }

        [Fact]
        public void Utilities_show_the_flats_bill_its_operations_their_details_and_the_receipt_kept_on_paper()
        {
            using var host = OpenMenu(6);
            Assert.Equal("-406,50", Text(host, "tvTotalAmount"));
            host.Screen.Touch("item rvUtilities 0");
            host.Screen.Touch("item rvBillOperations 1");
            Assert.Equal("Payment description Paid by card", Text(host, "tvPaymentComment"));
            host.Screen.Touch("back");
            host.Screen.Touch("item rvBillOperations 0");
            Assert.Contains("02/28/2025", host.Screen.Print());
            host.Screen.Touch("back");
            host.Screen.Touch("back");

            host.Screen.Touch("tap btnReceipt");
            host.Screen.Touch("tap cbPrintPaperReceipt");
            host.Screen.Touch("tap btnGetReceipt");
            Assert.Equal(Intent.ActionView, ActivityThread.SentIntents.Last().Action);
            host.Screen.Touch("back");
            host.Screen.Touch("back");
            host.Screen.Touch("item association_menu 6");
            host.Screen.Touch("tap btnReceipt");
            Assert.True(((CheckBox)host.Screen.Find("cbPrintPaperReceipt")).Checked);
        }

        [Fact]
        public void Paying_the_flats_bill_opens_the_payment_page_of_the_amount_chosen_which_stays_unpaid()
        {
            using var host = OpenMenu(6);
            host.Screen.Touch("tap btnPayMultiple");
            Assert.Equal("406,50", Text(host, "tvTotalAmount"));
            host.Screen.Touch("type etPayTypeCustomAmount 200");
            Assert.Equal("200,00", Text(host, "tvTotalAmount"));
            host.Screen.Touch("tap btnPay");

            Assert.IsType<LiqPayWebViewModel>(JobHost.Shown);
            var page = ActivityThread.SentIntents.Last().Data.ToString();
            Assert.StartsWith(host.Backend.BaseUri + "/pay/", page);
            var order = new HttpClient().GetStringAsync(page).Result;
            Assert.Contains("200.00 UAH for apt-1", order);
            Assert.Contains("not paid", order);
        }

        [Fact]
        public void Finance_shows_the_report_its_accounts_the_debtors_by_flat_and_a_transaction_of_an_income_item()
        {
            using var host = OpenMenu(7);
            Assert.Equal("1 253,25", Text(host, "tvCurrentDebtorsAmount"));
            host.Screen.Touch("tap btnAccountDetails");
            Assert.Contains("tvAccountName TextView \"Repair fund\"", host.Screen.Print());
            host.Screen.Touch("back");

            host.Screen.Touch("tap tvCurrentDebtorsAmount");
            Assert.Equal("1", Text(host, "tvDebtorApartmentName"));
            host.Screen.Touch("tap btnSortByDebtDesc");
            Assert.Equal("5", Text(host, "tvDebtorApartmentName"));
            host.Screen.Touch("item rvDebtors 0");
            Assert.Contains("tvResourceName TextView \"COLD_WATER\"", host.Screen.Print());
            host.Screen.Touch("back");
            host.Screen.Touch("back");

            host.Screen.Touch("tap tvCreditAmount");
            host.Screen.Touch("item rvArticles 0");
            Assert.Equal("Flat 1", Text(host, "tvPaymentTitle"));
            host.Screen.Touch("item rvPayments 0");
            Assert.Equal("Olena Kovalenko", Text(host, "tvCompanyName"));
            Assert.Equal("Maintenance", Text(host, "tvItemName"));
        }
    }
}
