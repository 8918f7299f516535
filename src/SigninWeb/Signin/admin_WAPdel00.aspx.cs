/*
 * Deletes one wap_qiandao row by id when action=godel and reports "OK" or the exception text in
 * INFO. The level check for 00 runs before any request value is read.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.Model;
using BralaRia.ClassManager.Tool;
using BralaRia.ClassManager;
using System.Data.SqlClient;

namespace BralaRia.WebSite.qiandao
{
    public class admin_WAPdel00 : PageWap
    {
        private string InstanceName = PubConstant.GetAppString("InstanceName");
        public string action = "";
        public string id = "";
        public string page = "";
        public string INFO = "";

        public string tositeid = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only "|00|" is passed, with an empty name, so fewer levels get through here than in
            // the site-level delete page.
            this.IsCheckManagerLvl("|00|", "", GetUrlQueryString());

            action = GetRequestValue("action");
            id = GetRequestValue("id");
            page = GetRequestValue("page");


            // tositeid is only stored in a public field; the delete below does not use it.
            tositeid = GetRequestValue("tositeid");
            if (action == "godel")
            {
                try
                {
                    // The delete is keyed on id alone, with no siteid condition. A non-numeric id
                    // makes long.Parse throw before any SQL runs.
                    MainBll.UpdateSQL("delete from wap_qiandao where id=" + long.Parse(id));
                    INFO = "OK";
                }
                catch (Exception exp)
                {
                    INFO = exp.ToString();
                }
            }
        }
    }
}
