/*
 * Runs SQL Server commands on a fresh connection for each call. Each public method creates its own
 * SqlConnection, builds the command through PrepareCommand and disposes the connection when its
 * using block ends. ExecuteDataset reads the results into a DataSet, while ExecuteScalar returns
 * the first column of the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BralaRia.ClassManager.ExUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLServer)
    /// </summary>
    public class DbHelperSQL
    {
        /// <summary>
        /// 执行查询，返回DataSet
        /// </summary>
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again afterwards, so no
                // Open call is needed here, unlike ExecuteScalar below.
                new SqlDataAdapter(PrepareCommand(connection, commandType, commandText, commandParameters)).Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行命令，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                return PrepareCommand(connection, commandType, commandText, commandParameters).ExecuteScalar();
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand(commandText, connection);
            cmd.CommandType = commandType;
            // A null array adds no parameters; callers that pass none through params get an empty
            // array instead.
            if (commandParameters != null)
            {
                cmd.Parameters.AddRange(commandParameters);
            }
            return cmd;
        }
    }
}
