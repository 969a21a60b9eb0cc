<%@ Page Language="C#" Inherits="PreviewReportExcel" Title="Preview Report Excel" %>
<html>
<head runat="server"><title>Preview Report Excel</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate><asp:Label ID="lblMessage" runat="server" /></ContentTemplate></asp:UpdatePanel>
    <table>
    </table>
</form>
</body>
</html>
