/*
 * Redirects each request to a sign-in page chosen by the action query value, passing on siteid,
 * classid and sid.
 */
using System;
using System.Web;
using System.Web.Security;

namespace BralaRia.WebSite.Signin
{
    public class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string siteid = Request.QueryString.Get("siteid");
            string classid = Request.QueryString.Get("classid");
            string sid = Request.QueryString.Get("sid");
            string action = Request.QueryString.Get("action");
            // Builds an absolute base from the Host header. The two web admin targets use relative
            // URLs with classid only, while the wap targets use this base with all three values.
            string domain = "http://" + Request.ServerVariables["HTTP_HOST"] + "/";
            if (action == "webAdmin")
            {
                Response.Redirect("userlist.aspx?classid=" + classid);
            }
            else if (action == "webAdmin00")
            {
                Response.Redirect("admin_userlist.aspx?classid=" + classid);
            }
            else if (action == "wapAdmin")
            {
                Response.Redirect(domain + "Signin/admin_userlistWAP.aspx?siteid=" + siteid + "&classid=" + classid + "&sid=" + sid);
            }
            else if (action == "wapAdmin00")
            {
                Response.Redirect(domain + "Signin/admin_userlistWAP00.aspx?siteid=" + siteid + "&classid=" + classid + "&sid=" + sid);
            }
            else
            {
                // Any other action, including a missing one, goes to the main page with
                // action=index. A missing query value is null and concatenates as empty text,
                // giving for example "siteid=&classid=".
                Response.Redirect(domain + "Signin/Signin.aspx?action=index&siteid=" + siteid + "&classid=" + classid + "&sid=" + sid);
            }
        }
    }
}
