/*
 * Calls wap_signin_BLL against the database that the "db" collection's SqlServerFixture starts,
 * checking lists, totals, site config, paging, deletes and error reporting. The constructor seeds
 * sign-in, total and config rows for sites 1000 and 2000 once, and every test reads those same
 * rows. A test that adds rows therefore removes them again. Tests run one at a time because the
 * assembly disables parallelization.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using BralaRia.ClassManager.BLL;
using Xunit;

[Collection("db")]
public class BllTests
{
    private readonly wap_signin_BLL bll = new wap_signin_BLL("ralnedexWAP_Check");
    /// <summary>
    /// Static so the seed runs once: xUnit builds a new BllTests for every test, and seeding again
    /// would double each row and break the counts.
    /// </summary>
    private static bool rowsAdded;

    public BllTests()
    {
        if (rowsAdded)
        {
            return;
        }
        string today = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // The previous day at 23:59:59 lies just before midnight, so the row is recent yet not
        // today, and DoTodaySign(1001) must then give null.
        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59");
        MainBll.UpdateSQL("insert into wap_qiandao (siteid,userid,content,date,ischeck) values (1000,1001,'昨天','" + yesterday + "',0),(1000,1000,'今天签到','" + today + "',1),(2000,2000,'二号站','" + today + "',0)");
        MainBll.UpdateSQL("insert into wap_qiandao_total (siteid,userid,Total,LastSigninTime) values (1000,1000,5,'" + today + "'),(1000,1001,2,'" + yesterday + "')");
        MainBll.UpdateSQL("insert into wap_qiandao_config (siteid,coin,experience,face,Sitename,Greetings) values (1000,10,5,'1.gif','签到站','你好')");
        rowsAdded = true;
    }

    [Fact]
    public void ImgubbTurnsOnlyFaceTagsIntoImages()
    {
        Assert.Equal("好<img src=\"/Signin/face/1.gif\" alt=\".\"/>", bll.imgubb("好[img]/Signin/face/1.gif[/img]"));
        Assert.Equal("[img]http://x.example/1.gif[/img]", bll.imgubb("[img]http://x.example/1.gif[/img]"));
    }

    [Fact]
    public void TotalsOfAUser()
    {
        Assert.Equal(2, bll.TotalSignin(1000).idnum + bll.TotalSignin(1001).idnum);
        Assert.Equal(DateTime.Now.AddDays(-1).Date, bll.TotalSignins(1001).LastSigninTime.Date);
        Assert.Equal(5, bll.TotalSignins2(1000).idnum);
        Assert.Null(bll.TotalSignins(9));
    }

    [Fact]
    public void ConfigOfASite()
    {
        Assert.Equal("签到站", bll.config(1000).Sitename);
        Assert.Equal(10, bll.config(1000).coin);
        Assert.Null(bll.config(2000));
    }

    [Fact]
    public void ListsWithTopWhereAndOrder()
    {
        // Site 1000 got user 1001's row before user 1000's, so "id desc" returns 1000 then 1001.
        Assert.Equal(new long[] { 1000, 1001 }, bll.GetList(2, "siteid=1000", "id desc").Select(m => m.userid));
        Assert.Equal("二号站", bll.GetList(0, "siteid=2000", "").Single().content);
        // A filter matching nothing gives null, not an empty list.
        Assert.Null(bll.GetList(1, "siteid=9", "id"));
        // Read from wap_qiandao_total: of totals 5 (user 1000) and 2 (user 1001), the top row by
        // Total desc is user 1000.
        BralaRia.ClassManager.Model.wap_signin_Model hot = bll.GetListHot(1, "siteid=1000", "Total desc").Single();
        Assert.Equal(1000, hot.userid);
        Assert.Equal(5, hot.Total);
        Assert.Equal(2, bll.GetListCount("siteid=1000"));
        Assert.Equal(1, bll.GetListCount2("Total>2"));
    }

    [Fact]
    public void TodayIsTheCalendarDay()
    {
        Assert.Equal(1000, bll.DayStar(1000).userid);
        Assert.Null(bll.DayStar(9));
        Assert.NotNull(bll.DoTodaySign(1000));
        Assert.Null(bll.DoTodaySign(1001));
    }

    [Fact]
    public void UserOfASignin()
    {
        Assert.Equal("站长", bll.Duser(1000).nickname);
        Assert.Null(bll.Duser(9));
    }

    [Fact]
    public void PagesNewestFirst()
    {
        // Newest first, sites 1000 and 2000 hold 二号站, 今天签到, 昨天; with two rows a page, the second
        // page holds only 昨天.
        Assert.Equal("昨天", bll.GetListVo(2, 2, "siteid in (1000,2000)", "*", "id", 3, 1).Single().content);
        Assert.Equal(new long[] { 5, 2 }, bll.GetListVo2(2, 1, "", "*", "Total", 2, 1).Select(m => m.idnum));
        Assert.Equal(new object[] { "今天签到", "昨天" }, bll.GetList(2, 1, "siteid=1000", "", "id", 2, 1).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["content"]));
    }

    [Fact]
    public void DeleteKeepsToItsSite()
    {
        MainBll.UpdateSQL("insert into wap_qiandao (siteid,userid,content,date,ischeck) values (3000,3000,'删','2020-01-01',0),(3000,3000,'删','2020-01-01',0)");
        long[] ids = bll.GetList(0, "siteid=3000", "id").Select(m => m.id).ToArray();
        // A site id that does not own the row deletes nothing; the overload with no site deletes
        // by id alone.
        bll.Delete(ids[0], 4000);
        Assert.Equal(2, bll.GetListCount("siteid=3000"));
        bll.Delete(ids[0], 3000);
        bll.Delete(ids[1]);
        Assert.Equal(0, bll.GetListCount("siteid=3000"));
    }

    [Fact]
    public void SqlErrorsReachTheCaller()
    {
        Assert.Throws<SqlException>(() => bll.GetListCount("nosuchcolumn=1"));
    }
}
