<%@ Page Language="C#" Inherits="_Default" %>
<html>
<head runat="server"><title></title></head>
<body>
    <table width="100%">
        <tr><td><iframe name="menu" src="<%= sPageName %>" width="100%" height="800" frameborder="0"></iframe></td></tr>
        <tr><td><iframe name="footer" src="Footer.aspx" width="100%" height="40" frameborder="0"></iframe></td></tr>
    </table>
</body>
</html>
