<%@ Page Language="C#" Title="Ticket Management" %>
<html>
<head runat="server"><title>Ticket Management</title></head>
<body>
    <p><a href="../Admin/TMSSearchTickets.aspx">Search Tickets</a></p>
    <p><a href="TMSLogin.aspx?Action=logout">Sign Out</a></p>
</body>
</html>
