<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PageDemo.aspx.cs" Inherits="WebApplication4.PageDemo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>PageDemo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <div><%# Eval("id") %> <%# Eval("name") %></div>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="ltlPageBar" runat="server"></asp:Literal>
    </form>
</body>
</html>
