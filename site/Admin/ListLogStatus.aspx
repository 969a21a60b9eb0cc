<%@ Page Language="C#" Inherits="Admin_ListLogStatus" Title="List Log Status" %>
<html>
<head runat="server"><title>List Log Status</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
    <table>
        <tr><td>File</td><td><asp:ListBox ID="San_FileName" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
    </table>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:GridView ID="gvCampaign" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="30000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
<asp:Label ID="lblQuery" runat="server" Visible="false" />
</form>
</body>
</html>
