namespace BralaRia.WebSite.qiandao
{
    public partial class userlist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBox3;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.TextBox TextBox2;
        protected global::System.Web.UI.WebControls.Button bt_DoSearch;
        protected global::System.Web.UI.WebControls.DataGrid DataGrid1;
        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected global::System.Web.UI.WebControls.TextBox tb_page;
        protected global::System.Web.UI.WebControls.TextBox tb_pagecount;
        protected global::System.Web.UI.WebControls.Button bt_go;
    }
}
