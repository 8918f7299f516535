/*
 * Reads sign-in data from SQL Server and deletes sign-in rows. It works over four tables: a
 * per-sign-in table (wap_qiandao), a per-user running-total table (wap_qiandao_total), a per-site
 * settings table, and the user table. Each method builds its SQL in a StringBuilder and runs it
 * through DbHelperSQL against the connection string the constructor fixes. Most methods then copy
 * rows from the first table of the returned DataSet into model objects. Single-row lookups and
 * list readers return null rather than an empty result when no row comes back, so callers must
 * test for null before use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BralaRia.ClassManager.ExUtility;
using System.Collections.Generic;

namespace BralaRia.ClassManager.DAL
{
	/// <summary>
	/// 数据访问类:wap_signin
	/// </summary>
	public class wap_signin_DAL : BralaRia.WebSite.PageWap
	{
        /// <summary>
        /// Filled from the app setting when the object is created. Inside the constructor, a
        /// parameter with the same name hides this field, so the connection string is built from
        /// the argument, not from this setting.
        /// </summary>
        private string InstanceName = PubConstant.GetAppString("InstanceName");
        /// <summary>
        /// Starting value only; the constructor overwrites it before it is ever read.
        /// </summary>
        private string _InstanceName = "ralnedexWAP_Check";
        /// <summary>
        /// Every query and delete below runs against this connection string. The constructor sets
        /// it.
        /// </summary>
        private string _ConnStr = "";
        public string action = "";
        public string linkURL = "";
        public string linkTOP = "";
        public string condition = "";
        public string ERROR = "";
        public List<BralaRia.ClassManager.Model.wap_signin_Model> listVo = null;
        public StringBuilder strhtml = new StringBuilder();
        public long kk = 1;
        public long index = 0;
        public long total = 0;
        public long pageSize = 10;
        public long CurrentPage = 1;
		/// <summary>
		/// Field initializers, including the app-setting read, run before this body.
		/// </summary>
		public wap_signin_DAL(string InstanceName)
		{
            _InstanceName = InstanceName;
            // Must come after the assignment above, because it looks up the connection string by
            // the instance name just stored.
            _ConnStr = PubConstant.GetConnectionString(_InstanceName);
		}

        #region  BasicMethod
        /// <summary>
        /// 统计签到
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model TotalSignin(long userid)
        {
            // Counts the user's rows across all sites, because there is no siteid filter. COUNT
            // always yields one row, so a user with no sign-ins gets a model with idnum 0, not
            // null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(id) as idnum from wap_qiandao ");
            strSql.Append(" where userid=@userid ");
            SqlParameter[] parameters = {
					new SqlParameter("@userid", SqlDbType.BigInt)};
            parameters[0].Value = userid;

            BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // COUNT comes back as an int. It is turned to text and parsed into a long, so 7
                // becomes "7" and then 7.
                model.idnum = long.Parse(ds.Tables[0].Rows[0]["idnum"].ToString());
                return model;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 统计签到
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model_Total TotalSignins(long userid)
        {
            StringBuilder strSql = new StringBuilder();
            // "order by id desc" with TOP 1 picks the total row with the highest id. Only
            // LastSigninTime is copied from it; TotalSignins2 runs the same query to read Total.
            strSql.Append("select Top 1 Total,LastSigninTime from wap_qiandao_total ");
            strSql.Append(" where userid=@userid order by id desc");
            SqlParameter[] parameters = {
					new SqlParameter("@userid", SqlDbType.BigInt)};
            parameters[0].Value = userid;

            BralaRia.ClassManager.Model.wap_signin_Model_Total model = new BralaRia.ClassManager.Model.wap_signin_Model_Total();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            // Guards against a null DataSet, no tables, or no rows. Any of these gives null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The column is parsed from its text form. A NULL LastSigninTime turns into ""
                    // and makes DateTime.Parse throw a FormatException.
                    model.LastSigninTime = DateTime.Parse(ds.Tables[0].Rows[0]["LastSigninTime"].ToString());
                    return model;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 统计签到
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model_Total TotalSignins2(long userid)
        {
            StringBuilder strSql = new StringBuilder();
            // Same query as TotalSignins, but the result carries Total in idnum instead of the
            // last sign-in time.
            strSql.Append("select Top 1 Total,LastSigninTime from wap_qiandao_total ");
            strSql.Append(" where userid=@userid order by id desc");
            SqlParameter[] parameters = {
					new SqlParameter("@userid", SqlDbType.BigInt)};
            parameters[0].Value = userid;

            BralaRia.ClassManager.Model.wap_signin_Model_Total model = new BralaRia.ClassManager.Model.wap_signin_Model_Total();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A NULL Total becomes "" and long.Parse throws, so the row must hold a
                    // number.
                    model.idnum = long.Parse(ds.Tables[0].Rows[0]["Total"].ToString());
                    return model;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获取签到参数
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model_config config(long siteid)
        {
            StringBuilder strSql = new StringBuilder();
            // Reads every settings column for the site. If several rows match, only the first one
            // is used.
            strSql.Append("select * from wap_qiandao_config ");
            strSql.Append(" where siteid=@siteid ");
            SqlParameter[] parameters = {
					new SqlParameter("@siteid", SqlDbType.BigInt)};
            parameters[0].Value = siteid;

            BralaRia.ClassManager.Model.wap_signin_Model_config model = new BralaRia.ClassManager.Model.wap_signin_Model_config();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // A numeric column is copied only when its text is non-empty. A database NULL
                // shows as "", so it leaves the model's default value in place instead of making
                // long.Parse throw.
                if (ds.Tables[0].Rows[0]["coin"].ToString() != "")
                {
                    model.coin = long.Parse(ds.Tables[0].Rows[0]["coin"].ToString());
                }
                if (ds.Tables[0].Rows[0]["experience"].ToString() != "")
                {
                    model.experience = long.Parse(ds.Tables[0].Rows[0]["experience"].ToString());
                }
                if (ds.Tables[0].Rows[0]["experience"].ToString() != "")
                {
                    model.experience = long.Parse(ds.Tables[0].Rows[0]["experience"].ToString());
                }
                // Text columns are copied as they are. A NULL comes through as an empty string.
                model.face = ds.Tables[0].Rows[0]["face"].ToString();
                if (ds.Tables[0].Rows[0]["SigninCap"].ToString() != "")
                {
                    model.SigninCap = long.Parse(ds.Tables[0].Rows[0]["SigninCap"].ToString());
                }
                if (ds.Tables[0].Rows[0]["SigninFloor"].ToString() != "")
                {
                    model.SigninFloor = long.Parse(ds.Tables[0].Rows[0]["SigninFloor"].ToString());
                }



                // The two increase settings are kept as raw text and not parsed here.
                model.CoinIncrease = ds.Tables[0].Rows[0]["CoinIncrease"].ToString();
                model.ExperienceIncrease = ds.Tables[0].Rows[0]["ExperienceIncrease"].ToString();

                if (ds.Tables[0].Rows[0]["NewSigninTop"].ToString() != "")
                {
                    model.NewSigninTop = long.Parse(ds.Tables[0].Rows[0]["NewSigninTop"].ToString());
                }

                if (ds.Tables[0].Rows[0]["StarSigninTop"].ToString() != "")
                {
                    model.StarSigninTop = long.Parse(ds.Tables[0].Rows[0]["StarSigninTop"].ToString());
                }


                if (ds.Tables[0].Rows[0]["FirstSigninCoin"].ToString() != "")
                {
                    model.FirstSigninCoin = long.Parse(ds.Tables[0].Rows[0]["FirstSigninCoin"].ToString());
                }

                if (ds.Tables[0].Rows[0]["FirstSigninExperience"].ToString() != "")
                {
                    model.FirstSigninExperience = long.Parse(ds.Tables[0].Rows[0]["FirstSigninExperience"].ToString());
                }

                if (ds.Tables[0].Rows[0]["ALLFirstSigninCoin"].ToString() != "")
                {
                    model.ALLFirstSigninCoin = long.Parse(ds.Tables[0].Rows[0]["ALLFirstSigninCoin"].ToString());
                }

                if (ds.Tables[0].Rows[0]["ALLFirstSigninExperience"].ToString() != "")
                {
                    model.ALLFirstSigninExperience = long.Parse(ds.Tables[0].Rows[0]["ALLFirstSigninExperience"].ToString());
                }

                if (ds.Tables[0].Rows[0]["ALLCoinIncrease"].ToString() != "")
                {
                    model.ALLCoinIncrease = long.Parse(ds.Tables[0].Rows[0]["ALLCoinIncrease"].ToString());
                }


                // Copied as text, the same as face; a NULL becomes "".
                model.Sitename = ds.Tables[0].Rows[0]["Sitename"].ToString();
                model.Greetings = ds.Tables[0].Rows[0]["Greetings"].ToString();

                model.DLLKEY = ds.Tables[0].Rows[0]["DLLKEY"].ToString();
                return model;
            }
            else
            {
                // A site with no settings row gets null, so callers must not read fields straight
                // off the result.
                return null;
            }
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
        public List<BralaRia.ClassManager.Model.wap_signin_Model> GetList(long Top, string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
            List<BralaRia.ClassManager.Model.wap_signin_Model> M_list = new List<BralaRia.ClassManager.Model.wap_signin_Model>();
            // Builds the query from parts. For example, Top=5, strWhere "siteid=1" and filedOrder
            // "id desc" give "select  top 5 *  FROM wap_qiandao  where siteid=1 order by id desc".
            strSql.Append("select ");
            // A Top of zero or less adds no TOP clause, so the query returns every matching row.
            if (Top > 0)
			{
				strSql.Append(" top "+Top.ToString());
			}
            strSql.Append(" * ");
            strSql.Append(" FROM wap_qiandao ");
            // strWhere and filedOrder are SQL fragments pasted into the text, not bound values.
            // Neither may be null, because Trim on null throws a NullReferenceException.
            if (strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			if (filedOrder.Trim()!="")
			{
				strSql.Append(" order by " + filedOrder);
			}
            DataSet ds = BralaRia.ClassManager.ExUtility.DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString());
            // Without braces, the else belongs to this if. When there are no rows, the method
            // returns null and never an empty list.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
                    // DataRow column lookup falls back to a case-insensitive match, so "ID" finds
                    // an "id" column.
                    model.id = long.Parse(row["ID"].ToString());
                    model.userid = long.Parse(row["userid"].ToString());
                    model.content = row["content"].ToString();
                    // A NULL or badly formed date makes DateTime.Parse throw, which stops the
                    // whole list from being built.
                    model.date = DateTime.Parse(row["date"].ToString());
                    model.siteid = long.Parse(row["siteid"].ToString());
                    M_list.Add(model);
                }
            else
                return null;

            return M_list;
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<BralaRia.ClassManager.Model.wap_signin_Model> GetListHot(long Top, string strWhere, string filedOrder)
        {
            // Builds SQL the same way as GetList, but over the running-total table. It fills Total
            // and LastSigninTime instead of content and date.
            StringBuilder strSql=new StringBuilder();
            List<BralaRia.ClassManager.Model.wap_signin_Model> M_list = new List<BralaRia.ClassManager.Model.wap_signin_Model>();
            strSql.Append("select ");
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" * ");
            strSql.Append(" FROM wap_qiandao_total ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            if (filedOrder.Trim() != "")
            {
                strSql.Append(" order by " + filedOrder);
            }
            DataSet ds = BralaRia.ClassManager.ExUtility.DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString());
            // As in GetList, no rows gives null rather than an empty list.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
                    model.id = long.Parse(row["ID"].ToString());
                    model.userid = long.Parse(row["userid"].ToString());
                    // Total and LastSigninTime must be non-NULL in every returned row, or the
                    // parse throws.
                    model.Total = long.Parse(row["Total"].ToString());
                    model.LastSigninTime = DateTime.Parse(row["LastSigninTime"].ToString());
                    model.siteid = long.Parse(row["siteid"].ToString());
                    M_list.Add(model);
                }
            else
                return null;

            return M_list;
        }



        /// <summary>
        /// 今日之星
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model DayStar(long siteid)
        {
            StringBuilder strSql = new StringBuilder();
            // DateDiff(dd, date, getdate()) = 0 keeps rows dated on the server's current calendar
            // day. Ordering by id ascending with TOP 1 picks that day's lowest-id sign-in for the
            // site.
            strSql.Append("select top 1 userid from wap_qiandao ");
            strSql.Append(" where DateDiff(dd,date,getdate())=0 and siteid=@siteid order by id asc ");
            SqlParameter[] parameters = {
					new SqlParameter("@siteid", SqlDbType.BigInt)};
            parameters[0].Value = siteid;

            BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only userid is read, so the returned model carries no other data.
                model.userid = long.Parse(ds.Tables[0].Rows[0]["userid"].ToString());
                return model;
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 判断今日会员是否已经签到
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model DoTodaySign(long userid)
        {
            StringBuilder strSql = new StringBuilder();
            // Finds any sign-in today by this user on any site. A non-null result means the user
            // has already signed in today.
            strSql.Append("select top 1 id from wap_qiandao ");
            strSql.Append(" where DateDiff(dd,date,getdate())=0 and userid=@userid ");
            SqlParameter[] parameters = {
					new SqlParameter("@userid", SqlDbType.BigInt)};
            parameters[0].Value = userid;

            BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only the id of the matching row is kept. Callers use the result as a yes/no test
                // by checking it against null.
                model.id = long.Parse(ds.Tables[0].Rows[0]["id"].ToString());
                return model;
            }
            else
            {
                return null;
            }
        }




		/// <summary>
		/// 获得数据列表
		/// </summary>
		public int GetListCount(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
            // Uses the same raw where-fragment rule as GetList. An empty strWhere counts the whole
            // table, as in "select count(*) FROM wap_qiandao ".
            strSql.Append("select count(*)");
            strSql.Append(" FROM wap_qiandao ");
			if (strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// ExecuteScalar returns the single count cell. It is turned to text and parsed to int.
			return int.Parse(DbHelperSQL.ExecuteScalar(_ConnStr, CommandType.Text, strSql.ToString()).ToString());
		}
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public int GetListCount2(string strWhere)
        {
            StringBuilder strSql=new StringBuilder();
            // Same as GetListCount but counts rows in the running-total table.
            strSql.Append("select count(*)");
            strSql.Append(" FROM wap_qiandao_total ");
            if (strWhere.Trim()!="")
            {
                strSql.Append(" where "+strWhere);
            }
            return int.Parse(DbHelperSQL.ExecuteScalar(_ConnStr, CommandType.Text, strSql.ToString()).ToString());
        }


        /// <summary>
        /// 会员资料
        /// </summary>
        public BralaRia.ClassManager.Model.wap_signin_Model_user Duser(long userid)
        {
            StringBuilder strSql = new StringBuilder();
            // "user" is a reserved word in SQL Server, so the table name is bracketed. The
            // password column is copied into the model as read.
            strSql.Append("select top 1 nickname,password,moneyname from [user] ");
            strSql.Append(" where userid=@userid ");
            SqlParameter[] parameters = {
					new SqlParameter("@userid", SqlDbType.BigInt)};
            parameters[0].Value = userid;

            BralaRia.ClassManager.Model.wap_signin_Model_user model = new BralaRia.ClassManager.Model.wap_signin_Model_user();
            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            // No matching user gives null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.nickname = ds.Tables[0].Rows[0]["nickname"].ToString();
                model.password = ds.Tables[0].Rows[0]["password"].ToString();
                model.moneyname = ds.Tables[0].Rows[0]["moneyname"].ToString();
                return model;
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// List获取分页数据列表
        /// </summary>
        public List<BralaRia.ClassManager.Model.wap_signin_Model> GetListVo(long PageSize, long PageIndex, string strWhere, string ShowFldName, string OrderfldName, long TotalCount, int OrderType)
        {
            StringBuilder strSql = new StringBuilder();
            List<BralaRia.ClassManager.Model.wap_signin_Model> M_list = new List<BralaRia.ClassManager.Model.wap_signin_Model>();
            // Paging is done by the stored procedure UP_GetRecordByPageOrder. Arguments are
            // matched by position in this exec text, so the order of the placeholders must stay
            // the same as in the procedure's parameter list.
            strSql.Append("exec UP_GetRecordByPageOrder @tblName,@fldName,@OrderfldName,@StatfldName,@TotalCount,@PageSize,@PageIndex,@IsReCount,@OrderType,@strWhere");
            SqlParameter[] parameters = {
					new SqlParameter("@tblName", SqlDbType.VarChar),
					new SqlParameter("@fldName", SqlDbType.VarChar),
					new SqlParameter("@OrderfldName", SqlDbType.VarChar),
					new SqlParameter("@StatfldName", SqlDbType.VarChar),
					new SqlParameter("@TotalCount", SqlDbType.Int),
					new SqlParameter("@PageSize", SqlDbType.Int),
					new SqlParameter("@PageIndex", SqlDbType.Int),
					new SqlParameter("@IsReCount", SqlDbType.Int),
					new SqlParameter("@OrderType", SqlDbType.Bit),
					new SqlParameter("@strWhere", SqlDbType.VarChar)};
            // Fixed to the per-sign-in table. The caller picks the column list, the sort column,
            // the page size, the page index and the where-fragment.
            parameters[0].Value = "wap_qiandao";
            parameters[1].Value = ShowFldName;
            parameters[2].Value = OrderfldName;
            // StatfldName is always passed as an empty string, and IsReCount as 0. The caller
            // supplies TotalCount, which is passed through unchanged.
            parameters[3].Value = "";
            parameters[4].Value = TotalCount;
            parameters[5].Value = PageSize;
            parameters[6].Value = PageIndex;
            parameters[7].Value = 0;
            parameters[8].Value = OrderType;
            // strWhere goes to the procedure as a bound value, unlike in GetList. What the
            // procedure does with it is decided there.
            parameters[9].Value = strWhere;

            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            // An empty page, or a missing table, returns null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
                    // ShowFldName must include id, userid, content, date and siteid. Otherwise
                    // row["..."] throws an ArgumentException for the missing column.
                    model.id = long.Parse(row["id"].ToString());
                    model.userid = long.Parse(row["userid"].ToString());
                    model.content = row["content"].ToString();
                    model.date = DateTime.Parse(row["date"].ToString());
                    model.siteid = long.Parse(row["siteid"].ToString());
                    M_list.Add(model);
                }
            else
                return null;

            return M_list;
        }

        /// <summary>
        /// List获取分页数据列表
        /// </summary>
        public List<BralaRia.ClassManager.Model.wap_signin_Model> GetListVo2(long PageSize, long PageIndex, string strWhere, string ShowFldName, string OrderfldName, long TotalCount, int OrderType)
        {
            StringBuilder strSql = new StringBuilder();
            List<BralaRia.ClassManager.Model.wap_signin_Model> M_list = new List<BralaRia.ClassManager.Model.wap_signin_Model>();
            // Same paging call as GetListVo, but over the running-total table.
            strSql.Append("exec UP_GetRecordByPageOrder @tblName,@fldName,@OrderfldName,@StatfldName,@TotalCount,@PageSize,@PageIndex,@IsReCount,@OrderType,@strWhere");
            SqlParameter[] parameters = {
					new SqlParameter("@tblName", SqlDbType.VarChar),
					new SqlParameter("@fldName", SqlDbType.VarChar),
					new SqlParameter("@OrderfldName", SqlDbType.VarChar),
					new SqlParameter("@StatfldName", SqlDbType.VarChar),
					new SqlParameter("@TotalCount", SqlDbType.Int),
					new SqlParameter("@PageSize", SqlDbType.Int),
					new SqlParameter("@PageIndex", SqlDbType.Int),
					new SqlParameter("@IsReCount", SqlDbType.Int),
					new SqlParameter("@OrderType", SqlDbType.Bit),
					new SqlParameter("@strWhere", SqlDbType.VarChar)};
            // Only the table name differs from GetListVo. ShowFldName must include ID, userid,
            // Total, LastSigninTime and siteid.
            parameters[0].Value = "wap_qiandao_total";
            parameters[1].Value = ShowFldName;
            parameters[2].Value = OrderfldName;
            parameters[3].Value = "";
            parameters[4].Value = TotalCount;
            parameters[5].Value = PageSize;
            parameters[6].Value = PageIndex;
            parameters[7].Value = 0;
            parameters[8].Value = OrderType;
            parameters[9].Value = strWhere;

            DataSet ds = DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BralaRia.ClassManager.Model.wap_signin_Model model = new BralaRia.ClassManager.Model.wap_signin_Model();
                    model.id = long.Parse(row["ID"].ToString());
                    model.userid = long.Parse(row["userid"].ToString());
                    // The fields are reused: the running Total goes into idnum and LastSigninTime
                    // into date. Callers of this method must read those two fields for these
                    // values.
                    model.idnum = long.Parse(row["Total"].ToString());
                    model.date = DateTime.Parse(row["LastSigninTime"].ToString());
                    model.siteid = long.Parse(row["siteid"].ToString());
                    M_list.Add(model);
                }
            else
                return null;

            return M_list;
        }

        /// <summary>
        /// DataSet获取分页数据列表(TableSuffix 分表)
        /// </summary>
        public DataSet GetList(long PageSize, long PageIndex, string strWhere, string TableSuffix, string OrderfldName, long TotalCount, int OrderType)
        {
            // An overload of the list-by-filter GetList, told apart by its parameter types. It
            // returns the raw DataSet without mapping, and without turning an empty result into
            // null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("exec UP_GetRecordByPageOrder @tblName,@fldName,@OrderfldName,@StatfldName,@TotalCount,@PageSize,@PageIndex,@IsReCount,@OrderType,@strWhere");
            SqlParameter[] parameters = {
					new SqlParameter("@tblName", SqlDbType.VarChar),
					new SqlParameter("@fldName", SqlDbType.VarChar),
					new SqlParameter("@OrderfldName", SqlDbType.VarChar),
					new SqlParameter("@StatfldName", SqlDbType.VarChar),
					new SqlParameter("@TotalCount", SqlDbType.Int),
					new SqlParameter("@PageSize", SqlDbType.Int),
					new SqlParameter("@PageIndex", SqlDbType.Int),
					new SqlParameter("@IsReCount", SqlDbType.Int),
					new SqlParameter("@OrderType", SqlDbType.Bit),
					new SqlParameter("@strWhere", SqlDbType.VarChar)};
            // The table name is the base name with the suffix added. A suffix of "_1" gives
            // "wap_qiandao_1", and an empty suffix gives the base table.
            parameters[0].Value = "wap_qiandao" + TableSuffix;
            // Always selects every column. There is no ShowFldName argument.
            parameters[1].Value = "*";
            parameters[2].Value = OrderfldName;
            parameters[3].Value = "";
            parameters[4].Value = TotalCount;
            parameters[5].Value = PageSize;
            parameters[6].Value = PageIndex;
            parameters[7].Value = 0;
            parameters[8].Value = OrderType;
            parameters[9].Value = strWhere;
            return DbHelperSQL.ExecuteDataset(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(long id)
        {
            StringBuilder strSql = new StringBuilder();
            // Deletes by id alone, whatever site the row belongs to. An id that matches nothing
            // deletes nothing and raises no error.
            strSql.Append("delete from wap_qiandao ");
            strSql.Append(" where id=@id ");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.BigInt)};
            parameters[0].Value = id;
            // ExecuteScalar is used to run the statement. A DELETE returns no result set, so its
            // return value is ignored.
            DbHelperSQL.ExecuteScalar(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除本站的一条数据
        /// </summary>
        public void Delete(long id, long siteid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from wap_qiandao ");
            // The siteid condition means a row is removed only when it belongs to the given site.
            // A mismatch affects zero rows silently.
            strSql.Append(" where id=@id and siteid=@siteid ");
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.BigInt),
					new SqlParameter("@siteid", SqlDbType.BigInt)};
            parameters[0].Value = id;
            parameters[1].Value = siteid;
            DbHelperSQL.ExecuteScalar(_ConnStr, CommandType.Text, strSql.ToString(), parameters);
        }
		#endregion  BasicMethod
	}
}
