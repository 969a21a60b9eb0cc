<%@ Page Language="C#" Inherits="SearchPhoneNo" Title="Search Phone No" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head id="Head" runat="server"><title>Search Phone No</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" ForeColor="Red" /></div>
<table><tr><td>Process</td><td><asp:DropDownList ID="ddlProcessName" runat="server"></asp:DropDownList></td></tr><tr><td>Phone No</td><td><asp:TextBox ID="txtPhoneNo" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPhoneNo" ErrorMessage="Phone No required" /></td></tr></table>
<asp:ImageButton ID="imgBtnSearch" runat="server" AlternateText="Search" OnClick="imgBtnSearch_Click" /><asp:ImageButton ID="printButton" runat="server" AlternateText="Print" OnClick="printButton_Click" /><asp:ImageButton ID="printExcel" runat="server" AlternateText="Excel" OnClick="printExcel_Click" /><asp:ImageButton ID="printWord" runat="server" AlternateText="Word" OnClick="printWord_Click" />
<asp:Label ID="lblMaster_Id" runat="server" Visible="false" /><asp:Label ID="lblLog_Id" runat="server" Visible="false" /><asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DataGrid ID="dgvMasterTable" runat="server" />
<asp:DataGrid ID="dgvCampaignMaster" runat="server" />
<asp:DataGrid ID="dgvLogMaster" runat="server" />
</form>
</body>
</html>
