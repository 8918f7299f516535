<%@ Page Language="C#" AutoEventWireup="true" Inherits="BralaRia.WebSite.qiandao.admin_userlistWAP" %>
<% string q = "siteid=" + siteid + "&amp;classid=" + classid + "&amp;sid=" + HttpUtility.UrlEncode(GetRequestValue("sid")); %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%=classVo.classname%></title></head>
<body>
<h3><%=classVo.classname%></h3>
<form action="admin_userlistWAP.aspx" method="get">
<input type="hidden" name="action" value="class" /><input type="hidden" name="siteid" value="<%=siteid%>" /><input type="hidden" name="classid" value="<%=classid%>" /><input type="hidden" name="sid" value="<%=HttpUtility.HtmlAttributeEncode(GetRequestValue("sid"))%>" />
<input type="text" name="key" value="<%=HttpUtility.HtmlAttributeEncode(key)%>" /> <input type="submit" value="搜索" />
</form>
<div><%=linkTOP%></div>
<% if (listVo != null) foreach (BralaRia.ClassManager.Model.wap_signin_Model vo in listVo) { %>
<div><%=vo.id%>. [<%=vo.userid%>] <%=vo.content%> <%=vo.date%>
 <a href="admin_userlistWAP.aspx?action=gocheck&amp;id=<%=vo.id%>&amp;state=0&amp;<%=q%>">审核</a>
 <a href="admin_userlistWAP.aspx?action=gocheck&amp;id=<%=vo.id%>&amp;state=1&amp;<%=q%>">取消审核</a>
 <a href="admin_WAPdel.aspx?id=<%=vo.id%>&amp;<%=q%>">删除</a></div>
<% } %>
<div><a href="admin_userlistWAP.aspx?action=gocheckall&amp;state=0&amp;<%=q%>">全部审核</a> <a href="admin_userlistWAP.aspx?action=gocheckall&amp;state=1&amp;<%=q%>">全部取消审核</a></div>
<div><%=linkURL%></div>
<div><%=ERROR%></div>
</body></html>
