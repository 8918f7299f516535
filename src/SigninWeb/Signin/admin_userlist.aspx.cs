/*
 * Lists wap_signin_BLL records in a paged, sortable DataGrid that can be filtered by site id, user
 * id and content text, and applies bulk actions chosen by the CommandType request value. Page_Load
 * checks the manager level, binds on the first load, then runs the chosen action, and each action
 * rebinds afterwards. The filter lives in strWhere, the sort column and direction in ViewState,
 * and paging in AspNetPager1, whose size and index are mirrored into tb_pagecount and tb_page.
 * Bulk actions read a comma-separated id list from hidHangBiaoShis.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BralaRia.WebSite.ExUtility;
using BralaRia.ClassManager.Tool;
using BralaRia.ClassManager.BLL;
using BralaRia.ClassManager.Model;
using BralaRia.ClassManager;

namespace BralaRia.WebSite.Signin
{
    public class admin_userlist : BasePage
    {
        protected HtmlForm form1;
        protected TextBox TextBox3;
        protected TextBox TextBox1;
        protected TextBox TextBox2;
        protected Button bt_DoSearch;
        protected DataGrid DataGrid1;
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected TextBox tb_page;
        protected TextBox tb_pagecount;
        protected Button bt_go;

        private string InstanceName = PubConstant.GetAppString("InstanceName");
        public string strCommandType = "";
        /// <summary>
        /// Holds the message returned by the chosen action; empty means no action ran or no error
        /// occurred.
        /// </summary>
        public string strCommandResult = "";
        public string strHangBiaoShi = "";

        public string tositeid = "";
        public string touserid = "";
        public string classid = "";
        public string domain = "";

        /// <summary>
        /// Milliseconds spent in Page_Load, kept as text.
        /// </summary>
        public string loadpagetime = "";
        /// <summary>
        /// The first bindData call of a request fills this field; later calls in the same request
        /// find it non-empty and reuse the filter instead of rereading the text boxes.
        /// </summary>
        public string strWhere = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            DateTime dtBegin = DateTime.Now;

            // The level check runs before any data is bound or changed.
            IsCheckManagerLvl("|00|", "", "");
            // Postbacks skip this bind because the pager, sort, search and go handlers bind on
            // their own.
            if (!Page.IsPostBack)
            {
                bindData();
            }

            //获取数据请求方式
            strCommandType = GetRequestValue("CommandType");

            //根据请求方式做相应操作
            switch (strCommandType.ToLower())
            {
                // The switch lower-cases the value, so "DEL" and "Del" also delete. Any other
                // value, empty included, runs no action, and edit only clears the result.
                case "edit":
                    strCommandResult = "";
                    break;
                case "reback":
                    strCommandResult = ReBack();
                    break;
                case "check":
                    strCommandResult = CheckRecords();
                    break;
                case "uncheck":
                    strCommandResult = UnCheckRecords();
                    break;
                case "del":
                    strCommandResult = DelRecords();
                    break;
            }

            domain = base.Domain;

            // Elapsed time runs from the start of Page_Load, so it includes the first bind and any
            // action.
            DateTime dtAfter = DateTime.Now;
            TimeSpan spantime = dtAfter - dtBegin;
            this.loadpagetime = spantime.TotalMilliseconds.ToString();
        }

        /// <summary>
        /// Builds the filter when it is still empty, reads the sort state, counts matching rows,
        /// configures the pager and binds the current page. The tositeid and touserid query values
        /// seed the text boxes only on the first load, so values typed later take precedence.
        /// </summary>
        private void bindData()
        {
            if (strWhere.Trim() == "")
            {
                tositeid = GetRequestValue("tositeid");
                touserid = GetRequestValue("touserid");
                strWhere = " 1=1";
                if (tositeid != "" && !IsPostBack)
                {
                    this.TextBox3.Text = tositeid;
                }
                if (touserid != "" && !IsPostBack)
                {
                    this.TextBox1.Text = touserid;
                }

                // A non-numeric entry leaves TryParse's out value at 0 instead of being skipped.
                // For example, "abc" yields " 1=1 and siteid = 0".
                if (TextBox3.Text.Trim() != "")
                {
                    long searchSiteId;
                    long.TryParse(TextBox3.Text.Trim(), out searchSiteId);
                    strWhere = strWhere + " and siteid = " + searchSiteId;
                }

                if (TextBox1.Text.Trim() != "")
                {
                    long searchUserId;
                    long.TryParse(TextBox1.Text.Trim(), out searchUserId);
                    strWhere = strWhere + " and userid = " + searchUserId;
                }

                // Single quotes are doubled after ToHtm so that a quote in the search text stays
                // inside the like string literal.
                if (TextBox2.Text.Trim() != "")
                {
                    strWhere = strWhere + " and (content like '%" + ToHtm(TextBox2.Text.Trim()).Replace("'", "''") + "%')";
                }
            }
            // The defaults are to sort by id with OrderType "1". That default is written back to
            // ViewState so DataGrid1_SortCommand has a value to toggle.
            string order = "id";
            string orderby = "1";
            // ViewState survives postbacks, so a sort chosen in DataGrid1_SortCommand also applies
            // to later page changes and searches.
            if (this.ViewState["OrderColunmName"] != null && this.ViewState["OrderColunmName"].ToString() != "")
            {
                order = this.ViewState["OrderColunmName"].ToString();
            }
            if (this.ViewState["OrderType"] != null && this.ViewState["OrderType"].ToString() != "")
            {
                orderby = this.ViewState["OrderType"].ToString();
            }
            else
            {
                this.ViewState["OrderType"] = orderby;
            }

            wap_signin_BLL p = new wap_signin_BLL(InstanceName);
            long total = p.GetListCount(strWhere);
            // Convert.ToInt32 throws if the count exceeds the int range.
            AspNetPager1.RecordCount = Convert.ToInt32(total);
            // this.PageSize is a string on the base page and is converted on every bind.
            // bt_go_Click writes a new size back to it.
            AspNetPager1.PageSize = Convert.ToInt32(this.PageSize);
            // The total already counted is passed in, along with the order column and OrderType
            // converted to an int.
            this.DataGrid1.DataSource = p.GetList(
                               AspNetPager1.PageSize,
                               AspNetPager1.CurrentPageIndex,
                               strWhere,
                               "",//分表      
                               order,
                               total, Convert.ToInt32(orderby));
            this.DataGrid1.DataBind();

            // The text boxes mirror the pager so that bt_go_Click starts from the current values.
            this.tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            this.tb_page.Text = AspNetPager1.CurrentPageIndex.ToString();
        }

        /// <summary>
        /// Repeats bindData's steps. Page_Load does not bind on a postback, so strWhere is still
        /// empty here and the filter is built from what the user typed.
        /// </summary>
        protected void bt_DoSearch_Click(object sender, System.EventArgs e)
        {
            if (strWhere.Trim() == "")
            {
                tositeid = GetRequestValue("tositeid");
                touserid = GetRequestValue("touserid");
                strWhere = " 1=1";
                if (tositeid != "" && !IsPostBack)
                {
                    this.TextBox3.Text = tositeid;
                }
                if (touserid != "" && !IsPostBack)
                {
                    this.TextBox1.Text = touserid;
                }

                if (TextBox3.Text.Trim() != "")
                {
                    long searchSiteId;
                    long.TryParse(TextBox3.Text.Trim(), out searchSiteId);
                    strWhere = strWhere + " and siteid = " + searchSiteId;
                }

                if (TextBox1.Text.Trim() != "")
                {
                    long searchUserId;
                    long.TryParse(TextBox1.Text.Trim(), out searchUserId);
                    strWhere = strWhere + " and userid = " + searchUserId;
                }

                if (TextBox2.Text.Trim() != "")
                {
                    strWhere = strWhere + " and (content like '%" + ToHtm(TextBox2.Text.Trim()).Replace("'", "''") + "%')";
                }
            }
            string order = "id";
            string orderby = "1";
            if (this.ViewState["OrderColunmName"] != null && this.ViewState["OrderColunmName"].ToString() != "")
            {
                order = this.ViewState["OrderColunmName"].ToString();
            }
            if (this.ViewState["OrderType"] != null && this.ViewState["OrderType"].ToString() != "")
            {
                orderby = this.ViewState["OrderType"].ToString();
            }
            else
            {
                this.ViewState["OrderType"] = orderby;
            }

            wap_signin_BLL p = new wap_signin_BLL(InstanceName);
            long total = p.GetListCount(strWhere);
            AspNetPager1.RecordCount = Convert.ToInt32(total);
            AspNetPager1.PageSize = Convert.ToInt32(this.PageSize);
            this.DataGrid1.DataSource = p.GetList(
                    AspNetPager1.PageSize,
                    AspNetPager1.CurrentPageIndex,
                    strWhere,
                    "",//分表      
                    order,
                    total, Convert.ToInt32(orderby));
            this.DataGrid1.DataBind();

            this.tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            this.tb_page.Text = AspNetPager1.CurrentPageIndex.ToString();
        }


        /// <summary>
        /// The pager is moved to the new index before binding so that GetList fetches that page.
        /// </summary>
        protected void AspNetPager1_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            AspNetPager1.CurrentPageIndex = e.NewPageIndex;
            this.tb_page.Text = e.NewPageIndex.ToString();
            this.tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            bindData();
        }
        /// <summary>
        /// Clicking the column already sorted flips OrderType between "0" and "1", while clicking
        /// another column keeps the current OrderType. For example, when sorted by id with "1",
        /// clicking id gives "0", and clicking a different column afterwards keeps "0".
        /// </summary>
        protected void DataGrid1_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
        {
            if (this.ViewState["OrderColunmName"] != null && this.ViewState["OrderColunmName"].ToString() != "")
            {
                if (this.ViewState["OrderColunmName"].ToString() == e.SortExpression)
                {
                    if (this.ViewState["OrderType"].ToString() == "0")
                    {
                        this.ViewState["OrderType"] = "1";
                    }
                    else
                    {
                        this.ViewState["OrderType"] = "0";
                    }
                }
            }
            this.ViewState["OrderColunmName"] = e.SortExpression;
            this.bindData();
        }


        /// <summary>
        /// Deletes each listed id through wap_signin_BLL.Delete and returns the error message or an
        /// empty string. A non-numeric entry stops the loop: for "3,x,5", id 3 is deleted,
        /// converting x throws, and 5 is left untouched. The grid is rebound whenever the list was
        /// non-empty, even after an error.
        /// </summary>
        private string DelRecords()
        {
            string strTemp = "";
            wap_signin_BLL p = new wap_signin_BLL(InstanceName);
            string strincludeds = GetRequestValue("hidHangBiaoShis");
            string[] strArray;
            if (strincludeds != "")
            {
                strArray = strincludeds.Split(',');
                if (strArray != null && strArray.Length > 0)
                {
                    try
                    {
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            p.Delete(Convert.ToInt64(strArray[i]));
                        }
                    }
                    catch (Exception e)
                    {
                        strTemp = e.Message;
                    }//end try
                }
                bindData();
            }
            return strTemp;
        }

        /// <summary>
        /// Sets ischeck to 0 for each listed id, sending one UPDATE per id over a single shared
        /// connection. Convert.ToInt64 turns each entry into a number before it enters the SQL, and
        /// updates made before a failing entry stay applied.
        /// </summary>
        private string CheckRecords()
        {
            string strTemp = "";
            string strincludeds = GetRequestValue("hidHangBiaoShis");
            string[] strArray;
            if (strincludeds != "")
            {
                strArray = strincludeds.Split(',');
                if (strArray != null && strArray.Length > 0)
                {
                    try
                    {
                        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(BralaRia.ClassManager.PubConstant.GetConnectionString(this.InstanceName));
                        myConnection.Open();
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            string sql = "update wap_qiandao set ischeck=0 where id=" + Convert.ToInt64(strArray[i]);
                            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(sql, myConnection);
                            myCommand.ExecuteNonQuery();
                        }
                        myConnection.Close();
                    }
                    catch (Exception e)
                    {
                        strTemp = e.Message;
                    }//end try
                }
                bindData();
            }
            return strTemp;
        }

        /// <summary>
        /// Follows the same flow as CheckRecords but writes ischeck=1.
        /// </summary>
        private string UnCheckRecords()
        {
            string strTemp = "";
            string strincludeds = GetRequestValue("hidHangBiaoShis");
            string[] strArray;
            if (strincludeds != "")
            {
                strArray = strincludeds.Split(',');
                if (strArray != null && strArray.Length > 0)
                {
                    try
                    {
                        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(BralaRia.ClassManager.PubConstant.GetConnectionString(this.InstanceName));
                        myConnection.Open();
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            string sql = "update wap_qiandao set ischeck=1 where id=" + Convert.ToInt64(strArray[i]);
                            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(sql, myConnection);
                            myCommand.ExecuteNonQuery();
                        }
                        myConnection.Close();
                    }
                    catch (Exception e)
                    {
                        strTemp = e.Message;
                    }//end try
                }
                bindData();
            }
            return strTemp;
        }

        /// <summary>
        /// Sends the browser to admin_guestlist.aspx with the raw id list as its id parameter. With
        /// an empty list, no redirect happens and an empty string is returned.
        /// </summary>
        private string ReBack()
        {
            string strTemp = "";
            try
            {
                string ids = GetRequestValue("hidHangBiaoShis");
                if (ids != "")
                {
                    Response.Redirect("admin_guestlist.aspx?id=" + ids);
                }
            }
            catch (Exception e)
            {
                strTemp = e.Message;
            }//end try
            return strTemp;
        }

        /// <summary>
        /// Both boxes must hold integers before anything changes; num is only scratch space for
        /// those checks.
        /// </summary>
        protected void bt_go_Click(object sender, EventArgs e)
        {
            int num = 0;
            if (!int.TryParse(this.tb_page.Text.Trim(), out num))
            {
                MessageBox.Show(this, "请在转到处输入数值！");
                return;
            }
            if (!int.TryParse(this.tb_pagecount.Text.Trim(), out num))
            {
                MessageBox.Show(this, "请在页数处输入数值！");
                return;
            }

            // A changed size is applied to the pager and saved to this.PageSize, so later binds
            // keep it. For example, typing 20 while the pager uses 10 stores "20".
            if (this.tb_pagecount.Text.Trim() != "")
            {
                if (AspNetPager1.PageSize != Convert.ToInt32(this.tb_pagecount.Text.Trim()))
                {
                    AspNetPager1.PageSize = Convert.ToInt32(this.tb_pagecount.Text.Trim());
                    this.PageSize = AspNetPager1.PageSize.ToString();
                }
            }

            if (this.tb_page.Text.Trim() != "")
            {
                // The typed page number is used as entered, and bindData then fetches that page.
                AspNetPager1.CurrentPageIndex = Convert.ToInt32(this.tb_page.Text.Trim());
            }

            bindData();
        }
    }
}
