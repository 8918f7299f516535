/*
 * Shows a browser alert after the page loads. The message is JavaScript-escaped and registered
 * under one fixed key, so repeat calls with that key are not added again.
 */
using System;
using System.Web;
using System.Web.UI;

namespace BralaRia.WebSite.ExUtility
{
    /// <summary>
    /// 页面弹出提示框
    /// </summary>
    public class MessageBox
    {
        public static void Show(Page page, string msg)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), "message", "<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');</script>");
        }
    }
}
