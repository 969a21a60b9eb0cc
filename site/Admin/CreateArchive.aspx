<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="CreateArchive" Title="Create Archive" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Process</td><td><asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" /></td></tr>
        <tr><td>Campaign</td><td><asp:DropDownList ID="sCampaign_Name" runat="server" /></td></tr>
        <tr><td>File Id</td><td><asp:TextBox ID="File_Id" runat="server" /> To <asp:TextBox ID="File_Id_To" runat="server" /></td></tr>
    </table>
    <asp:ImageButton ID="imgBtnSearch" runat="server" AlternateText="Search" OnClick="imgBtnSearch_Click" />
    <asp:GridView ID="gvFileName" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate>Archive <asp:CheckBox ID="chkSelectAllForArchive" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForArchive_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="Archive" runat="server" ToolTip='<%# Eval("File_Id") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <HeaderTemplate>Delete <asp:CheckBox ID="chkDeleteAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkDeleteAll_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="isDelete" runat="server" ToolTip='<%# Eval("File_Id") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <HeaderTemplate>Unmark <asp:CheckBox ID="chkUnmark" runat="server" AutoPostBack="true" OnCheckedChanged="chkUnmark_CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="isUnmark" runat="server" ToolTip='<%# Eval("File_Id") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="File_Id" HeaderText="File Id" />
            <asp:BoundField DataField="File_Name" HeaderText="File Name" />
            <asp:BoundField DataField="Total" HeaderText="Total" />
            <asp:BoundField DataField="DialedNumber" HeaderText="Dialed" />
            <asp:BoundField DataField="AgentDisposed" HeaderText="Agent Disposed" />
            <asp:BoundField DataField="SystemDisposed" HeaderText="System Disposed" />
            <asp:BoundField DataField="NotDialed" HeaderText="Not Dialed" />
            <asp:BoundField DataField="FreshNumber" HeaderText="Fresh" />
            <asp:BoundField DataField="Resheduled" HeaderText="Rescheduled" />
            <asp:BoundField DataField="CallAgain" HeaderText="Call Again" />
        </Columns>
    </asp:GridView>
    <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Process" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
    <asp:Panel ID="pnlPassword" runat="server">
        Admin Password <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
        <asp:Button ID="btnOk" runat="server" Text="OK" OnClick="btnOk_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="imgBtnSave" PopupControlID="pnlPassword" CancelControlID="btnCancel" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
