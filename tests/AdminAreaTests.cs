/*
 * Tests sign-in and the admin area through Site page requests. The first test checks that the
 * guard refuses a module page before sign-in, after a refused sign-in and after sign-out, and lets
 * it through after a good sign-in. The second test changes the password, refusing bad changes
 * first, and checks the result with a fresh Site.
 */
using System.Collections.Generic;
using Xunit;

namespace Lorvanex.Tests
{
    /// <summary>Sign-in, the master page's guard, admin home, sign-out and the account.</summary>
    public class AdminAreaTests
    {
        /// <summary>
        /// This is the script the guard sends back to move the whole window to the login page, so
        /// finding it means the page was refused.
        /// </summary>
        const string BackToLogin = "window.parent.location.href='/Admin/Login.Aspx'";

        [Fact]
        public void SignInGuardAndSignOut()
        {
            var site = new Site();
            Assert.Contains(BackToLogin, site.Get("Admin/Modules/Admin/Default.aspx"));
            Assert.Contains("name=\"username\"", site.Get("Admin/Default.aspx"));

            string refused = site.SignIn("admin", "wrong");
            Assert.Contains("id=\"errtr\"", refused);
            Assert.Contains("登录失败，请重试！", refused);
            Assert.Contains(BackToLogin, site.Get("Admin/Modules/Admin/Default.aspx"));

            // A good sign-in answers with a script that reloads Default.Aspx. The home page then
            // links to each of the twelve modules.
            Assert.Contains("window.parent.window.location.href='Default.Aspx'", site.SignIn("admin", "admin888"));
            string home = site.Get("Admin/Default.aspx");
            foreach (string module in new[] { "Config", "AppParameter", "Article/Classes", "Article/Items", "DIYPage/PageGroup", "DIYPage/Page", "Menu/Groups", "Menu/Items", "Product/ProductClass", "Product/Product", "UI", "Admin" })
                Assert.Contains("href=\"Modules/" + module + "/Default.aspx\"", home);
            Assert.DoesNotContain(BackToLogin, site.Get("Admin/Modules/Admin/Default.aspx"));

            // Logout removes the admin ID from the session, so later requests get the login form
            // again and are refused by the guard.
            Assert.Contains("name=\"username\"", site.Get("Admin/Logout.aspx"));
            Assert.Contains("name=\"username\"", site.Get("Admin/Default.aspx"));
            Assert.Contains(BackToLogin, site.Get("Admin/Modules/Admin/Default.aspx"));
        }

        [Fact]
        public void AccountRefusesMismatchAndShortPasswordThenChanges()
        {
            var site = Site.SignedIn();
            site.Get("Admin/Modules/Admin/ModifyPassword.aspx");
            // Each change is posted from a fresh load of the form. The two refusals come first,
            // then a change that succeeds.
            Assert.Contains("新密码两次输入不匹配!", Change(site, "admin", "secret1", "secret2"));
            site.Get("Admin/Modules/Admin/ModifyPassword.aspx");
            Assert.Contains("新密码太短，最少4个字符!", Change(site, "admin", "abc", "abc"));
            site.Get("Admin/Modules/Admin/ModifyPassword.aspx");
            Assert.Contains("已成功更新管理帐户信息!", Change(site, "admin", "newsecret", "newsecret"));

            var other = new Site();
            // A new Site finds the old password refused and the new one accepted. The last change
            // then puts the first password back.
            Assert.Contains("登录失败，请重试！", other.SignIn("admin", "admin888"));
            Assert.Contains("Default.Aspx", other.SignIn("admin", "newsecret"));

            site.Get("Admin/Modules/Admin/ModifyPassword.aspx");
            Assert.Contains("已成功更新管理帐户信息!", Change(site, "admin", "admin888", "admin888"));
        }

        static string Change(Site site, string name, string password, string again)
        {
            return site.PostBack(new Dictionary<string, string> { { "txt_UserName", name }, { "txt_PassWord", password }, { "txt_PassWordChk", again } });
        }
    }
}
