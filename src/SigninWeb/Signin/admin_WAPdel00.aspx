<%@ Page Language="C#" AutoEventWireup="true" Inherits="BralaRia.WebSite.qiandao.admin_WAPdel00" %>
<% string q = "siteid=" + siteid + "&amp;classid=" + classid + "&amp;tositeid=" + HttpUtility.UrlEncode(tositeid) + "&amp;sid=" + HttpUtility.UrlEncode(GetRequestValue("sid")); %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>删除签到</title></head>
<body>
<% if (INFO == "") { %><a href="admin_WAPdel00.aspx?action=godel&amp;id=<%=HttpUtility.UrlEncode(id)%>&amp;<%=q%>">确定删除 <%=HttpUtility.HtmlEncode(id)%></a><% } else { %><div><%=HttpUtility.HtmlEncode(INFO)%></div><% } %>
<div><a href="admin_userlistWAP00.aspx?action=class&amp;<%=q%>">返回列表</a></div>
</body></html>
