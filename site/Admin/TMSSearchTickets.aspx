<%@ Page Language="C#" Inherits="TMSSearchTickets" Title="Search Tickets" %>
<html>
<head id="Head" runat="server"><title>Search Tickets</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Image ID="Company_Logo" runat="server" /> <asp:LoginName ID="LoginName1" runat="server" /> <asp:Label ID="lblSoftwareVersion" runat="server" /> <asp:LoginStatus ID="LoginStatus2" runat="server" LogoutAction="Redirect" LogoutPageUrl="~/TMS/TMSLogin.aspx?Action=logout" OnLoggingOut="LoginStatus2_LoggingOut" />
<table><tr><td>Ticket Id</td><td><asp:TextBox ID="Ticket_Id" runat="server" /></td><td>Customer Id</td><td><asp:TextBox ID="Customer_id" runat="server" /></td><td>Phone No</td><td><asp:TextBox ID="Phone_No" runat="server" /></td></tr><tr><td>From</td><td><asp:TextBox ID="Start_Date" runat="server" /></td><td>To</td><td><asp:TextBox ID="Start_Date_to" runat="server" /></td></tr><tr><td>Status</td><td><asp:DropDownList ID="Ticket_Status" runat="server"></asp:DropDownList></td><td>Priority</td><td><asp:DropDownList ID="Ticket_Priority" runat="server"></asp:DropDownList></td><td>Queue</td><td><asp:DropDownList ID="Ticket_Queue" runat="server"></asp:DropDownList></td><td>Agent</td><td><asp:DropDownList ID="Agent_Name" runat="server"></asp:DropDownList></td></tr><tr><td>Closed</td><td><asp:RadioButtonList ID="rdoClosed" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList></td><td>Locked</td><td><asp:RadioButtonList ID="rdoLocked" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList></td><td>Assigned</td><td><asp:RadioButtonList ID="rdoAssigned" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Yes</asp:ListItem><asp:ListItem>No</asp:ListItem></asp:RadioButtonList></td></tr></table>
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" ForeColor="Red" /></div>
<asp:GridView ID="gvSearchResult" runat="server" />
<asp:HyperLink ID="HyperLink4" runat="server" Target="_blank" />
</form>
</body>
</html>
