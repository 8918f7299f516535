/*
 * Shared data access for the business layer. ConnStr resolves the connection string from
 * configuration on every read, and UpdateSQL runs a statement and discards its result. GetUserVo
 * loads one user row into a user_Model and returns an all-default model when no row matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BralaRia.ClassManager.ExUtility;
using BralaRia.ClassManager.Model;

namespace BralaRia.ClassManager.BLL
{
    /// <summary>
    /// 公共业务处理
    /// </summary>
    public class MainBll
    {
        /// <summary>
        /// 静态配置工厂模式数据库 的连接字符串
        /// </summary>
        public static string ConnStr
        {
            // Two lookups: the appSettings value InstanceName names the connectionStrings entry
            // whose string is returned.
            get { return PubConstant.GetConnectionString(PubConstant.GetAppString("InstanceName")); }
        }

        /// <summary>
        /// 执行更新语句
        /// </summary>
        public static void UpdateSQL(string strSql)
        {
            DbHelperSQL.ExecuteScalar(ConnStr, CommandType.Text, strSql);
        }

        /// <summary>
        /// 取得会员: sid 为登录会员, userid 为网站(站长)；没有时返回空会员
        /// </summary>
        public static user_Model GetUserVo(string fieldName, object value)
        {
            user_Model model = new user_Model();
            DataSet ds = DbHelperSQL.ExecuteDataset(ConnStr, CommandType.Text, "select top 1 userid,siteid,managerlvl,MaxPerPage_Default,isCheckSite from [user] where " + fieldName + "=@value", new SqlParameter("@value", value));
            // With no matching row the model keeps its defaults (userid 0, siteid 0, managerlvl
            // null). A row whose numeric column is empty makes long.Parse throw.
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                model.userid = long.Parse(row["userid"].ToString());
                model.siteid = long.Parse(row["siteid"].ToString());
                model.managerlvl = row["managerlvl"].ToString();
                model.MaxPerPage_Default = long.Parse(row["MaxPerPage_Default"].ToString());
                model.isCheckSite = long.Parse(row["isCheckSite"].ToString());
            }
            return model;
        }
    }
}
