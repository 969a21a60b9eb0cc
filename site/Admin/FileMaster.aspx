<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="FileMaster" Title="File Master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:RadioButtonList ID="File_Options" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="File_Options_SelectedIndexChanged">
                <asp:ListItem Selected="True">Campaign Wise</asp:ListItem>
                <asp:ListItem>File Wise</asp:ListItem>
            </asp:RadioButtonList>
            <asp:MultiView ID="MultiView1" runat="server" ActiveViewIndex="0">
                <asp:View ID="View1" runat="server">
                    <asp:Panel ID="Panel1" runat="server">
                        <table>
                            <tr>
                                <td>Process</td>
                                <td><asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
                                    <asp:ImageButton ID="imgBtnProcessName" runat="server" AlternateText="Process Master" CausesValidation="false" OnClick="imgBtnProcessName_Click" />
                                    <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="Process_Name" ValueToCompare="--Select--" Operator="NotEqual" ErrorMessage="Select the process" /></td>
                            </tr>
                            <tr>
                                <td>Campaign</td>
                                <td><asp:DropDownList ID="sCampaign_Name" runat="server" />
                                    <asp:ImageButton ID="imgBtnCampaign" runat="server" AlternateText="Campaign Master" CausesValidation="false" OnClick="imgBtnCampaign_Click" />
                                    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="sCampaign_Name" ValueToCompare="0" Operator="NotEqual" ErrorMessage="Select the campaign" />
                                    <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" /></td>
                            </tr>
                            <tr><td>File Id</td><td><asp:TextBox ID="File_Id" runat="server" /> To <asp:TextBox ID="File_Id_To" runat="server" /></td></tr>
                            <tr><td>File Name</td><td><asp:TextBox ID="File_Name" runat="server" /></td></tr>
                            <tr>
                                <td>Status</td>
                                <td><asp:RadioButtonList ID="File_Status" runat="server" RepeatDirection="Horizontal">
                                    <asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Active</asp:ListItem><asp:ListItem>Inactive</asp:ListItem>
                                </asp:RadioButtonList></td>
                            </tr>
                        </table>
                        <asp:ImageButton ID="imgBtnSearch" runat="server" AlternateText="Search" OnClick="imgBtnSearch_Click" />
                        <asp:GridView ID="gvFileName" runat="server" AutoGenerateColumns="false">
                            <Columns>
                                <asp:TemplateField>
                                    <HeaderTemplate>Active <asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate>
                                    <ItemTemplate><asp:CheckBox ID="isActive" runat="server" Checked='<%# Eval("IsActive") %>' ToolTip='<%# Eval("File_Name") %>' /></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField>
                                    <HeaderTemplate>Delete <asp:CheckBox ID="chkSelectAllForDelete" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAllForDelete_CheckedChanged" /></HeaderTemplate>
                                    <ItemTemplate><asp:CheckBox ID="Mark_For_Deletion" runat="server" /></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Priority">
                                    <ItemTemplate><asp:TextBox ID="File_Priority" runat="server" Text='<%# Eval("File_Priority") %>' Width="40" /></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="File_Id" HeaderText="File Id" />
                                <asp:BoundField DataField="File_Name" HeaderText="File Name" />
                                <asp:BoundField DataField="Total" HeaderText="Total" />
                                <asp:BoundField DataField="DialedNumber" HeaderText="Dialed" />
                                <asp:BoundField DataField="DND" HeaderText="DND" />
                                <asp:BoundField DataField="AgentDisposed" HeaderText="Agent Disposed" />
                                <asp:BoundField DataField="SystemDisposed" HeaderText="System Disposed" />
                                <asp:BoundField DataField="NotDialed" HeaderText="Not Dialed" />
                                <asp:BoundField DataField="FreshNumber" HeaderText="Fresh" />
                                <asp:BoundField DataField="Resheduled" HeaderText="Rescheduled" />
                                <asp:BoundField DataField="CallAgain" HeaderText="Call Again" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </asp:View>
                <asp:View ID="View2" runat="server">
                    <asp:Panel ID="Panel2" runat="server">
                        <table>
                            <tr>
                                <td>Process</td>
                                <td><asp:DropDownList ID="DdlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlProcess_SelectedIndexChanged" />
                                    <asp:CompareValidator ID="CompareValidator3" runat="server" ControlToValidate="DdlProcess" ValueToCompare="--Select--" Operator="NotEqual" ErrorMessage="Select the process" /></td>
                            </tr>
                            <tr>
                                <td>File</td>
                                <td><asp:DropDownList ID="DdlFileName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlFileName_SelectedIndexChanged" />
                                    <asp:CompareValidator ID="CompareValidator4" runat="server" ControlToValidate="DdlFileName" ValueToCompare="0" Operator="NotEqual" ErrorMessage="Select the file" />
                                    <ajaxToolkit:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator4" /></td>
                            </tr>
                        </table>
                        <asp:GridView ID="GridView1" runat="server" />
                    </asp:Panel>
                </asp:View>
            </asp:MultiView>
            <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
            <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" CausesValidation="false" OnClick="imgBtnCancel_Click" />
            <asp:Label ID="lblAddRight" runat="server" Visible="false" />
            <asp:Label ID="lblEditRight" runat="server" Visible="false" />
            <asp:Label ID="lblDelRight" runat="server" Visible="false" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
