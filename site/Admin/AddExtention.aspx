<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_AddExtention" Title="Update Extension" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Extension No</td><td><asp:DropDownList ID="Extention_No" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" /></td></tr>
        <tr><td>From Top</td><td><asp:TextBox ID="From_Top" runat="server" /></td></tr>
        <tr><td>From Left</td><td><asp:TextBox ID="From_Left" runat="server" /></td></tr>
        <tr><td>Alternate No</td><td><asp:TextBox ID="Alternate_No" runat="server" /></td></tr>
    </table>
    <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" OnClick="imgBtnCancel_Click" />
    <asp:Label ID="lblAddRight" runat="server" Visible="false" />
    <asp:Label ID="lblEditRight" runat="server" Visible="false" />
    <asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
