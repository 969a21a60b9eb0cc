<%@ Page Language="C#" Inherits="SOS_test" Title="SOS Test" %>
<%@ Register TagPrefix="cc" Namespace="" Assembly="Web" %>
<html>
<head runat="server"><title>SOS Test</title></head>
<body>
<form id="form1" runat="server">
<cc:GroupDropDownList ID="GroupDropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="GroupDropDownList1_SelectedIndexChanged" />
</form>
</body>
</html>
