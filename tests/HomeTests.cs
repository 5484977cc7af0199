/*
 * End-to-end tests of the Home pages, sent over HTTP to the running site that the shared Site
 * fixture starts. Each test gets a fresh instance whose admin Browser has already logged in and
 * holds an anti-forgery token, and whose constructor empties the Record table. Orders go in
 * through the site's own form, or straight into SQLite with site.Sql for states the forms cannot
 * make. Checks look for exact HTML fragments, so they depend on the markup the views emit.
 */
using System;
using System.Net.Http;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        const string LoginPage = "<h2>Login</h2>";
        /// <summary>
        /// Leaves small, large and amount out of the insert and uses a past date, so it checks how
        /// totals and date searches treat an order with no stored amount.
        /// </summary>
        const string OrderWithoutAmount = "INSERT INTO Record (orderNo, billNo, shopName, zone, date) VALUES (4, 104, 'Alpha Kiosk', 'Zone - 2', '01/01/2020')";
        /// <summary>
        /// Formatted once when the class loads, in the day/month/year form the order rows are
        /// expected to show.
        /// </summary>
        static readonly string today = DateTime.Now.ToString("dd/MM/yyyy");
        readonly Site site;
        /// <summary>
        /// Field initializers run before the constructor body, so this login happens before the
        /// Record table is emptied.
        /// </summary>
        readonly Browser admin = new Browser().LogIn();

        public HomeTests(Site site)
        {
            this.site = site;
            // Clears only orders; the shopadmin login row stays, so each test starts with no
            // orders but a working login.
            site.Sql("DELETE FROM Record");
        }

        /// <summary>
        /// The bill number is always orderNo + 100 and the zone Zone - 2, matching what Row
        /// expects; Send adds the browser's anti-forgery token.
        /// </summary>
        static string AddOrder(Browser browser, int orderNo, string shopName, int small, int large)
            => browser.Send("/Home/AddRecord", $"orderNo={orderNo}&billNo={orderNo + 100}&shopName={shopName}&small={small}&large={large}&zone=Zone - 2");

        void AddTwoOrders()
        {
            AddOrder(admin, 1, "Alpha Store", 2, 1);
            AddOrder(admin, 2, "Beta Mart", 1, 0);
        }

        /// <summary>
        /// Expected cells of one order row; the amount follows 520 per small and 720 per large,
        /// e.g. 2 small and 1 large give 1040 + 720 = 1760.
        /// </summary>
        static string Row(int orderNo, string shopName, int small, int large, int amount)
            => $"<td>{orderNo}</td><td>{orderNo + 100}</td><td>{shopName}</td><td>{small}</td><td>{large}</td><td>{amount}</td><td>Zone - 2</td><td>{today}</td>";

        [Fact]
        public void StartShowsTheLoginForm()
        {
            var page = new Browser().Get("/");
            Assert.Contains(LoginPage, page);
            Assert.Contains("action=\"/Home/LoginOK\"", page);
        }

        [Fact]
        public void LogInWithTheRightPasswordReachesWelcomeAndWithAWrongOneLogin()
        {
            // HttpClient follows the redirect after a good login, so the final page is Welcome.
            Assert.Contains("<h2>Welcome</h2>", new Browser().Post("/Home/LoginOK", "name=shopadmin&password=" + Site.Password));
            var visitor = new Browser();
            Assert.Contains(LoginPage, visitor.Post("/Home/LoginOK", "name=shopadmin&password=wrong"));
            Assert.Contains(LoginPage, visitor.Get("/Home/Welcome"));
        }

        [Fact]
        public void AdminPagesSendAVisitorWithoutTheSessionToLogin()
        {
            // Logging in first gives the visitor a real anti-forgery token, so its later form
            // posts carry a token and lack only the session.
            var visitor = new Browser().LogIn();
            visitor.Get("/Home/Logout");
            foreach (var page in new[] { "Welcome", "Search", "AllOrders", "Zone1", "Zone5", "EditRecord?orderNo=1", "SearchByName", "SearchOrderNo" })
            {
                Assert.Contains(LoginPage, visitor.Get("/Home/" + page));
            }
            Assert.Contains(LoginPage, AddOrder(visitor, 1, "Alpha Store", 2, 1));
            AddOrder(admin, 2, "Beta Mart", 1, 0);
            Assert.Contains(LoginPage, visitor.Send("/Home/UpdateRecord", "orderNo=2&billNo=1&small=9&large=9"));
            Assert.Contains(LoginPage, visitor.Send("/Home/DeleteRecord", "orderNo=2"));
            // The rejected add stored nothing, and the rejected update and delete left order 2 at
            // 1 small, 0 large, 520.
            Assert.DoesNotContain("Alpha Store", admin.Get("/Home/AllOrders"));
            Assert.Contains(Row(2, "Beta Mart", 1, 0, 520), admin.Get("/Home/AllOrders"));
        }

        [Fact]
        public void LogOutSendsWelcomeToLogin()
        {
            Assert.Contains(LoginPage, admin.Get("/Home/Logout"));
            Assert.Contains(LoginPage, admin.Get("/Home/Welcome"));
        }

        [Fact]
        public void ChoosingAZoneOpensItsOrderFormAndAnyOtherZoneOpensZone5()
        {
            var zone3 = admin.Post("/Home/Load", "zone=Zone - 3");
            Assert.Contains("<h2>Zone - 3</h2>", zone3);
            Assert.Contains("name=\"zone\" value=\"Zone - 3\"", zone3);
            Assert.Contains("action=\"/Home/AddRecord\"", zone3);
            // A zone outside the known ones, here Zone - 9, falls back to the Zone - 5 form.
            Assert.Contains("<h2>Zone - 5</h2>", admin.Post("/Home/Load", "zone=Zone - 9"));
        }

        [Fact]
        public void CheckingAnOrderNumberAnswersTrueWhenTakenOrEmpty()
        {
            AddOrder(admin, 7, "Alpha Store", 1, 1);
            // The body is compared whole, so it must be exactly true or false with nothing around
            // it.
            Assert.Equal("true", admin.Get("/Home/ValidateOrderNo?checkOrderNo=7"));
            Assert.Equal("false", admin.Get("/Home/ValidateOrderNo?checkOrderNo=8"));
            Assert.Equal("true", admin.Get("/Home/ValidateOrderNo?checkOrderNo="));
        }

        [Fact]
        public void AddingAnOrderStoresItsAmountAndTodaysDate()
        {
            Assert.Contains("<h2>Welcome</h2>", AddOrder(admin, 1, "Alpha Store", 2, 1));
            // With large left empty the order is still saved: the large cell is blank and the
            // amount counts only 1 small, 520.
            admin.Send("/Home/AddRecord", "orderNo=2&billNo=102&shopName=Beta Mart&small=1&large=&zone=Zone - 2");
            var list = admin.Get("/Home/AllOrders");
            Assert.Contains(Row(1, "Alpha Store", 2, 1, 1760), list);
            Assert.Contains("<td>Beta Mart</td><td>1</td><td></td><td>520</td>", list);
            // Posted without the token and most fields, the add must fail with an error status,
            // which Read turns into HttpRequestException.
            Assert.Throws<HttpRequestException>(() => admin.Post("/Home/AddRecord", "orderNo=3&zone=Zone - 2"));
        }

        [Fact]
        public void AllOrdersListsEveryOrderAndTheTotal()
        {
            AddTwoOrders();
            site.Sql(OrderWithoutAmount);
            var list = admin.Get("/Home/AllOrders");
            Assert.Contains("href=\"/Home/EditRecord?orderNo=1\"", list);
            Assert.Contains("action=\"/Home/DeleteRecord?orderNo=2\"", list);
            // 2280 is 1760 + 520; the order without an amount adds nothing and does not break the
            // sum.
            Assert.Contains("Total: 2280", list);
        }

        [Fact]
        public void EditingAnOrderRecomputesItsAmount()
        {
            AddOrder(admin, 1, "Alpha Store", 2, 1);
            var form = admin.Get("/Home/EditRecord?orderNo=1");
            Assert.Contains("action=\"/Home/UpdateRecord\"", form);
            Assert.Contains("name=\"small\" value=\"2\"", form);
            // 1 small and 3 large give 520 + 3 × 720 = 2680; with small emptied, 3 × 720 = 2160.
            Assert.Contains(Row(1, "Alpha Store", 1, 3, 2680), admin.Send("/Home/UpdateRecord", "orderNo=1&billNo=101&small=1&large=3"));
            Assert.Contains("<td></td><td>3</td><td>2160</td>", admin.Send("/Home/UpdateRecord", "orderNo=1&billNo=101&small=&large=3"));
            // The same update without the token must fail, so 9 and 9 are never stored.
            Assert.Throws<HttpRequestException>(() => admin.Post("/Home/UpdateRecord", "orderNo=1&billNo=101&small=9&large=9"));
        }

        [Fact]
        public void DeletingAnOrderRemovesOnlyThatOrder()
        {
            AddTwoOrders();
            // Both a GET and a POST without the token are refused; only the token-carrying POST
            // below deletes.
            Assert.Throws<HttpRequestException>(() => admin.Get("/Home/DeleteRecord?orderNo=1"));
            Assert.Throws<HttpRequestException>(() => admin.Post("/Home/DeleteRecord", "orderNo=1"));
            var list = admin.Send("/Home/DeleteRecord", "orderNo=1");
            Assert.DoesNotContain("Alpha Store", list);
            Assert.Contains(Row(2, "Beta Mart", 1, 0, 520), list);
        }

        [Fact]
        public void SearchByShopNameOrDateListsTheMatchesAndTheirSubtotal()
        {
            var search = admin.Get("/Home/Search");
            Assert.Contains("action=\"/Home/SearchByName\"", search);
            Assert.Contains("action=\"/Home/SearchOrderNo\"", search);
            AddTwoOrders();
            site.Sql("INSERT INTO Record (orderNo, billNo, shopName, small, large, amount, zone, date) VALUES (3, 103, 'Alpha Store', 0, 1, 720, 'Zone - 2', '01/01/2020')");
            site.Sql(OrderWithoutAmount);
            // "lpha" matches inside Alpha Store and Alpha Kiosk, so the subtotal takes orders 1, 3
            // and the amountless 4: 1760 + 720 + 0 = 2480.
            var byName = admin.Post("/Home/SearchByName", "searchRec=lpha");
            Assert.Contains(Row(1, "Alpha Store", 2, 1, 1760), byName);
            Assert.DoesNotContain("Beta Mart", byName);
            Assert.Contains("Subtotal: 2480", byName);
            // Today's date finds only orders 1 and 2 added through the form, 1760 + 520 = 2280;
            // the 01/01/2020 orders drop out.
            var byDate = admin.Post("/Home/SearchByName", "searchRec=" + today);
            Assert.Contains(Row(2, "Beta Mart", 1, 0, 520), byDate);
            Assert.DoesNotContain("01/01/2020", byDate);
            Assert.Contains("Subtotal: 2280", byDate);
        }

        [Fact]
        public void SearchByOrderNumberListsThatOrderAndItsAmount()
        {
            AddTwoOrders();
            var found = admin.Post("/Home/SearchOrderNo", "searchRec=2");
            Assert.Contains(Row(2, "Beta Mart", 1, 0, 520), found);
            Assert.DoesNotContain("Alpha Store", found);
            Assert.Contains("Subtotal: 520", found);
            site.Sql(OrderWithoutAmount);
            // The only match is the order without an amount, giving a subtotal of 0.
            Assert.Contains("Subtotal: 0", admin.Post("/Home/SearchOrderNo", "searchRec=4"));
        }

        [Fact]
        public void SearchWithoutSearchRecShowsNoList()
        {
            AddOrder(admin, 1, "Alpha Store", 2, 1);
            foreach (var page in new[] { "SearchByName", "SearchOrderNo" })
            {
                // A GET carries no searchRec, so the page shows its heading but no result table.
                var found = admin.Get("/Home/" + page);
                Assert.Contains("<h2>Orders found</h2>", found);
                Assert.DoesNotContain("<table", found);
            }
        }
    }
}
