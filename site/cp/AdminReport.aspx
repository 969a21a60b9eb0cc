<%@ Page Language="C#" MasterPageFile="~/cp/ReportMasterPage.master" Inherits="cp_AdminReport" Title="Admin Report" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
    <table>
        <tr><td>Process</td><td><asp:DropDownList ID="Process_Name" runat="server" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" AutoPostBack="true"></asp:DropDownList></td></tr>
        <tr><td>Saved Report</td><td><asp:DropDownList ID="Report_Name" runat="server" OnSelectedIndexChanged="ddlReportName_SelectedIndexChanged" AutoPostBack="true"></asp:DropDownList></td></tr>
        <tr><td>Campaign</td><td><asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" Rows="5" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" AutoPostBack="true"></asp:ListBox></td></tr>
        <tr><td>File</td><td><asp:ListBox ID="File_Name" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
        <tr><td>Call Status</td><td><asp:ListBox ID="Call_Status" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
        <tr><td>Last Disposition</td><td><asp:DropDownList ID="Last_Disposition" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Hangup Cause</td><td><asp:ListBox ID="lstHangup_Cause" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
        <tr><td>Branch</td><td><asp:DropDownList ID="Branch_Name" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Agent</td><td><asp:DropDownList ID="Agent_Name" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Team Leader</td><td><asp:DropDownList ID="ddlTLOperator" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem Value="&lt;&gt;" Text="&lt;&gt;" /></asp:DropDownList> <asp:DropDownList ID="Team_Leader" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Group</td><td><asp:DropDownList ID="Group_Name" runat="server"></asp:DropDownList></td></tr>
        <tr><td>From</td><td><asp:TextBox ID="Start_Time" runat="server" /></td></tr>
        <tr><td>Master Fields</td><td><asp:PlaceHolder ID="PlaceHolder_Master" runat="server" /></td></tr>
        <tr><td>Log Fields</td><td><asp:PlaceHolder ID="PlaceHolder_Log" runat="server" /></td></tr>
        <tr><td>Report Type</td><td><asp:RadioButtonList ID="rdoReportType" runat="server" RepeatDirection="Horizontal" OnSelectedIndexChanged="rdoReportType_SelectedIndexChanged" AutoPostBack="true"><asp:ListItem Selected="True">Call Log</asp:ListItem><asp:ListItem>PBX Call Log</asp:ListItem><asp:ListItem>Send SMS</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr><td>Report Option</td><td><asp:RadioButtonList ID="rdoReportOption" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">All Calls</asp:ListItem><asp:ListItem>Last Call</asp:ListItem></asp:RadioButtonList> <asp:RadioButtonList ID="rbDisposed" runat="server" RepeatDirection="Horizontal"><asp:ListItem>Agent</asp:ListItem><asp:ListItem>System</asp:ListItem><asp:ListItem Selected="True">All</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr><td>Fields</td><td><asp:CheckBoxList ID="rdoReportFields" runat="server" RepeatColumns="4"><asp:ListItem Value="[Master_Id]" Text="Master Id" /><asp:ListItem Value="[Phone_No]" Text="Phone No" /><asp:ListItem Value="[Branch_Name]" Text="Branch Name" /><asp:ListItem Value="[SAN_InsertDate]" Text="SAN InsertDate" /><asp:ListItem Value="[SAN_FileName]" Text="SAN FileName" /><asp:ListItem Value="[Campaign_Name]" Text="Campaign Name" /><asp:ListItem Value="[File_Name]" Text="File Name" /><asp:ListItem Value="[Dialed]" Text="Dialed" /><asp:ListItem Value="[Disposition]" Text="Disposition" /><asp:ListItem Value="[Call_Again_Time]" Text="Call Again Time" /><asp:ListItem Value="[Last_Call_Time]" Text="Last Call Time" /><asp:ListItem Value="[No_Of_Attempts]" Text="No Of Attempts" /><asp:ListItem Value="[Do_Not_Call]" Text="Do Not Call" /><asp:ListItem Value="[Agent_Name]" Text="Agent Name" /><asp:ListItem Value="[Extention_No]" Text="Extention No" /><asp:ListItem Value="[Start_Time]" Text="Start Time" /><asp:ListItem Value="[End_Time]" Text="End Time" /><asp:ListItem Value="[Duration]" Text="Duration" /><asp:ListItem Value="[CallType]" Text="CallType" /><asp:ListItem Value="[CallStatus]" Text="CallStatus" /><asp:ListItem Value="[Unique_Id]" Text="Unique Id" /><asp:ListItem Value="[Call_Connected]" Text="Call Connected" /><asp:ListItem Value="[isAlternateNo]" Text="isAlternateNo" /><asp:ListItem Value="[HangupCause_Code]" Text="HangupCause Code" /><asp:ListItem Value="[DID_No]" Text="DID No" /><asp:ListItem Value="[LastIVRDigits]" Text="LastIVRDigits" /></asp:CheckBoxList></td></tr>
        <tr><td>Records Per Page</td><td><asp:TextBox ID="txtRecordPerPage" runat="server" Text="100" /></td></tr>
        <tr><td>Report To</td><td><asp:RadioButtonList ID="ReportTo" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">Screen</asp:ListItem><asp:ListItem>Excel</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr><td>SMS Template</td><td><asp:DropDownList ID="SMS_Template" runat="server" Enabled="false" OnSelectedIndexChanged="SMS_Template_SelectedIndexChanged" AutoPostBack="true"></asp:DropDownList> <asp:Label ID="lblmsg" runat="server" /></td></tr>
    </table>
    <asp:ImageButton ID="imgBtnSearch" runat="server" AlternateText="Search" OnClick="imgBtnSearch_Click" /> <asp:Label ID="lblMessage" runat="server" /> <asp:Label ID="lblByMasterField" runat="server" Visible="false" Text="False" /> <asp:Label ID="lblCampaign_Unique" runat="server" Visible="false" Text="False" /> <asp:Label ID="lblWith_Call_Recording" runat="server" Visible="false" Text="False" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
