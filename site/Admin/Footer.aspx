<%@ Page Language="C#" Inherits="Footer" %>
<html>
<head runat="server"><title>Footer</title></head>
<body>
    <form id="form1" runat="server">
        <table width="100%">
            <tr>
                <td><asp:LoginName ID="LoginName1" runat="server" /></td>
                <td><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="Default.aspx" Target="_top" Text="Home" /></td>
                <td><asp:HyperLink ID="ChangePassowrd" runat="server" Text="Change Password" Visible="false" /></td>
                <td><asp:HyperLink ID="Logout" runat="server" NavigateUrl="LogOut.aspx" Target="_top" Text="Sign Out" /></td>
                <td><asp:Label ID="lblHKey" runat="server" /></td>
                <td><asp:Label ID="Demo_Copy" runat="server" Text="Demo Copy" Visible="false" /></td>
                <td><asp:Label ID="lblRemainingDays" runat="server" /></td>
                <td><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
