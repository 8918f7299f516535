/*
 * Lists a site's sign-in entries for managers, with keyword search and paging, and lets them set
 * the check state of one entry or of all entries. Page_Load reads the action, checks the caller's
 * manager level and dispatches. gocheck and gocheckall run their update first and then call
 * showclass, so the same request renders the refreshed list. Results reach the markup through
 * public fields such as listVo, linkTOP, linkURL, total and ERROR. Exceptions are caught into
 * ERROR rather than thrown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using BralaRia.ClassManager;
using BralaRia.ClassManager.Model;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.Tool;

namespace BralaRia.WebSite.qiandao
{
    public class admin_userlistWAP : PageWap
    {
        public string action = "";

        /// <summary>
        /// Read once per page instance from application settings and passed to the wap_signin_BLL
        /// constructor in showclass.
        /// </summary>
        private string InstanceName = PubConstant.GetAppString("InstanceName");

        /// <summary>
        /// Holds the base paging URL at first, then is overwritten by the page-link HTML that
        /// WapTool.GetPageLink returns.
        /// </summary>
        public string linkURL = "";

        public string linkTOP = "";

        /// <summary>
        /// A SQL WHERE fragment built by showclass and passed to both the count query and the list
        /// query.
        /// </summary>
        public string condition = "";

        /// <summary>
        /// Stays empty unless an exception was caught; it then holds the exception text.
        /// </summary>
        public string ERROR = "";

        public string key = "";

        public List<BralaRia.ClassManager.Model.wap_signin_Model> listVo = null;
        public System.Text.StringBuilder strhtml = new System.Text.StringBuilder();

        public long kk = 1;

        /// <summary>
        /// Zero-based offset of the current page's first row: pageSize 10 and page 3 give 20.
        /// </summary>
        public long index = 0;

        public long total = 0;

        /// <summary>
        /// The default of 10 is replaced by the site's MaxPerPage_Default in showclass.
        /// </summary>
        public long pageSize = 10;

        public long CurrentPage = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            action = GetRequestValue("action");

            //检查用户权限
            IsCheckManagerLvl("|00|01|03|", classVo.adminusername, GetUrlQueryString());

            // Unknown or missing actions fall to the default case and show the list.
            switch (action)
            {
                case "class":
                    showclass();
                    break;
                case "godel":
                    break;
                case "gocheck":
                    gocheck();
                    break;
                case "gocheckall":
                    gocheckall();
                    break;
                default:
                    showclass();
                    break;
            }

        }

        /// <summary>
        /// 显示
        /// </summary>
        public void showclass()
        {
            key = GetRequestValue("key");

            // A classid of "0" means all entries of the site, so classVo is filled with display
            // values. Both branches filter by siteid only.
            if (classid == "0")
            {
                condition = " siteid=" + siteid + "";
                classVo.classid = 0;
                classVo.position = "left";
                classVo.classname = "管理 所有签到内容:" + key;
                classVo.siteimg = "NetImages/no.gif";
            }
            else
            {
                classVo.classname = "管理 " + classVo.classname + ":" + key;
                condition = " siteid=" + siteid + "  ";
            }


            if (key.Trim() != "")
            {
                // Each quote is doubled to keep it inside the LIKE literal: a key of O'N becomes
                // '%O''N%'.
                condition += " and content like '%" + key.Replace("'", "''") + "%' ";
            }

            try
            {

                // A value that cannot convert throws here, so ERROR is set and listVo stays null.
                pageSize = Convert.ToInt32(siteVo.MaxPerPage_Default);

                //实例化信息业务处理BLL
                wap_signin_BLL logic = new wap_signin_BLL(InstanceName);

                //检查传递过来的 总记录数 
                if (GetRequestValue("getTotal") != "")
                {
                    // getTotal travels in the paging links so later pages skip the count query. A
                    // non-numeric value throws and is caught into ERROR.
                    total = long.Parse(GetRequestValue("getTotal"));
                }
                else
                {
                    total = logic.GetListCount(condition);
                }

                //检查传递过来的 当前 页 
                if (GetRequestValue("page") != "")
                {
                    CurrentPage = long.Parse(GetRequestValue("page"));
                }

                //检查页码
                CurrentPage = WapTool.CheckCurrpage(total, pageSize, CurrentPage);

                //条数索引
                index = (pageSize) * (CurrentPage - 1);

                // Uses &amp; because the URL is written into markup. The key is URL-encoded, and
                // total is appended so following pages reuse it.
                linkURL = http_start + "Signin/admin_userlistWAP.aspx?action=class&amp;siteid=" + siteid + "&amp;classid=" + classid + "&amp;key=" + System.Web.HttpUtility.UrlEncode(key) + "&amp;getTotal=" + total + "";

                //取得页码链接之前取得链接URl
                linkTOP = WapTool.GetPageLinkShowTOP(ver, lang, total, pageSize, CurrentPage, linkURL);
                //取得页码链接 total总数 pageSize 一页显示多少  page 当前页,返回htmlURL地址页面
                linkURL = WapTool.GetPageLink(ver, lang, total, pageSize, CurrentPage, linkURL);

                //修改列表总数大于0情况
                if (CurrentPage == 1)
                {
                    //如果请求总数和获取的总数不相等就修改
                    if (classVo.total != total)
                    {
                        // Runs only on the first page, and only when classVo.total differs from
                        // total, which may have come from getTotal rather than a fresh count.
                        WapTool.setTotal(siteid, classid, total);
                    }
                }

                // Passes the page size, page number, filter, all columns, "id" as the ordering key
                // and the known total.
                listVo = logic.GetListVo(pageSize, CurrentPage, condition, "*", "id", total, 1);
            }
            catch (Exception err) { ERROR = err.ToString(); }

        }


        /// <summary>
        /// 审核转移
        /// </summary>
        public void gocheck()
        {
            //检查用户权限
            CheckManagerLvl("01", "", GetUrlQueryString());

            //检查用户网站权限
            if (userVo.managerlvl != "00")
            {
                // Managers other than "00" are stopped when the site's isCheckSite is 1. The tip's
                // link swaps every "gocheck" in the query string for "class".
                if (siteVo.isCheckSite == 1)
                {
                    ShowTipInfo("超级管理员设置您网站内容需要审核，请联系超级管理员审核！", GetUrlQueryString().Replace("gocheck", "class"));
                    return;
                }
            }

            string id = GetRequestValue("id");
            string state = GetRequestValue("state");
                     
            try
            {
                // state and id are parsed as long first, so non-numeric input throws before any
                // update runs. The siteid condition limits the change to the current site.
                MainBll.UpdateSQL("update wap_qiandao set ischeck="+long.Parse(state)+"  where id="+long.Parse(id)+" and siteid="+siteid+"");
            }
            catch (Exception err) { ERROR = WapTool.ErrorToString(err.ToString()); }

            //跳转
            showclass();
        }

        /// <summary>
        /// 全部审核转移
        /// </summary>
        public void gocheckall()
        {
            //检查用户权限
            CheckManagerLvl("01", "", GetUrlQueryString());

            //检查用户网站权限
            if (userVo.managerlvl != "00")
            {
                if (siteVo.isCheckSite == 1)
                {
                    ShowTipInfo("超级管理员设置您网站内容需要审核，请联系超级管理员审核！", GetUrlQueryString().Replace("gocheckall", "class"));
                    return;
                }
            }

            string state = GetRequestValue("state");
          
            try
            {
                // Rows already at the target state are excluded by ischeck <> state, so only rows
                // that differ are written.
                MainBll.UpdateSQL("update wap_qiandao set ischeck="+long.Parse(state)+"  where ischeck <>"+long.Parse(state)+" and siteid="+siteid+"");
            }
            catch (Exception err) { ERROR = WapTool.ErrorToString(err.ToString()); }

            //跳转
            showclass();
        }

    }

}
