<%@ Page Language="C#" AutoEventWireup="true" Inherits="BralaRia.WebSite.Signin.admin_userlist" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>签到管理(所有网站)</title></head>
<body>
<form id="form1" runat="server">
<div>网站ID <asp:TextBox ID="TextBox3" runat="server" /> 用户ID <asp:TextBox ID="TextBox1" runat="server" /> 内容 <asp:TextBox ID="TextBox2" runat="server" />
<asp:Button ID="bt_DoSearch" runat="server" Text="查询" OnClick="bt_DoSearch_Click" /></div>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSortCommand="DataGrid1_SortCommand">
<Columns>
<asp:TemplateColumn><ItemTemplate><input type="checkbox" name="hidHangBiaoShis" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="id" HeaderText="ID" SortExpression="id" />
<asp:BoundColumn DataField="siteid" HeaderText="网站ID" SortExpression="siteid" />
<asp:BoundColumn DataField="userid" HeaderText="用户ID" SortExpression="userid" />
<asp:BoundColumn DataField="content" HeaderText="内容" SortExpression="content" />
<asp:BoundColumn DataField="date" HeaderText="时间" SortExpression="date" />
<asp:BoundColumn DataField="ischeck" HeaderText="待审核" SortExpression="ischeck" />
</Columns>
</asp:DataGrid>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
<div>转到 <asp:TextBox ID="tb_page" runat="server" /> 每页 <asp:TextBox ID="tb_pagecount" runat="server" /> <asp:Button ID="bt_go" runat="server" Text="GO" OnClick="bt_go_Click" /></div>
<div><button type="submit" name="CommandType" value="del">删除</button> <button type="submit" name="CommandType" value="check">审核</button> <button type="submit" name="CommandType" value="uncheck">取消审核</button></div>
<div><%= HttpUtility.HtmlEncode(strCommandResult) %></div>
</form>
</body></html>
