<%@ Page Language="C#" AutoEventWireup="true" Inherits="DalsaTix.Web.FederatedLogin" %>
<!DOCTYPE html>
<html>
<head>
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="messageBox" runat="server">
            <asp:Label ID="messageBoxText" runat="server" />
        </asp:Panel>
        <asp:Panel ID="logOnContainer" runat="server">
            <asp:Panel ID="divUserName" runat="server">User name <asp:TextBox ID="txtUserName" runat="server" /></asp:Panel>
            <asp:Panel ID="divEmail" runat="server">Email address <asp:TextBox ID="txtEmailAddress" runat="server" /></asp:Panel>
            <asp:Panel ID="divName" runat="server">Name <asp:TextBox ID="txtName" runat="server" /></asp:Panel>
            <asp:Button ID="LogOnButton" runat="server" Text="Log on" OnClick="LogOn_Click" />
        </asp:Panel>
    </form>
</body>
</html>
