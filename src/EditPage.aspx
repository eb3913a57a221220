<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditPage.aspx.cs" Inherits="WebApplication4.EditPage" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>EditPage</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="userRepeat" runat="server" OnItemCommand="userRepeat_ItemCommand" OnItemDataBound="userRepeat_ItemDataBound">
            <ItemTemplate>
                <asp:Panel ID="plItem" runat="server">
                    <%# Eval("id") %> <%# Eval("name") %>
                    <asp:Button ID="btnEdit" runat="server" Text="Edit" CommandName="Edit" CommandArgument='<%# Eval("id") %>' />
                    <asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("id") %>' />
                </asp:Panel>
                <asp:Panel ID="plEdit" runat="server">
                    <asp:Label ID="lblID" runat="server" Text='<%# Eval("id") %>'></asp:Label>
                    <asp:TextBox ID="txtName" runat="server" Text='<%# Eval("name") %>'></asp:TextBox>
                    <asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="Update" />
                    <asp:Button ID="btnCancel" runat="server" Text="Cancel" CommandName="Cancel" />
                </asp:Panel>
            </ItemTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
