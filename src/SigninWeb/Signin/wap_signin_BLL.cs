/*
 * Provides the business-layer entry points for sign-in records. Each query, count, paging and
 * delete method hands its arguments unchanged to a wap_signin_DAL instance created in the
 * constructor and returns that result as is. Only two members do their own work: NewVer fetches
 * text over HTTP, and imgubb turns [img] markup into HTML image tags. The constructor must run
 * with a database configuration name before any other call, because every delegating method
 * depends on the dal field it sets.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using BralaRia.ClassManager.Model;
using BralaRia.ClassManager.DAL;

namespace BralaRia.ClassManager.BLL
{
    public class wap_signin_BLL : System.Web.UI.Page
    {
        
        /// <summary>
        /// 静态配置工厂模式数据库名称
        /// </summary>
        private static string _InstanceName = "";
        /// <summary>
        /// Set once in the constructor and never replaced, so every delegating method on one
        /// instance talks to the same data source.
        /// </summary>
        private readonly wap_signin_DAL dal;
        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="InstanceName">静态配置工厂模式数据库名称</param>
        public wap_signin_BLL(string InstanceName)
        {
            // The field is static, so each new instance overwrites the name seen by all instances,
            // while dal keeps the name passed to this constructor.
            _InstanceName = InstanceName;
            dal = new wap_signin_DAL(InstanceName);
        }


        /// <summary>
        ///  签到统计 全站
        /// </summary>
        public wap_signin_Model TotalSignin(long userid)
        {
            return dal.TotalSignin(userid);
        }

        /// <summary>
        ///  统计相同的签到姓名
        /// </summary>
        public wap_signin_Model_Total TotalSignins(long userid)
        {
            return dal.TotalSignins(userid);
        }

        /// <summary>
        ///  统计相同的签到姓名2
        /// </summary>
        public wap_signin_Model_Total TotalSignins2(long userid)
        {
            return dal.TotalSignins2(userid);
        }

        /// <summary>
        ///  查询签到插件配置
        /// </summary>
        public wap_signin_Model_config config(long siteid)
        {
            return dal.config(siteid);
        }

        /// <summary>
        ///  获取签到列表
        /// </summary>
        public List<wap_signin_Model> GetList(long Top, string strWhere, string filedOrder)
        {
            // strWhere and filedOrder reach the data layer exactly as given, with no checks or
            // escaping here.
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        ///  获取签到列表(热门)
        /// </summary>
        public List<wap_signin_Model> GetListHot(long Top, string strWhere, string filedOrder)
        {
            return dal.GetListHot(Top, strWhere, filedOrder);
        }

        /// <summary>
        ///  获取签到列表总记录 全站
        /// </summary>
        public int GetListCount(string strWhere)
        {
            return dal.GetListCount(strWhere);
        }

        /// <summary>
        ///  获取签到列表总记录 单站
        /// </summary>
        public int GetListCount2(string strWhere)
        {
            return dal.GetListCount2(strWhere);
        }







        /// <summary>
        ///  今日之星
        /// </summary>
        public wap_signin_Model DayStar(long siteid)
        {
            return dal.DayStar(siteid);
        }

        /// <summary>
        ///  执行签到
        /// </summary>
        public wap_signin_Model DoTodaySign(long userid)
        {
            return dal.DoTodaySign(userid);
        }

        /// <summary>
        ///  查询签到用户信息
        /// </summary>
        public wap_signin_Model_user Duser(long userid)
        {
            return dal.Duser(userid);
        }

        /// <summary>
        ///  获取信息分页
        /// </summary>
        public List<wap_signin_Model> GetListVo(long PageSize, long PageIndex, string strWhere, string ShowFldName, string OrderfldName, long TotalCount, int OrderType)
        {
            // This method and GetListVo2 take the same paging arguments and differ only in the
            // data-layer method they call.
            return dal.GetListVo(PageSize, PageIndex, strWhere, ShowFldName, OrderfldName, TotalCount, OrderType);
        }

        /// <summary>
        ///  获取信息分页2
        /// </summary>
        public List<wap_signin_Model> GetListVo2(long PageSize, long PageIndex, string strWhere, string ShowFldName, string OrderfldName, long TotalCount, int OrderType)
        {
            return dal.GetListVo2(PageSize, PageIndex, strWhere, ShowFldName, OrderfldName, TotalCount, OrderType);
        }





        /// <summary>
        ///  获取信息分页(DataSet, TableSuffix 分表)
        /// </summary>
        public System.Data.DataSet GetList(long PageSize, long PageIndex, string strWhere, string TableSuffix, string OrderfldName, long TotalCount, int OrderType)
        {
            // This overload returns a DataSet rather than a model list. Its fourth argument is a
            // table suffix, in the position where GetListVo takes a field list.
            return dal.GetList(PageSize, PageIndex, strWhere, TableSuffix, OrderfldName, TotalCount, OrderType);
        }

        /// <summary>
        ///  删除
        /// </summary>
        public void Delete(long id)
        {
            dal.Delete(id);
        }

        /// <summary>
        ///  删除本站的
        /// </summary>
        public void Delete(long id, long siteid)
        {
            // Unlike Delete(id), this overload also passes siteid, which lets the data layer limit
            // the delete to that site.
            dal.Delete(id, siteid);
        }

        /// <summary>
        ///  获取最新版本
        /// </summary>
        public string NewVer()
        {
            string URLAuthority = "http://signin-updates.example";
            System.Net.WebClient MyWebClient = new System.Net.WebClient();
            // OpenRead below gets a relative path, which WebClient joins to this base address to
            // form the full request URL.
            MyWebClient.BaseAddress = URLAuthority;
            MyWebClient.Headers.Add("Accept", "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*");
            MyWebClient.Headers.Add("Accept-Language", "zh-cn");
            MyWebClient.Headers.Add("UA-CPU", "x86");
            MyWebClient.Headers.Add("User-Agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)");
            // A network or HTTP failure throws out of this method uncaught.
            System.IO.Stream getWebStream = MyWebClient.OpenRead("/api/signinapi.asp");
            System.IO.StreamReader readWebStream = new System.IO.StreamReader(getWebStream, System.Text.Encoding.UTF8);
            // Returns the whole response body as UTF-8 text without parsing it.
            return readWebStream.ReadToEnd();
        }


        /// <summary>
        ///  替换表情
        /// </summary>
        public string imgubb(string str)
        {

            string webpath = "/Signin/face/";

            // Group 2 is the path between [img] and [/img]. It must start with "/" or the face
            // folder, followed by any one character and then any run of characters other than "[".
            // Because the face folder also starts with "/", the "/" branch alone decides most
            // matches.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(\[img\])((/|" + webpath + ").[^\\[]*)(\\[\\/img\\])");
            // Only the captured path is attribute-encoded, and text outside a match is left as is.
            // For example, "[img]/Signin/face/1.gif[/img]" becomes <img src="/Signin/face/1.gif"
            // alt="."/>.
            str = reg.Replace(str, m => "<img src=\"" + HttpUtility.HtmlAttributeEncode(m.Groups[2].Value) + "\" alt=\".\"/>");

            return str;



        }

    }
}
