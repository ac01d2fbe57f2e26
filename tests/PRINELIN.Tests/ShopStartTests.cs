/*
 * Drives the shop's back office over HTTP against the shared ShopSite of the shop collection, then
 * checks what it wrote with direct SQL. The tests cover a refused and an accepted sign-in, a
 * locked account, sign-out, and SqlHelper.ExecutePageProc. The fixture keeps one site and one
 * database for the whole collection, so each test adds rows under its own names and compares
 * against values it read before acting rather than fixed counts.
 */
using System.Data;
using System.Data.SqlClient;
using System.Net;
using PRINELIN.Common;
using PRINELIN.Data;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The shop starts: sign in, a locked administrator, sign out, and the paged query under the lists.
    /// </summary>
    [Collection("shop")]
    public class ShopStartTests
    {
        private readonly ShopSite _site;

        public ShopStartTests(ShopSite site)
        {
            _site = site;
        }

        [Fact]
        public void Admin_signs_in_with_the_right_password_only()
        {
            var browser = _site.Browser();
            var refused = browser.PostAsync("/Admin/Login.aspx", ShopSite.Form("username", "admin", "password", "wrong")).Result;
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
            Assert.Contains("用户名或密码错误", refused.Content.ReadAsStringAsync().Result);
            // The refused attempt signed nothing in, so the index page points this browser to the
            // login page.
            Assert.Contains("Login.aspx", browser.GetStringAsync("/Admin/Index.aspx").Result);

            // Read before signing in, so the check below holds however many sign-ins earlier tests
            // made.
            object logins = _site.Scalar("SELECT [logins] FROM [shop_admin] WHERE [username] = 'admin'");
            var signedIn = _site.Admin();
            var row = _site.Query("SELECT [logins], [lastip], [lasttime] FROM [shop_admin] WHERE [username] = 'admin'").Rows[0];
            Assert.Equal(System.Convert.ToInt32(logins) + 1, System.Convert.ToInt32(row["logins"]));
            Assert.Equal("127.0.0.1", row["lastip"]);
            Assert.True((System.DateTime.Now - System.Convert.ToDateTime(row["lasttime"])).TotalMinutes < 5);
            // The action value comes back escaped at the start of the page, so a < must arrive as
            // &lt;.
            string index = signedIn.GetStringAsync("/Admin/Index.aspx?action=a<b").Result;
            Assert.Contains("Config/Auth.aspx", index);
            Assert.StartsWith("a&lt;b", index);
        }

        [Fact]
        public void A_locked_administrator_is_refused()
        {
            // The row stores the MD5 of the password, so the password is right and only the lock
            // flag refuses the sign-in.
            _site.Scalar("INSERT INTO [shop_admin] ([username], [userpass], [super], [islock]) VALUES (@u, @p, 1, 1)",
                new SqlParameter("@u", "locked1"), new SqlParameter("@p", Utils.Md5("pass1234")));
            var answer = _site.Browser().PostAsync("/Admin/Login.aspx", ShopSite.Form("username", "locked1", "password", "pass1234")).Result;
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            Assert.Contains("锁定", answer.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void Logout_asks_for_a_login_again()
        {
            var browser = _site.Admin();
            Assert.Contains("Config/Auth.aspx", browser.GetStringAsync("/Admin/Index.aspx").Result);
            // Waiting makes sure the logout has finished before the same cookies are sent again.
            browser.GetStringAsync("/Admin/Index.aspx?action=logout").Wait();
            string next = browser.GetStringAsync("/Admin/Index.aspx").Result;
            Assert.DoesNotContain("Config/Auth.aspx", next);
            Assert.Contains("Login.aspx", next);
        }

        [Fact]
        public void ExecutePageProc_counts_all_rows_and_returns_one_page()
        {
            // Seven rows whose sort values are 0 to 6, found again by their shared name prefix.
            for (int i = 0; i < 7; i++)
                _site.Scalar("INSERT INTO [shop_express] ([name], [website], [sort]) VALUES (@n, '', @s)", new SqlParameter("@n", "pageproc" + i), new SqlParameter("@s", i));
            using (var conn = new SqlConnection(_site.ConnectionString))
            {
                // Ordered by sort descending, page 1 holds sort 6, 5 and 4, so page 2 is 3, 2 and
                // 1.
                var param = new PageParam { CurrPage = 2, PageSize = 3, Tables = "[shop_express] e", Fields = "e.[name], e.[sort]", Condition = "e.[dele] = 0 AND e.[name] LIKE 'pageproc%'", OrderBy = "e.[sort] DESC" };
                DataTable page = SqlHelper.ExecutePageProc(conn, param).Tables[0];
                // The total and the page count are written back into param: 7 rows at 3 a page
                // round up to 3 pages.
                Assert.Equal(7, param.RecordCount);
                Assert.Equal(3, param.PageCount);
                Assert.Equal(new object[] { "pageproc3", "pageproc2", "pageproc1" }, new[] { page.Rows[0]["name"], page.Rows[1]["name"], page.Rows[2]["name"] });
            }
        }
    }
}
