<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_FileReports" Title="File Reports" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Process</td><td><asp:DropDownList ID="Process_Name" runat="server" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" AutoPostBack="true"></asp:DropDownList></td></tr>
        <tr><td>Campaign</td><td><asp:ListBox ID="sCampaign_Name" runat="server" SelectionMode="Multiple" Rows="5" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" AutoPostBack="true"></asp:ListBox></td></tr>
        <tr><td>File</td><td><asp:ListBox ID="File_Name" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
        <tr><td>Inserted From</td><td><asp:DropDownList ID="ddlFromDate" runat="server"><asp:ListItem Value="&gt;=" Text="&gt;=" /><asp:ListItem Value="&gt;" Text="&gt;" /></asp:DropDownList> <asp:TextBox ID="From_Date" runat="server" /> <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="From_Date" Format="dd/MM/yyyy" /></td></tr>
        <tr><td>Inserted To</td><td><asp:DropDownList ID="DdlToDate" runat="server"><asp:ListItem Value="&lt;=" Text="&lt;=" /><asp:ListItem Value="&lt;" Text="&lt;" /></asp:DropDownList> <asp:TextBox ID="To_Date" runat="server" /> <ajaxToolkit:CalendarExtender ID="Calendarextender2" runat="server" TargetControlID="To_Date" Format="dd/MM/yyyy" /></td></tr>
        <tr><td>Status</td><td><asp:RadioButtonList ID="File_Status" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem></asp:RadioButtonList></td></tr>
        <tr><td>Report Type</td><td><asp:RadioButtonList ID="ReportType" runat="server" RepeatDirection="Vertical"><asp:ListItem Selected="True">File Summary</asp:ListItem><asp:ListItem>File Date Wise Summary</asp:ListItem><asp:ListItem>File Status Summary</asp:ListItem><asp:ListItem>File Details</asp:ListItem><asp:ListItem>File Call Details</asp:ListItem></asp:RadioButtonList></td></tr>
    </table>
    <asp:ImageButton ID="imgBtnSearch" runat="server" AlternateText="Search" OnClick="imgBtnSearch_Click" /><asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
