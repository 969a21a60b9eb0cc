<%@ Page Language="C#" Inherits="AfterSavePcTech" Title="Sale" %>
<html>
<head runat="server"><title>Sale</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <table>
            <tr><td>Customer Name</td><td><asp:Label ID="Label1" runat="server" /></td></tr>
            <tr><td>Phone No</td><td><asp:Label ID="Label2" runat="server" /></td></tr>
            <tr><td>Client Id</td><td><asp:Label ID="Client_Id" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
