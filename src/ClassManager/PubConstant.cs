using System;
using System.Configuration;

namespace BralaRia.ClassManager
{
    /// <summary>
    /// 读取 web.config 的配置
    /// </summary>
    public class PubConstant
    {
        /// <summary>
        /// appSettings 的值
        /// </summary>
        public static string GetAppString(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 静态配置工厂模式数据库名称 对应的连接字符串
        /// </summary>
        public static string GetConnectionString(string InstanceName)
        {
            return ConfigurationManager.ConnectionStrings[InstanceName].ConnectionString;
        }
    }
}
