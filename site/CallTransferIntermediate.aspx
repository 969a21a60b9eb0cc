<%@ Page Language="C#" Inherits="CallTransferIntermediate" Title="Call Transfer Intermediate" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head id="Head" runat="server"><title>Call Transfer Intermediate</title></head>
<body>
<form id="form1" runat="server">
<table id="SoftwareBackColor" runat="server" width="100%"><tr><td>
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" ForeColor="Red" /></div>
Phone No <asp:Label ID="lblPhoneNo" runat="server" /><asp:Label ID="lblcallmode" runat="server" Visible="false" />
<asp:GridView ID="gvIntermediateData" runat="server"><Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="LinkButton2" runat="server" Text="Select" CommandArgument='<%# Eval("SrNo") %>' OnClick="LinkButton2_Click" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
</td></tr></table>
</form>
</body>
</html>
