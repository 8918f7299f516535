/*
 * Starts the whole site with the start script, waits for it to answer, and adds four sign-ins on
 * sites 1000 and 2000 before the tests drive its pages over HTTP. Get leaves redirects unfollowed
 * and returns error bodies. PostBack replays the page's hidden ASP.NET fields so the server
 * accepts the post-back. Results are checked both in the returned HTML and straight in the
 * database through Sql and Id. All tests share one site and database, so each sets the state it
 * asserts or deletes the rows it adds.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// Runs ./start (the README's start command) on a fresh database with the test's own sign-ins,
/// and stops it by pid.
/// </summary>
public class WebFixture : IDisposable
{
    public const string Url = "http://127.0.0.1:8080/Signin/";
    private readonly Process start;
    /// <summary>
    /// A fresh temporary directory per fixture, handed to the start script through SIGNIN_RUN and
    /// removed on dispose.
    /// </summary>
    private readonly string run = Path.Combine(Path.GetTempPath(), "signin-web-" + Guid.NewGuid().ToString("N"));

    public WebFixture()
    {
        ProcessStartInfo info = new ProcessStartInfo(SqlServerFixture.Root + "/start") { UseShellExecute = false, RedirectStandardOutput = true };
        info.EnvironmentVariables["SIGNIN_RUN"] = run;
        start = Process.Start(info);
        string location = null;
        // Polls every 500 ms, up to 240 times (two minutes), until index.aspx answers with a
        // redirect; location stays null until then.
        for (int i = 0; i < 240 && location == null; i++)
        {
            Thread.Sleep(500);
            WebTests.Get("index.aspx", out location);
        }
        // Two rows a page for site 1000, so its three sign-ins span two pages in the WAP list.
        WebTests.Sql("update [user] set MaxPerPage_Default=2 where userid=1000");
        // Fixed dates make the newest-first order 早安, 签到二, 签到一 on site 1000, with 二站 alone on site
        // 2000.
        WebTests.Sql("insert into wap_qiandao (siteid,userid,content,date,ischeck) values (1000,1001,'签到一','2026-01-01 08:00:00',1),(1000,1000,'签到二','2026-01-02 08:00:00',1),(1000,1001,'早安','2026-01-03 08:00:00',1),(2000,2000,'二站','2026-01-03 09:00:00',1)");
    }

    public void Dispose()
    {
        // The kill command sends its default TERM signal to the start process, and waiting for it
        // to exit comes before the run directory is deleted.
        Process.Start("kill", start.Id.ToString()).WaitForExit();
        start.WaitForExit();
        Directory.Delete(run, true);
    }
}

public class WebTests : IClassFixture<WebFixture>
{
    public static string Sql(string sql)
    {
        // Port 14330 is the one written in the site's web.config, so reads here see the site's
        // writes.
        using (SqlConnection conn = new SqlConnection("Server=127.0.0.1,14330;Database=signin;User ID=sa;Password=signin;"))
        {
            conn.Open();
            // ExecuteScalar yields the first column of the first row, and Convert.ToString turns
            // no row or a DB null into "". Id relies on this to show that a row was deleted.
            return Convert.ToString(new SqlCommand(sql, conn).ExecuteScalar());
        }
    }

    /// <summary>GET (or POST with form fields) of a page; null while the site does not answer.</summary>
    public static string Get(string page, out string location, string form = null, CookieContainer cookies = null)
    {
        location = null;
        try
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(page.StartsWith("http") ? page : WebFixture.Url + page);
            // Redirects are not followed so the caller can read the Location header, as the
            // fixture and IndexRoutesEachAction do.
            req.AllowAutoRedirect = false;
            req.CookieContainer = cookies;
            if (form != null)
            {
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                req.GetRequestStream().Write(body, 0, body.Length);
            }
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                location = resp.Headers["Location"];
                return new StreamReader(resp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
        }
        catch (WebException e)
        {
            // An HTTP error status still carries a body, which is returned like any page so
            // refusal messages can be asserted.
            if (e.Response == null)
            {
                return null;
            }
            return new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }
    }

    private static string Get(string page, CookieContainer cookies = null)
    {
        string location;
        return Get(page, out location, null, cookies);
    }

    /// <summary>A post-back of the page's form, with its hidden fields and the given ones.</summary>
    private static string PostBack(string page, string html, string fields, CookieContainer cookies = null)
    {
        StringBuilder form = new StringBuilder(fields);
        // Picks up fields whose names start with two underscores, such as __VIEWSTATE, where name
        // comes before value in the tag. The value is HTML-decoded from the page, then URL-encoded
        // for the form.
        foreach (Match m in Regex.Matches(html, "name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\""))
        {
            // A field the caller already gives, such as __EVENTTARGET, wins over the page's copy.
            if (fields.Contains(m.Groups[1].Value + "="))
            {
                continue;
            }
            form.Append("&" + m.Groups[1].Value + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(m.Groups[2].Value)));
        }
        string location;
        return Get(page, out location, form.ToString(), cookies);
    }

    private static string Id(string content)
    {
        return Sql("select id from wap_qiandao where content='" + content + "'");
    }

    [Fact]
    public void IndexRoutesEachAction()
    {
        Dictionary<string, string> routes = new Dictionary<string, string>
        {
            { "webAdmin", "/Signin/userlist.aspx?classid=0" },
            { "webAdmin00", "/Signin/admin_userlist.aspx?classid=0" },
            { "wapAdmin", "http://127.0.0.1:8080/Signin/admin_userlistWAP.aspx?siteid=1000&classid=0&sid=s" },
            { "wapAdmin00", "http://127.0.0.1:8080/Signin/admin_userlistWAP00.aspx?siteid=1000&classid=0&sid=s" },
            { "", "http://127.0.0.1:8080/Signin/Signin.aspx?action=index&siteid=1000&classid=0&sid=s" },
        };
        // Each action must redirect to its page; the webAdmin targets are site-relative paths and
        // the others absolute URLs, and EndsWith accepts both.
        foreach (KeyValuePair<string, string> route in routes)
        {
            string location;
            Get("index.aspx?action=" + route.Key + "&siteid=1000&classid=0&sid=s", out location);
            Assert.EndsWith(route.Value, location);
        }
    }

    [Fact]
    public void WapListShowsItsOwnSiteSearchedAndPaged()
    {
        CookieContainer cookies = new CookieContainer();
        // With two rows a page, page 1 holds the two newest, 早安 and 签到二; 签到一 waits on page 2, and
        // site 2000's 二站 never shows.
        string page1 = Get("admin_userlistWAP.aspx?siteid=1000&classid=0&sid=sid1001", cookies);
        Assert.Contains("早安", page1);
        Assert.Contains("签到二", page1);
        Assert.DoesNotContain("签到一", page1);
        Assert.DoesNotContain("二站", page1);
        string next = WebUtility.HtmlDecode(Regex.Match(page1, "href=\"([^\"]*page=2)\"").Groups[1].Value);
        // The next-page link drops sid, so page 2 is requested with the cookies the first response
        // set.
        Assert.DoesNotContain("&sid=", next);
        Assert.Contains("签到一", Get(next, cookies));
        string search = Get("admin_userlistWAP.aspx?action=class&siteid=1000&classid=0&sid=sid1000&key=" + Uri.EscapeDataString("早安"));
        Assert.Contains("早安", search);
        Assert.DoesNotContain("签到二", search);
        // Another site's id, or an unknown sid, gets the 您没有权限 page instead of a list.
        Assert.Contains("您没有权限", Get("admin_userlistWAP.aspx?siteid=2000&classid=0&sid=sid1000"));
        Assert.Contains("您没有权限", Get("admin_userlistWAP.aspx?siteid=1000&classid=0&sid=nobody"));
    }

    [Fact]
    public void WapCheckSetsOneOrAllOfTheSite()
    {
        string id = Id("签到二");
        // state=0 sets ischeck to 0 for one row; gocheckall then does the same for every site 1000
        // row and leaves site 2000's row at 1.
        Get("admin_userlistWAP.aspx?action=gocheck&id=" + id + "&state=0&siteid=1000&classid=0&sid=sid1000");
        Assert.Equal("0", Sql("select ischeck from wap_qiandao where id=" + id));
        Get("admin_userlistWAP.aspx?action=gocheckall&state=0&siteid=1000&classid=0&sid=sid1000");
        Assert.Equal("0", Sql("select count(*) from wap_qiandao where ischeck=1 and siteid=1000"));
        Assert.Equal("1", Sql("select ischeck from wap_qiandao where siteid=2000"));
        // sid1001 may list site 1000 but not check it. sid2000 on site 2000 gets a notice that the
        // super admin requires review of its site's content, and the row stays unchanged.
        Assert.Contains("您没有权限", Get("admin_userlistWAP.aspx?action=gocheckall&state=1&siteid=1000&classid=0&sid=sid1001"));
        Assert.Contains("超级管理员设置您网站内容需要审核", Get("admin_userlistWAP.aspx?action=gocheck&id=" + Id("二站") + "&state=0&siteid=2000&classid=0&sid=sid2000"));
        Assert.Equal("1", Sql("select ischeck from wap_qiandao where siteid=2000"));
    }

    [Fact]
    public void Wap00ListsAndChecksEverySite()
    {
        // The 00 pages take siteid=1 with sid00 and list every site; tositeid narrows the list to
        // one site.
        string all = Get("admin_userlistWAP00.aspx?siteid=1&classid=0&sid=sid00");
        Assert.Contains("二站", all);
        Assert.Contains("早安", all);
        string one = Get("admin_userlistWAP00.aspx?siteid=1&classid=0&sid=sid00&tositeid=2000");
        Assert.Contains("二站", one);
        Assert.DoesNotContain("早安", one);
        Get("admin_userlistWAP00.aspx?action=gocheck&id=" + Id("二站") + "&state=0&siteid=1&classid=0&sid=sid00");
        Assert.Equal("0", Sql("select ischeck from wap_qiandao where siteid=2000"));
        // gocheckall here spans all sites: afterwards no row anywhere has ischeck 0.
        Get("admin_userlistWAP00.aspx?action=gocheckall&state=1&siteid=1&classid=0&sid=sid00");
        Assert.Equal("0", Sql("select count(*) from wap_qiandao where ischeck=0"));
        Assert.Contains("您没有权限", Get("admin_userlistWAP00.aspx?siteid=1000&classid=0&sid=sid1000"));
    }

    [Fact]
    public void WapDeleteKeepsToTheSiteButNotFor00()
    {
        Sql("insert into wap_qiandao (siteid,userid,content,date,ischeck) values (1000,1000,'删一','2020-01-01',0),(2000,2000,'删二','2020-01-01',0)");
        // admin_WAPdel on site 1000 leaves site 2000's 删二 in place but deletes its own 删一;
        // admin_WAPdel00 refuses sid2000 and deletes 删二 for sid00.
        Get("admin_WAPdel.aspx?action=godel&id=" + Id("删二") + "&siteid=1000&classid=0&sid=sid1000");
        Assert.NotEqual("", Id("删二"));
        Assert.Contains("OK", Get("admin_WAPdel.aspx?action=godel&id=" + Id("删一") + "&siteid=1000&classid=0&sid=sid1000"));
        Assert.Equal("", Id("删一"));
        Assert.Contains("您没有权限", Get("admin_WAPdel00.aspx?action=godel&id=" + Id("删二") + "&siteid=2000&classid=0&sid=sid2000"));
        Assert.Contains("OK", Get("admin_WAPdel00.aspx?action=godel&id=" + Id("删二") + "&siteid=1&classid=0&sid=sid00"));
        Assert.Equal("", Id("删二"));
    }

    [Fact]
    public void UserlistSearchesChecksAndGoesToAPage()
    {
        string page = Get("userlist.aspx?sid=sid1000");
        Assert.Contains("签到一", page);
        Assert.DoesNotContain("二站", page);
        // TextBox2 searches the content here, and bt_DoSearch names the button so the post-back
        // runs the search.
        string search = PostBack("userlist.aspx?sid=sid1000", page, "TextBox1=&TextBox2=" + Uri.EscapeDataString("早安") + "&bt_DoSearch=x");
        Assert.Contains("早安", search);
        Assert.DoesNotContain("签到一", search);
        // A post-back from the grid's first header link sorts by id: the first click puts 早安 above
        // 签到一, and replaying that result's view state reverses the order.
        string byId = PostBack("userlist.aspx?sid=sid1000", page, "__EVENTTARGET=" + Uri.EscapeDataString("DataGrid1$ctl00$ctl00"));
        Assert.True(byId.IndexOf("早安") < byId.IndexOf("签到一"));
        string byIdAgain = PostBack("userlist.aspx?sid=sid1000", byId, "__EVENTTARGET=" + Uri.EscapeDataString("DataGrid1$ctl00$ctl00"));
        Assert.True(byIdAgain.IndexOf("签到一") < byIdAgain.IndexOf("早安"));
        string ids = Id("签到一") + "," + Id("早安");
        // uncheck leaves ischeck at 1 and check sets it to 0; the site 2000 id slipped into the
        // check list stays at 1, so rows of other sites are left alone.
        PostBack("userlist.aspx?sid=sid1000", page, "CommandType=uncheck&hidHangBiaoShis=" + ids);
        Assert.Equal("2", Sql("select count(*) from wap_qiandao where ischeck=1 and id in (" + ids + ")"));
        Sql("update wap_qiandao set ischeck=1 where content='二站'");
        PostBack("userlist.aspx?sid=sid1000", page, "CommandType=check&hidHangBiaoShis=" + ids + "," + Id("二站"));
        Assert.Equal("0", Sql("select count(*) from wap_qiandao where ischeck=1 and id in (" + ids + ")"));
        Assert.Equal("1", Sql("select ischeck from wap_qiandao where content='二站'"));
        Sql("insert into wap_qiandao (siteid,userid,content,date,ischeck) values (1000,1000,'删三','2020-01-01',0),(2000,2000,'删四','2020-01-01',0)");
        // An unknown sid cannot delete. sid1000 deletes its own 删三 but not site 2000's 删四, which
        // is then removed by hand so it does not linger in other tests.
        Assert.Contains("您没有权限", PostBack("userlist.aspx?sid=nobody", page, "CommandType=del&hidHangBiaoShis=" + Id("删三")));
        Assert.NotEqual("", Id("删三"));
        PostBack("userlist.aspx?sid=sid1000", page, "CommandType=del&hidHangBiaoShis=" + Id("删三") + "," + Id("删四"));
        Assert.Equal("", Id("删三"));
        Assert.NotEqual("", Id("删四"));
        Sql("delete from wap_qiandao where content='删四'");
        // touserid fills the user box with 1001 and lists only that user's sign-ins, so user
        // 1000's 签到二 is absent.
        string user = Get("userlist.aspx?sid=sid1000&touserid=1001");
        Assert.Contains("value=\"1001\"", user);
        Assert.DoesNotContain("签到二", user);
        // A page number that is not a number gets a script alert back.
        Assert.Contains("alert('请在转到处输入数值！')", PostBack("userlist.aspx?sid=sid1000", page, "tb_page=x&tb_pagecount=20&bt_go=GO"));
        CookieContainer session = new CookieContainer();
        // Paging keeps one session across requests: with tb_pagecount=2, page 2 shows the oldest
        // row, 签到一. A pager post-back with argument 1 then returns to 早安 on page 1.
        string page2 = PostBack("userlist.aspx?sid=sid1000", Get("userlist.aspx?sid=sid1000", session), "tb_page=2&tb_pagecount=2&bt_go=GO", session);
        Assert.Contains("签到一", page2);
        Assert.DoesNotContain("早安", page2);
        string page1 = PostBack("userlist.aspx?sid=sid1000", page2, "__EVENTTARGET=AspNetPager1&__EVENTARGUMENT=1", session);
        Assert.Contains("早安", page1);
        Assert.DoesNotContain("签到一", page1);
        Assert.Contains("您没有权限", Get("userlist.aspx?sid=nobody"));
    }

    [Fact]
    public void AdminUserlistCoversEverySite()
    {
        // sid00 sees every site; tositeid in the query presets the site filter to 1000, which
        // hides 二站.
        string page = Get("admin_userlist.aspx?sid=sid00");
        Assert.Contains("二站", page);
        Assert.Contains("签到一", page);
        string preset = Get("admin_userlist.aspx?sid=sid00&tositeid=1000");
        Assert.DoesNotContain("二站", preset);
        // TextBox3 holds the site filter and replaces the tositeid preset; the sort post-back
        // keeps it, so only site 2000 rows remain.
        string site = PostBack("admin_userlist.aspx?sid=sid00&tositeid=1000", preset, "TextBox3=2000&TextBox1=&TextBox2=&bt_DoSearch=x");
        Assert.Contains("二站", site);
        Assert.DoesNotContain("签到一", site);
        string sorted = PostBack("admin_userlist.aspx?sid=sid00&tositeid=1000", site, "TextBox3=2000&TextBox1=&TextBox2=&__EVENTTARGET=" + Uri.EscapeDataString("DataGrid1$ctl00$ctl00"));
        Assert.Contains("二站", sorted);
        Assert.DoesNotContain("签到一", sorted);
        // A site id that is not a number still renders the page with its 查询 button but lists none
        // of site 1000's rows.
        string typo = PostBack("admin_userlist.aspx?sid=sid00", page, "TextBox3=x&TextBox1=&TextBox2=&bt_DoSearch=x");
        Assert.Contains("value=\"查询\"", typo);
        Assert.DoesNotContain("签到一", typo);
        // sid1000 may neither delete rows nor open the all-site list.
        Assert.Contains("您没有权限", PostBack("admin_userlist.aspx?sid=sid1000", page, "CommandType=del&hidHangBiaoShis=" + Id("二站")));
        Assert.NotEqual("", Id("二站"));
        Assert.Contains("您没有权限", Get("admin_userlist.aspx?sid=sid1000"));
    }
}
