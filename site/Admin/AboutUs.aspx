<%@ Page Language="C#" Inherits="Admin_AboutUs" Title="About Us" %>
<html>
<head runat="server"><title>About Us</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Version</td><td><asp:Label ID="lblVersion" runat="server" /></td></tr>
            <tr><td>Registered To</td><td><asp:Label ID="lblRegisteredTo" runat="server" /></td></tr>
            <tr><td>Last Updated On</td><td><asp:Label ID="lblLastUpdated" runat="server" /></td></tr>
            <tr><td>Latest Update</td><td><asp:Label ID="lblLatestUpdate" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
