/*
 * Base class for back-office pages. OnInit looks up the user whose sid arrives with the request
 * before any Page_Load runs, and SiteId and IsCheckManagerLvl read that user afterwards. If no
 * user matches, they see siteid 0 and a null level. The page size choice lives in session state
 * across requests.
 */
using System;
using System.Web;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.Model;

namespace BralaRia.WebSite
{
    /// <summary>
    /// WEB 后台页面基类: 当前会员(sid)和他的网站
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        private user_Model userVo = new user_Model();

        /// <summary>
        /// 在 Page_Load 之前读取会员
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Request[...] also searches form fields and cookies, so sid need not be in the query
            // string.
            userVo = MainBll.GetUserVo("sid", GetRequestValue("sid"));
            base.OnInit(e);
        }

        /// <summary>
        /// 当前会员管理的网站
        /// </summary>
        public string SiteId
        {
            get { return userVo.siteid.ToString(); }
        }

        public string Domain
        {
            get { return "http://" + Request.ServerVariables["HTTP_HOST"] + "/"; }
        }

        /// <summary>
        /// 每页条数, 在会话中保持
        /// </summary>
        public string PageSize
        {
            // The size is kept as a string; a session without a stored value reads as 20.
            get { return Session["PageSize"] == null ? "20" : Session["PageSize"].ToString(); }
            set { Session["PageSize"] = value; }
        }

        /// <summary>
        /// 请求的值, 没有时为 ""
        /// </summary>
        public string GetRequestValue(string name)
        {
            return Request[name] ?? "";
        }

        /// <summary>
        /// 转为 HTML
        /// </summary>
        public string ToHtm(string str)
        {
            return HttpUtility.HtmlEncode(str);
        }

        /// <summary>
        /// 检查权限: 等级在 lvl 中
        /// </summary>
        public void IsCheckManagerLvl(string lvl, string adminusername, string backurl)
        {
            // lvl is a pipe-delimited list such as |00|01|: level 01 becomes |01| and passes. A
            // user with a null level becomes ||, which passes only if lvl contains an empty entry.
            // Response.End stops the rest of the page from running.
            if (!lvl.Contains("|" + userVo.managerlvl + "|"))
            {
                Response.Clear();
                Response.Write("您没有权限操作此功能！");
                Response.End();
            }
        }
    }
}
