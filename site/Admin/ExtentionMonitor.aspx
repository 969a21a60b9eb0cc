<%@ Page Language="C#" Inherits="ExtentionMonitor" Title="Extension Monitor" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head id="Head" runat="server"><title>Extension Monitor</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Button ID="Button1" runat="server" Text="Stop" OnClick="Button1_Click" />
<asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
<asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="10" Columns="100" />
</form>
</body>
</html>
