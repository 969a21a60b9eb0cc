<%@ Page Language="C#" Inherits="_Login" Title="Sign In" %>
<html>
<head runat="server"><title>Sign In</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><th colspan="2">User</th></tr>
            <tr><td>User Name</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Sign In" OnClick="btnLogin_Click" /></td></tr>
            <tr><th colspan="2">Agent</th></tr>
            <tr><td>Agent Name</td><td><asp:TextBox ID="txtAgentName" runat="server" /></td></tr>
            <tr><td>Password</td><td><asp:TextBox ID="txtAgentPassword" runat="server" TextMode="Password" /></td></tr>
            <tr><td>Extension</td><td><asp:DropDownList ID="ddlExtention" runat="server" /></td></tr>
            <tr><td>Process</td><td><asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" /></td></tr>
            <tr><td>Campaign</td><td><asp:DropDownList ID="ddlCampaign" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnAgentLogin" runat="server" Text="Agent Sign In" OnClick="btnAgentLogin_Click" /></td></tr>
        </table>
        <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
