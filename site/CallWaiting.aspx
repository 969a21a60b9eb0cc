<%@ Page Language="C#" Inherits="_CallWaiting" Title="Call Waiting" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<html>
<head id="Head" runat="server"><title>Call Waiting</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<script type="text/javascript">function fn_OpenPopUp(url, name) { window.open(url, name, "resizable=yes,scrollbars=yes"); }</script>
<table id="SoftwareBackColor" runat="server" width="100%"><tr><td>
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" ForeColor="Red" /></div>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Button ID="btnTime" runat="server" Text="" /> <asp:Label ID="Label1" runat="server" /> <asp:Label ID="lblCaller_Id" runat="server" /> <asp:LinkButton ID="lnkShowDetail" runat="server" Text="Show Detail" Visible="false" OnClick="lnkShowDetail_Click" />
<asp:Button ID="btnAgentState" runat="server" Text="Break" ValidationGroup="Break" OnClick="btnAgentState_Click" /> <asp:Label ID="lblBreakTimer" runat="server" /> <asp:Button ID="btnManualDialOn" runat="server" Text="Manual Dial On" OnClick="btnManualDialOn_Click" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
<asp:Label ID="lblStartTime" runat="server" Visible="false" /><asp:Label ID="Master_Id" runat="server" Visible="false" /><asp:Label ID="Popup_Length" runat="server" Visible="false" /><asp:Label ID="ACD_Code" runat="server" Visible="false" /><asp:Label ID="Show_Caller_Id" runat="server" Visible="false" /><asp:Label ID="No_Callback_On_Manual" runat="server" Visible="false" /><asp:Label ID="lblBreakTime" runat="server" Visible="false" />
Target today <asp:Label ID="lblTargetCommitted" runat="server" /> achieved <asp:Label ID="lblTargetAchived" runat="server" /> <asp:Label ID="Label4" runat="server" /> this month <asp:Label ID="lblTargetCommitted0" runat="server" /> achieved <asp:Label ID="lblTargetAchived0" runat="server" /> <asp:Label ID="Label5" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
<table><tr><td><asp:Label ID="lblbreak" runat="server" Text="Break" /></td><td><asp:DropDownList ID="ddlBreak" runat="server"></asp:DropDownList><asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="ddlBreak" ValueToCompare="--Select--" Operator="NotEqual" ValidationGroup="Break" ErrorMessage="Select the break" /><ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="CompareValidator2" /></td></tr><tr><td><asp:Label ID="lblSelectDisposition" runat="server" Text="Disposition" /></td><td><asp:DropDownList ID="ddlDisposition" runat="server" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" AutoPostBack="true"></asp:DropDownList> <asp:Label ID="Label2" runat="server" /></td></tr></table>
<table id="CallingTable" runat="server"><tr><td><asp:Label ID="lblPhoneNo" runat="server" Text="Phone No" /></td><td><asp:TextBox ID="txtCaller_Id" runat="server" /><asp:Button ID="btnDial" runat="server" Text="Dial" ValidationGroup="Dial" OnClick="btnDial_Click" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCaller_Id" ValidationGroup="Dial" ErrorMessage="Phone No required" /><asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtCaller_Id" Operator="DataTypeCheck" Type="Double" ValidationGroup="Dial" ErrorMessage="Numbers only" /><ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" /><ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator1" /></td></tr></table>
<asp:GridView ID="gvCallBack" runat="server" OnRowDeleting="gvCallBack_RowDeleting"><Columns><asp:CommandField ShowDeleteButton="true" /></Columns></asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</td></tr></table>
</form>
</body>
</html>
