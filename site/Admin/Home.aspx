<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Title="Home" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>Welcome. Choose a form from the menu.</p>
</asp:Content>
