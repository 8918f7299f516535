/*
 * Base class for WAP pages. Before Page_Load it resolves the request's siteid and classid, the
 * user identified by sid, the site owner's record and the class row, and exposes them as public
 * fields for derived pages. The class row is loaded only when its classid and siteid both match.
 * The permission helpers end the response through ShowTipInfo when a check fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.ExUtility;
using BralaRia.ClassManager.Model;

namespace BralaRia.WebSite
{
    /// <summary>
    /// WAP 页面基类: 当前会员(sid)、网站(siteid)、栏目(classid)
    /// </summary>
    public class PageWap : System.Web.UI.Page
    {
        public string siteid = "0";
        public string classid = "0";
        public string userid = "0";
        public string http_start = "";
        public string ver = "";
        public string lang = "";
        public user_Model userVo = new user_Model();
        public user_Model siteVo = new user_Model();
        public class_Model classVo = new class_Model();

        /// <summary>
        /// 在 Page_Load 之前读取会员、网站、栏目
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            long id;
            // TryParse leaves id at 0 on missing or non-numeric input, so siteid and classid hold
            // numbers and the long.Parse calls below succeed.
            long.TryParse(GetRequestValue("siteid"), out id);
            siteid = id.ToString();
            // id now holds the class id and is reused by the class query and classVo below;
            // parsing anything else into id in between would break them.
            long.TryParse(GetRequestValue("classid"), out id);
            classid = id.ToString();
            ver = GetRequestValue("ver");
            lang = GetRequestValue("lang");
            http_start = "http://" + Request.ServerVariables["HTTP_HOST"] + "/";
            userVo = MainBll.GetUserVo("sid", GetRequestValue("sid"));
            if (Request.QueryString["sid"] != null)
            {
                //平台登录后 sid 在 cookie 中: 记住链接带来的 sid, 翻页链接不带 sid
                Response.Cookies["sid"].Value = Request.QueryString["sid"];
            }
            userid = userVo.userid.ToString();
            // Site settings sit on the owner's user row, which is looked up with userid equal to
            // siteid.
            siteVo = MainBll.GetUserVo("userid", long.Parse(siteid));
            DataSet ds = DbHelperSQL.ExecuteDataset(MainBll.ConnStr, CommandType.Text, "select top 1 classid,classname,adminusername,position,siteimg,total from [class] where classid=@classid and siteid=@siteid", new SqlParameter("@classid", id), new SqlParameter("@siteid", long.Parse(siteid)));
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // Taken from id rather than the row; the two are equal because the query filtered
                // on it.
                classVo.classid = id;
                classVo.classname = row["classname"].ToString();
                classVo.adminusername = row["adminusername"].ToString();
                classVo.position = row["position"].ToString();
                classVo.siteimg = row["siteimg"].ToString();
                classVo.total = long.Parse(row["total"].ToString());
            }
            base.OnInit(e);
        }

        /// <summary>
        /// 请求的值, 没有时为 ""
        /// </summary>
        public string GetRequestValue(string name)
        {
            return Request[name] ?? "";
        }

        /// <summary>
        /// 当前页面的地址
        /// </summary>
        public string GetUrlQueryString()
        {
            return Request.RawUrl;
        }

        /// <summary>
        /// 检查权限: 等级在 lvl 中(非超级管理员只管自己的网站), 或是栏目管理员
        /// </summary>
        public void IsCheckManagerLvl(string lvl, string adminusername, string backurl)
        {
            // Example: with lvl |00|01| a level-01 user passes only on their own site, while level
            // 00 passes on any site.
            bool isManager = lvl.Contains("|" + userVo.managerlvl + "|") && (userVo.managerlvl == "00" || userVo.siteid.ToString() == siteid);
            // adminusername is a comma list: 7,12 becomes ,7,12, and matches user 12 but not user
            // 2; userid 0, meaning no user was found, is excluded.
            bool isClassAdmin = userVo.userid > 0 && ("," + adminusername + ",").Contains("," + userid + ",");
            if (!isManager && !isClassAdmin)
            {
                ShowTipInfo("您没有权限操作此功能！", backurl);
            }
        }

        /// <summary>
        /// 检查是否超级管理员
        /// </summary>
        public void IsCheckSuperAdmin(string userid, string managerlvl, string backurl)
        {
            // Only the exact level 00 passes.
            if (managerlvl != "00")
            {
                ShowTipInfo("您没有权限操作此功能！", backurl);
            }
        }

        /// <summary>
        /// 检查权限: 等级 lvl 或更高
        /// </summary>
        public void CheckManagerLvl(string lvl, string adminusername, string backurl)
        {
            string levels = "|";
            // Builds every two-digit level from 00 up to lvl: 02 gives |00|01|02|, so any level
            // numbered at or below lvl passes the level test; a non-numeric lvl makes int.Parse
            // throw.
            for (int i = 0; i <= int.Parse(lvl); i++)
            {
                levels += i.ToString("00") + "|";
            }
            IsCheckManagerLvl(levels, adminusername, backurl);
        }

        /// <summary>
        /// 显示提示信息并结束页面
        /// </summary>
        public void ShowTipInfo(string msg, string backurl)
        {
            Response.Clear();
            // The message is HTML-encoded and the back link is attribute-encoded; Response.End
            // then stops the request, so the caller's code after a failed check does not run.
            Response.Write("<html><body><p>" + HttpUtility.HtmlEncode(msg) + "</p><p><a href=\"" + HttpUtility.HtmlAttributeEncode(backurl) + "\">返回</a></p></body></html>");
            Response.End();
        }
    }
}
