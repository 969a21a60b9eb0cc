<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_AgentBreakMaster" Title="Agent Break Master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
        <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Predefined Number">
            <ContentTemplate>
                <table>
                    <tr><td>Name</td><td><asp:TextBox ID="Emergency_Name" runat="server" MaxLength="50" /></td></tr>
                    <tr><td>Phone No</td><td><asp:TextBox ID="Phone_No" runat="server" MaxLength="16" /></td></tr>
                </table>
                <table>
                    <tr>
                        <td><asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" OnClick="imgBtnAdd_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" OnClick="imgBtnDelete_Click" OnClientClick="return confirm('Delete this record?');" /></td>
                        <td><asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" OnClick="imgBtnFirst_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" OnClick="imgBtnPrevious_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" OnClick="imgBtnNext_Click" /></td>
                        <td><asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" OnClick="imgBtnLast_Click" /></td>
                    </tr>
                </table>
                <asp:Label ID="lblMode" runat="server" Text="Edit" Visible="false" />
                <asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" />
                <asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" />
                <asp:Label ID="lblBreakId" runat="server" Visible="false" />
                <asp:Label ID="lblAddRight" runat="server" Visible="false" />
                <asp:Label ID="lblEditRight" runat="server" Visible="false" />
                <asp:Label ID="lblDelRight" runat="server" Visible="false" />
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText="Search">
            <ContentTemplate>
                <table>
                    <tr>
                        <td><asp:DropDownList ID="ddSearch" runat="server">
                            <asp:ListItem>--Select--</asp:ListItem>
                            <asp:ListItem Value="sPredefined_Name">Name</asp:ListItem>
                            <asp:ListItem Value="sPhone_No">Phone No</asp:ListItem>
                        </asp:DropDownList></td>
                        <td><asp:DropDownList ID="Search_Opr1" runat="server">
                            <asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem>
                            <asp:ListItem Value="&gt;" Text="&gt;" /><asp:ListItem Value="&lt;" Text="&lt;" />
                        </asp:DropDownList></td>
                        <td><asp:TextBox ID="txtSearch" runat="server" /></td>
                    </tr>
                    <tr>
                        <td><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
                            <asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem>
                        </asp:RadioButtonList></td>
                    </tr>
                    <tr>
                        <td><asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged">
                            <asp:ListItem>--Select--</asp:ListItem>
                            <asp:ListItem Value="sPredefined_Name">Name</asp:ListItem>
                            <asp:ListItem Value="sPhone_No">Phone No</asp:ListItem>
                        </asp:DropDownList></td>
                        <td><asp:DropDownList ID="Search_Opr2" runat="server">
                            <asp:ListItem>=</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem><asp:ListItem>Like</asp:ListItem>
                            <asp:ListItem Value="&gt;" Text="&gt;" /><asp:ListItem Value="&lt;" Text="&lt;" />
                        </asp:DropDownList></td>
                        <td><asp:TextBox ID="txtSearch1" runat="server" />
                            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" ErrorMessage="Search value required" Enabled="false" /></td>
                    </tr>
                </table>
                <asp:Button ID="BtnSearch" runat="server" Text="Search" OnClick="BtnSearch_Click" />
                <asp:ImageButton ID="printExcel" runat="server" AlternateText="Excel" OnClick="printExcel_Click" />
                <asp:ImageButton ID="printWord" runat="server" AlternateText="Word" OnClick="printWord_Click" />
                <asp:ImageButton ID="printButton" runat="server" AlternateText="Print" OnClick="printButton_Click" />
                <asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand">
                    <Columns><asp:ButtonColumn CommandName="Edit" Text="Open" /></Columns>
                </asp:DataGrid>
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
</asp:Content>
