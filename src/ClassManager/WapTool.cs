/*
 * Paging helpers for WAP list pages, plus two small utilities. Every paging method derives the
 * page count with the ceiling division in PageCount. CheckCurrpage clamps a requested page into
 * range, and the link builders emit next and previous anchors from the same count. setTotal writes
 * an item count back to the class table through MainBll.
 */
using System;
using System.Web;
using BralaRia.ClassManager.BLL;

namespace BralaRia.ClassManager.Tool
{
    /// <summary>
    /// WAP 页面工具
    /// </summary>
    public class WapTool
    {
        /// <summary>
        /// 检查页码: 小于1取第1页, 超过最后一页取最后一页
        /// </summary>
        public static long CheckCurrpage(long total, long pageSize, long CurrentPage)
        {
            long pages = PageCount(total, pageSize);
            // Example: total 45 and pageSize 20 give 3 pages, so page 5 becomes 3 and page 0
            // becomes 1; with total 0 there are 0 pages and any page returns 1.
            if (CurrentPage > pages)
            {
                CurrentPage = pages;
            }
            return CurrentPage < 1 ? 1 : CurrentPage;
        }

        /// <summary>
        /// 顶部页码链接: 下一页 上一页
        /// </summary>
        public static string GetPageLinkShowTOP(string ver, string lang, long total, long pageSize, long CurrentPage, string linkURL)
        {
            long pages = PageCount(total, pageSize);
            string str = "";
            if (CurrentPage < pages)
            {
                // linkURL must already carry a query string, since only &amp;page=N is appended;
                // with one page or fewer neither link is produced and the result is empty.
                str += "<a href=\"" + linkURL + "&amp;page=" + (CurrentPage + 1) + "\">下一页</a> ";
            }
            if (CurrentPage > 1)
            {
                str += "<a href=\"" + linkURL + "&amp;page=" + (CurrentPage - 1) + "\">上一页</a> ";
            }
            return str;
        }

        /// <summary>
        /// 页码链接: 下一页 上一页 当前页/总页数 总条数
        /// </summary>
        public static string GetPageLink(string ver, string lang, long total, long pageSize, long CurrentPage, string linkURL)
        {
            // Max keeps the counter at 1/1 instead of 1/0 when total is 0.
            long pages = Math.Max(PageCount(total, pageSize), 1);
            return GetPageLinkShowTOP(ver, lang, total, pageSize, CurrentPage, linkURL) + CurrentPage + "/" + pages + "页 共" + total + "条";
        }

        private static long PageCount(long total, long pageSize)
        {
            // Ceiling division: (45 + 19) / 20 = 3. A pageSize of 0 throws DivideByZeroException.
            return (total + pageSize - 1) / pageSize;
        }

        /// <summary>
        /// 写栏目的总数
        /// </summary>
        public static void setTotal(string siteid, string classid, long total)
        {
            // Each id goes through long.Parse first, so a non-numeric siteid or classid throws
            // FormatException before the statement runs.
            MainBll.UpdateSQL("update [class] set total=" + total + " where classid=" + long.Parse(classid) + " and siteid=" + long.Parse(siteid));
        }

        /// <summary>
        /// 错误信息显示到页面
        /// </summary>
        public static string ErrorToString(string str)
        {
            return HttpUtility.HtmlEncode(str);
        }
    }
}
