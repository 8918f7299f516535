/*
 * Shows administrators a paged list of wap_qiandao records, optionally limited to one site and to
 * a content keyword. It can also set the ischeck value of one record or of every record. Page_Load
 * runs the super-admin check and then dispatches on action, and both update actions end by calling
 * showclass so the list is rebuilt after the change. showclass fills condition, the paging
 * numbers, the two link strings and listVo, or fills ERROR on failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections.Generic;
using BralaRia.ClassManager.Model;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.Tool;
using BralaRia.ClassManager;

namespace BralaRia.WebSite.qiandao
{
    public class admin_userlistWAP00 : PageWap
    {
        private string InstanceName = PubConstant.GetAppString("InstanceName");
        public string action = "";
        public string linkURL = "";
        public string linkTOP = "";
        public string condition = "";
        public string ERROR = "";
        public string key = "";
        public string ischeck = "";
        public string tositeid = "";
        public List<wap_signin_Model> listVo = null;

        public StringBuilder strhtml = new StringBuilder();
        public Int64 kk = 1;
        /// <summary>
        /// Zero-based offset of the first row on the current page.
        /// </summary>
        public Int64 index = 0;
        public Int64 total = 0;
        /// <summary>
        /// Stays 10 only until showclass reads the site's MaxPerPage_Default.
        /// </summary>
        public Int64 pageSize = 10;
        public Int64 CurrentPage = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            action = GetRequestValue("action");
            this.IsCheckSuperAdmin(userid, userVo.managerlvl, GetUrlQueryString());
            switch (action)
            {
                case "class":
                    showclass();
                    break;
                case "gocheck":
                    gocheck();
                    break;
                case "gocheckall":
                    gocheckall();
                    break;
                // Unknown or missing actions fall back to showing the list.
                default:
                    showclass();
                    break;
            }
        }

        public void showclass()
        {
            key = GetRequestValue("key");
            ischeck = GetRequestValue("ischeck");
            tositeid = GetRequestValue("tositeid");
            condition = " 1=1 ";
            // An empty or "0" tositeid means all sites: no siteid condition is added, and tositeid
            // is normalised to "0" so the paging links carry it.
            if (tositeid != "" && tositeid != "0")
            {
                //不是全站模式才加 COND
                condition += " and siteid=" + long.Parse(tositeid);
            }
            else
            {
                //是是全站模式
                tositeid = "0";
            }
            // classid comes from the base page. For "0", the class is relabelled for the all-sites
            // view; otherwise the existing class name gets a prefix and the keyword appended.
            if (classid == "0")
            {
                //表示全站模式
                this.classVo.classid = 0;
                this.classVo.position = "left";
                this.classVo.classname = "管理 所有签到:" + key;
                this.classVo.siteimg = "NetImages/no.gif";
            }
            else
            {
                //分类模式
                this.classVo.classname = "管理 " + this.classVo.classname + ":" + key;
            }
            if (key.Trim() != "")
            {
                // Single quotes in the keyword are doubled, so O'Neil becomes like '%O''Neil%'.
                condition = condition + " and content like '%" + key.Replace("'", "''") + "%' ";
            }
            try
            {
                pageSize = Convert.ToInt32(siteVo.MaxPerPage_Default);
                wap_signin_BLL p = new wap_signin_BLL(InstanceName);
                //将总数缓存:修复遍历最后一页的奇怪BUG
                if (GetRequestValue("getTotal") != "")
                {
                    // A getTotal value in the query is reused instead of counting again. linkURL
                    // below carries getTotal=total, so requests made through the paging links skip
                    // the count. A non-numeric value makes long.Parse throw, and the catch records
                    // it in ERROR.
                    total = long.Parse(GetRequestValue("getTotal"));
                }
                else
                {
                    total = p.GetListCount(condition);
                }
                if (GetRequestValue("page") != "")
                {
                    CurrentPage = long.Parse(GetRequestValue("page"));
                }
                CurrentPage = WapTool.CheckCurrpage(total, pageSize, CurrentPage);
                // For example, pageSize 10 and page 3 give index 20.
                index = pageSize * (CurrentPage - 1);
                // Separators are written as &amp; entities, and the key is URL-encoded before it
                // is appended.
                linkURL = http_start + "Signin/admin_userlistWAP00.aspx?action=class&amp;siteid=" + siteid + "&amp;classid=" + classid + "&amp;ischeck=" + ischeck + "&amp;tositeid=" + tositeid + "&amp;key=" + HttpUtility.UrlEncode(key) + "&amp;getTotal=" + total;
                // linkTOP must be built first, because both calls take the base URL and the next
                // line overwrites linkURL with the generated page links.
                linkTOP = WapTool.GetPageLinkShowTOP(ver, lang, total, pageSize, CurrentPage, linkURL);
                linkURL = WapTool.GetPageLink(ver, lang, total, pageSize, CurrentPage, linkURL);



                // Only the first page writes the class total, and only when it differs from
                // classVo.total.
                if (CurrentPage == 1)
                {
                    //写留言总数
                    if (classVo.total != total)
                    {
                        WapTool.setTotal(siteid, classid, total);
                    }
                }

                listVo = p.GetListVo(pageSize, CurrentPage, condition, "*", "id", total, 1);
            }
            catch (Exception exp)
            {
                ERROR = WapTool.ErrorToString(exp.ToString());
            }
        }

        public void gocheck()
        {
            string id = GetRequestValue("id");
            string state = GetRequestValue("state");
            try
            {
                // Both values pass through long.Parse, so a non-numeric state or id throws into
                // the catch and only ERROR is set. The list is still shown afterwards.
                MainBll.UpdateSQL(
                    "update wap_qiandao set ischeck=" + long.Parse(state) + " where id=" + long.Parse(id) + "");
            }
            catch (Exception exp)
            {
                ERROR = WapTool.ErrorToString(exp.ToString());
            }
            showclass();
        }

        public void gocheckall()
        {
            string state = GetRequestValue("state");
            try
            {
                // Changes every row whose ischeck differs from state, across all sites. For
                // example, state=1 runs "update wap_qiandao set ischeck=1 where ischeck <>1".
                MainBll.UpdateSQL(
                    "update wap_qiandao set ischeck=" + long.Parse(state) + " where ischeck <>" + long.Parse(state) + "");
            }
            catch (Exception exp)
            {
                ERROR = WapTool.ErrorToString(exp.ToString());
            }

            showclass();
        }
    }

}
