<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="TrunkMonitoring" Title="Trunk Monitoring" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr><td>Trunk Group</td><td><asp:DropDownList ID="Trunk_Group" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Process</td><td><asp:ListBox ID="Process_Name" runat="server" SelectionMode="Multiple" Rows="5" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" AutoPostBack="true"></asp:ListBox></td></tr>
        <tr><td>Campaign</td><td><asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" Rows="5"></asp:ListBox></td></tr>
        <tr><td>PRI No</td><td><asp:TextBox ID="PRI_No_From" runat="server" /> <asp:TextBox ID="PRI_No_To" runat="server" /></td></tr>
        <tr><td>Extension</td><td><asp:TextBox ID="Extention_No_From" runat="server" /> <asp:TextBox ID="Extention_No_To" runat="server" /></td></tr>
        <tr><td>Call Status</td><td><asp:DropDownList ID="Call_Status" runat="server"><asp:ListItem Value="" Text="All" /><asp:ListItem>Connected</asp:ListItem><asp:ListItem>Ringing</asp:ListItem><asp:ListItem>Idle</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>DID No</td><td><asp:TextBox ID="DID_No" runat="server" /></td></tr>
        <tr><td>Caller Id</td><td><asp:TextBox ID="Caller_Id" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /> <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    <asp:Label ID="lblMessage" runat="server" /><asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
