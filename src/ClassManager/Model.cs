/*
 * Plain data carriers filled from the user and class tables by MainBll.GetUserVo and
 * PageWap.OnInit; a freshly constructed instance, with zero numbers and null strings, means no row
 * was found.
 */
using System;

namespace BralaRia.ClassManager.Model
{
    /// <summary>
    /// 会员(网站的设置在站长的会员记录上)
    /// </summary>
    [Serializable]
    public class user_Model
    {
        public long userid { get; set; }
        public long siteid { get; set; }
        public string managerlvl { get; set; }
        public long MaxPerPage_Default { get; set; }
        public long isCheckSite { get; set; }
    }

    /// <summary>
    /// 栏目
    /// </summary>
    [Serializable]
    public class class_Model
    {
        public long classid { get; set; }
        public string classname { get; set; }
        public string adminusername { get; set; }
        public string position { get; set; }
        public string siteimg { get; set; }
        public long total { get; set; }
    }
}
