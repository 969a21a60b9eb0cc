<%@ Page Language="C#" Inherits="CallBackManagement" Title="Callback Management" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head id="Head" runat="server"><title>Callback Management</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table id="SoftwareBackColor" runat="server" width="100%"><tr><td>
<asp:Image ID="Company_Logo" runat="server" /> <asp:LoginName ID="LoginName1" runat="server" /> <asp:Label ID="lblSoftwareVersion" runat="server" /> <asp:LoginStatus ID="LoginStatus2" runat="server" LogoutAction="Redirect" LogoutPageUrl="~/Login.aspx?Status=Logout" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<asp:GridView ID="gvCallBack" runat="server" AutoGenerateColumns="false" OnRowDeleting="gvCallBack_RowDeleting"><Columns><asp:TemplateField><ItemTemplate><asp:Button ID="DialPhone_No" runat="server" Text="Dial" CommandArgument='<%# Eval("SrNo1") %>' ToolTip='<%# Eval("CallBackPhoneNo") %>' OnClick="DialPhone_No_Click" /></ItemTemplate></asp:TemplateField><asp:BoundField DataField="Master_Id" HeaderText="Master Id" /><asp:BoundField DataField="PhoneNo" HeaderText="Phone No" /><asp:BoundField DataField="CampaignName" HeaderText="Campaign" /><asp:BoundField DataField="ScheduledCallBackTime" HeaderText="Callback Time" /><asp:BoundField DataField="CallBackPhoneNo" HeaderText="Callback No" /><asp:CommandField ShowDeleteButton="true" /></Columns></asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</td></tr></table>
</form>
</body>
</html>
