<%@ Page Language="C#" Inherits="TMS_TMSLogin" Title="TMS Login" %>
<html>
<head id="Head1" runat="server"><title>TMS Login</title></head>
<body>
    <form id="form2" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Image ID="Company_Logo" runat="server" />
        <table>
            <tr><td>User Name</td><td><asp:TextBox ID="TMSUserName" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="TMSPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="AdminLogin" runat="server" Text="Sign In" OnClick="AdminLogin_Click" /></td></tr>
        </table>
        <asp:Label ID="lblMessage1" runat="server" ForeColor="Red" />
        <asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" />
    </form>
</body>
</html>
