/*
 * Checks WapTool's paging helpers on 25 records of 10 a page, which makes 3 pages.
 */
using BralaRia.ClassManager.Tool;
using Xunit;

public class WapToolTests
{
    [Fact]
    public void CheckCurrpageKeepsThePageWithinTheList()
    {
        // Out-of-range pages are clamped: 0 gives 1, 9 gives the last page 3, and an empty list
        // still gives page 1.
        Assert.Equal(1, WapTool.CheckCurrpage(25, 10, 0));
        Assert.Equal(3, WapTool.CheckCurrpage(25, 10, 9));
        Assert.Equal(2, WapTool.CheckCurrpage(25, 10, 2));
        Assert.Equal(1, WapTool.CheckCurrpage(0, 10, 5));
    }

    [Fact]
    public void PageLinksOfAMiddlePageGoBothWays()
    {
        string top = WapTool.GetPageLinkShowTOP("2", "0", 25, 10, 2, "/l.aspx?a=1");
        Assert.Equal("<a href=\"/l.aspx?a=1&amp;page=3\">下一页</a> <a href=\"/l.aspx?a=1&amp;page=1\">上一页</a> ", top);
        Assert.Equal(top + "2/3页 共25条", WapTool.GetPageLink("2", "0", 25, 10, 2, "/l.aspx?a=1"));
    }
}
