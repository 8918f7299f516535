/*
 * Deletes one wap_qiandao row of the current site when called with action=godel, after a
 * manager-level check that admits levels 00, 01 and 03. The outcome is left in INFO as "OK" or as
 * the exception text. Request values are copied into public fields before the check runs.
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
    public class admin_WAPdel : PageWap
    {
        private string InstanceName = PubConstant.GetAppString("InstanceName");
        public string action = "";
        public string id = "";
        public string page = "";
        public string INFO = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            action = GetRequestValue("action");
            id = GetRequestValue("id");
            page = GetRequestValue("page");

            this.IsCheckManagerLvl("|00|01|03|", this.classVo.adminusername, GetUrlQueryString());

            if (action == "godel")
            {
                try
                {
                    // long.Parse turns id into a number before it enters the SQL, so a non-numeric
                    // id throws into the catch and no statement runs. The siteid condition limits
                    // the delete to rows of the current site.
                    MainBll.UpdateSQL("delete from [wap_qiandao] where id=" + long.Parse(id) + " and siteid=" + siteid);
                    INFO = "OK";
                }
                catch (Exception exp)
                {
                    // ToString keeps the exception type and stack trace, so INFO holds more than
                    // the message alone.
                    INFO = exp.ToString();
                }
            }
        }
    }
}
