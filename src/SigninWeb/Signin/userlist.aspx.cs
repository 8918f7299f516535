/*
 * Lists sign-in records through wap_signin_BLL for the current site, filtered by user id and
 * content text, with paging from AspNetPager1 and column sorting, and applies batch commands
 * (delete, set ischeck, redirect) to a comma-separated id list read from the hidHangBiaoShis
 * request value. Page_Load runs the manager-level check, binds the grid on first load, then
 * dispatches on the CommandType request value; each command handler rebinds afterwards. bindData
 * builds the WHERE clause in the strWhere field and reads the sort column and direction kept in
 * ViewState, which DataGrid1_SortCommand updates. bt_go_Click and AspNetPager1_PageChanged change
 * the pager's size and index before calling bindData, which reads them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BralaRia.WebSite;
using BralaRia.ClassManager;
using BralaRia.ClassManager.Model;
using System.Data.SqlClient;
using BralaRia.WebSite.ExUtility;
using Wuqi.Webdiyer;

namespace BralaRia.WebSite.qiandao
{
    public partial class userlist : BasePage
    {
        /// <summary>
        /// Names the data instance; passed to every wap_signin_BLL and to
        /// PubConstant.GetConnectionString, so grid queries and the raw updates use the same
        /// instance.
        /// </summary>
        private string InstanceName = PubConstant.GetAppString("InstanceName");
        public string strCommandType = "";
        public string strCommandResult = "";
        public string strHangBiaoShi = "";
        public string tositeid = "";
        public string touserid = "";
        public string classid = "";
        public string domain = "";
        public string loadpagetime = "";
        /// <summary>
        /// Empty at the start of each request; bindData and bt_DoSearch_Click build the filter only
        /// while it is empty, so a second bind in the same request reuses the filter built by the
        /// first.
        /// </summary>
        public string strWhere = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            DateTime CurrTime = DateTime.Now;
			// Called first, before any binding or command handling.
			base.IsCheckManagerLvl("|00|01|03|", "", "");
            if (!this.Page.IsPostBack)
            {
				bindData();
            }
            // The site-id box is hidden on every request, but bindData still fills it from SiteId,
            // so the siteid filter is always applied when SiteId is non-empty.
            TextBox3.Visible = false;
            strCommandType = GetRequestValue("CommandType");
            //显示 操作结果 提示
            switch (strCommandType.ToLower())
            {
                // "edit" only clears the result text and runs no command.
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
            domain = Domain;

            // Elapsed time covers the whole handler, including binding and any command run above.
            DateTime CurrTime1 = DateTime.Now;
            TimeSpan spantime = CurrTime1 - CurrTime;
            loadpagetime = spantime.TotalMilliseconds.ToString();
        }


        private void bindData()
        {
            //思路
            //1、读取条件：
            //2、无则从页面读取值合并
            //3、绑定
            if (strWhere.Trim() == "")
            {
                tositeid = SiteId;
                touserid = GetRequestValue("touserid");
                strWhere = " 1=1";
                if (tositeid != "")
                {
                    TextBox3.Text = tositeid;
                }
                // The touserid request value seeds the box only on first load, so a value typed on
                // a postback is kept.
                if (touserid != "" && !IsPostBack)
                {
                    TextBox1.Text = touserid;
                }

                if (TextBox3.Text.Trim() != "")
                {
                    strWhere += " and siteid = " + ToHtm(TextBox3.Text.Trim());
                }
				if (TextBox1.Text.Trim() != "")
				{
					long searchUserId;
					// TryParse leaves 0 on failure, so a non-numeric entry such as "abc" filters
					// on userid = 0 and matches no real user id.
					long.TryParse(TextBox1.Text.Trim(), out searchUserId);
					strWhere += " and userid = " + searchUserId;
				}
                if (TextBox2.Text.Trim() != "")
                {
                    // Any single quote left after ToHtm is doubled, so the text ends inside the
                    // LIKE literal; for example a'b becomes a''b.
                    strWhere += " and (content like '%" + ToHtm(TextBox2.Text.Trim()).Replace("'", "''") + "%')";
                }
            }
            // Defaults: column "id", direction "1"; they apply until DataGrid1_SortCommand stores
            // a column.
            string ordercolunmname = "id";
            string ordertype = "1";
            if (this.ViewState["OrderColunmName"] != null && this.ViewState["OrderColunmName"].ToString() != "")
            {
                ordercolunmname = this.ViewState["OrderColunmName"].ToString();
            }
            if (this.ViewState["OrderType"] != null && this.ViewState["OrderType"].ToString() != "")
            {
                ordertype = this.ViewState["OrderType"].ToString();
            }
            else
            {
                // The default is written back so DataGrid1_SortCommand can read OrderType without
                // a null check once a column is stored.
                this.ViewState["OrderType"] = ordertype;
            }
            BralaRia.ClassManager.BLL.wap_signin_BLL wap_qiandao = new BralaRia.ClassManager.BLL.wap_signin_BLL(InstanceName);

            // The count is fetched first because it sets the pager's RecordCount and is also
            // passed to GetList; Convert.ToInt32 throws OverflowException if it exceeds
            // int.MaxValue.
            long recordCount = wap_qiandao.GetListCount(strWhere);
            AspNetPager1.RecordCount = Convert.ToInt32(recordCount);
            // Size comes from base PageSize, so a size changed in bt_go_Click persists only
            // because that method also writes base.PageSize.
            AspNetPager1.PageSize = Convert.ToInt32(PageSize);
            this.DataGrid1.DataSource = wap_qiandao.GetList(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, strWhere, "", ordercolunmname, recordCount, Convert.ToInt32(ordertype));
            this.DataGrid1.DataBind();
            // Writes the current size and page back into the boxes that bt_go_Click reads.
            tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            tb_page.Text = AspNetPager1.CurrentPageIndex.ToString();
        }

        /// <summary>
        /// 查询 
        /// </summary>
        protected void bt_DoSearch_Click(object sender, System.EventArgs e)
        {
            // Runs the same filter, sort and bind steps as bindData from the current box values;
            // CurrentPageIndex is not reset, so a search stays on the current page number.
            if (strWhere.Trim() == "")
            {
                tositeid = SiteId;
                touserid = GetRequestValue("touserid");
                strWhere = " 1=1";
                if (tositeid != "")
                {
                    TextBox3.Text = tositeid;
                }
                if (touserid != "" && !IsPostBack)
                {
                    TextBox1.Text = touserid;
                }

                if (TextBox3.Text.Trim() != "")
                {
                    strWhere += " and siteid = " + ToHtm(TextBox3.Text.Trim());
                }
				if (TextBox1.Text.Trim() != "")
				{
					long searchUserId;
					long.TryParse(TextBox1.Text.Trim(), out searchUserId);
					strWhere += " and userid = " + searchUserId;
				}
                if (TextBox2.Text.Trim() != "")
                {
                    strWhere += " and (content like '%" + ToHtm(TextBox2.Text.Trim()).Replace("'", "''") + "%')";
                }
            }
            string ordercolunmname = "id";
            string ordertype = "1";
            if (this.ViewState["OrderColunmName"] != null && this.ViewState["OrderColunmName"].ToString() != "")
            {
                ordercolunmname = this.ViewState["OrderColunmName"].ToString();
            }
            if (this.ViewState["OrderType"] != null && this.ViewState["OrderType"].ToString() != "")
            {
                ordertype = this.ViewState["OrderType"].ToString();
            }
            else
            {
                this.ViewState["OrderType"] = ordertype;
            }
            BralaRia.ClassManager.BLL.wap_signin_BLL wap_qiandao = new BralaRia.ClassManager.BLL.wap_signin_BLL(InstanceName);

            long recordCount = wap_qiandao.GetListCount(strWhere);
            AspNetPager1.RecordCount = Convert.ToInt32(recordCount);
            AspNetPager1.PageSize = Convert.ToInt32(PageSize);
            this.DataGrid1.DataSource = wap_qiandao.GetList(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, strWhere, "", ordercolunmname, recordCount, Convert.ToInt32(ordertype));
            this.DataGrid1.DataBind();
            tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            tb_page.Text = AspNetPager1.CurrentPageIndex.ToString();
        }

        /// <summary>
        /// 分页控件
        /// </summary>
        protected void AspNetPager1_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // The index must be set before bindData, which passes CurrentPageIndex to GetList.
            AspNetPager1.CurrentPageIndex = e.NewPageIndex;
            tb_page.Text = e.NewPageIndex.ToString();
            tb_pagecount.Text = AspNetPager1.PageSize.ToString();
            bindData();
        }

        /// <summary>
        /// DataGrid 排序事件
        /// </summary>
        protected void DataGrid1_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
        {
            // Clicking the stored column again flips OrderType between "0" and "1"; a different
            // column keeps the previous direction. Example: id sorted "1", click id gives "0",
            // then click another column and it stays "0".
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
            bindData();
        }

        /// <summary>
        /// Deletes each listed id scoped to the current SiteId, returning the exception message or
        /// "" on success.
        /// </summary>
        private string DelRecords()
        {
            string strTip = "";
            BralaRia.ClassManager.BLL.wap_signin_BLL wap_qiandao = new BralaRia.ClassManager.BLL.wap_signin_BLL(InstanceName);
            string hidHangBiaoShi = GetRequestValue("hidHangBiaoShis");
            if (hidHangBiaoShi != "")
            {
                // A trailing comma, as in "1,2,", yields an empty last item; Convert.ToInt64 then
                // throws after ids 1 and 2 are deleted, and the message is returned.
                string[] strgid = hidHangBiaoShi.Split(',');
                if (strgid != null && strgid.Length > 0)
                {
                    try
                    {
                        // Deletes run one at a time; the first failing id stops the loop and
                        // earlier deletes remain.
                        for (int i = 0; i < strgid.Length; i++)
                        {
                            wap_qiandao.Delete(System.Convert.ToInt64(strgid[i]), long.Parse(SiteId));
                        }
                    }
                    catch (Exception ex)
                    {
                        strTip = ex.Message;
                    }
                }
                // Rebinds so the grid reflects the deletes, even after a failure.
                bindData();
            }
            return strTip;
        }

        /// <summary>
        /// Sets ischeck to 0 for each listed id in the current site over one connection, returning
        /// the first exception message or "".
        /// </summary>
        private string CheckRecords()
        {
            string error = "";
            string hidHangBiaoShi = GetRequestValue("hidHangBiaoShis");
            if (hidHangBiaoShi != "")
            {
                string[] strgid = hidHangBiaoShi.Split(',');
                if (strgid != null && strgid.Length > 0)
                {
                    try
                    {
                        SqlConnection conn = new SqlConnection(PubConstant.GetConnectionString(InstanceName));
                        conn.Open();
                        for (int i = 0; i < strgid.Length; i++)
                        {
                            // Id and site id are sent as parameters; the siteid condition keeps
                            // updates to rows of the current site.
                            SqlCommand cmd = new SqlCommand("update wap_qiandao set ischeck=0 where id=@id and siteid=@siteid", conn);
                            cmd.Parameters.AddWithValue("@id", strgid[i]);
                            cmd.Parameters.AddWithValue("@siteid", long.Parse(SiteId));
                            cmd.ExecuteNonQuery();
                        }
                        conn.Close();
                    }
                    catch (Exception eR)
                    {
                        error = eR.Message;
                    }
                }
                // Rebinds after the updates, including when one failed.
                bindData();
            }
            return error;
        }

        /// <summary>
        /// Same flow as CheckRecords but writes ischeck = 1.
        /// </summary>
        private string UnCheckRecords()
        {
            string error = "";
            string hidHangBiaoShi = GetRequestValue("hidHangBiaoShis");
            if (hidHangBiaoShi != "")
            {
                string[] strgid = hidHangBiaoShi.Split(',');
                if (strgid != null && strgid.Length > 0)
                {
                    try
                    {
                        SqlConnection conn = new SqlConnection(PubConstant.GetConnectionString(InstanceName));
                        conn.Open();
                        for (int i = 0; i < strgid.Length; i++)
                        {
                            SqlCommand cmd = new SqlCommand("update wap_qiandao set ischeck=1 where id=@id and siteid=@siteid", conn);
                            cmd.Parameters.AddWithValue("@id", strgid[i]);
                            cmd.Parameters.AddWithValue("@siteid", long.Parse(SiteId));
                            cmd.ExecuteNonQuery();
                        }
                        conn.Close();
                    }
                    catch (Exception eR)
                    {
                        error = eR.Message;
                    }
                }
                bindData();
            }
            return error;
        }

        /// <summary>
        /// Sends the raw comma-separated id list to admin_guestlist.aspx as its id query value; an
        /// empty list does nothing and returns "".
        /// </summary>
        private string ReBack()
        {
            string error = "";
            try
            {
                string ids = GetRequestValue("hidHangBiaoShis");
                if (ids != "")
                {
                    Response.Redirect("admin_guestlist.aspx?id=" + ids);
                }
            }
            catch (Exception eR)
            {
                error = eR.Message;
            }
            return error;
        }
        protected void bt_go_Click(object sender, EventArgs e)
        {
            // a is only a parse target; both boxes must hold integers before anything changes.
            int a = 0;
            if (!int.TryParse(tb_page.Text.Trim(), out a))
            {
                MessageBox.Show(this, "请在转到处输入数值！");
                return;
            }
            if (!int.TryParse(tb_pagecount.Text.Trim(), out a))
            {
                MessageBox.Show(this, "请在页数处输入数值！");
                return;
            }
            if (tb_pagecount.Text.Trim() != "")
            {
                // The new size is copied into base.PageSize because bindData resets
                // AspNetPager1.PageSize from it; without this the change would be undone.
                if (AspNetPager1.PageSize != Convert.ToInt32(tb_pagecount.Text.Trim()))
                {
                    AspNetPager1.PageSize = Convert.ToInt32(tb_pagecount.Text.Trim());
                    base.PageSize = AspNetPager1.PageSize.ToString();
                }
            }
            if (tb_page.Text.Trim() != "")
            {
                // Sets the requested page before bindData passes it to GetList.
                AspNetPager1.CurrentPageIndex = Convert.ToInt32(tb_page.Text.Trim());
            }
            bindData();
        }
    }
}
