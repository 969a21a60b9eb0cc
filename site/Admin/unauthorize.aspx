<%@ Page Language="C#" Title="Not Authorised" %>
<html>
<head runat="server"><title>Not Authorised</title></head>
<body>
    <p>You are not authorised to open this page.</p>
    <p><a href="../Login.aspx">Sign in</a></p>
</body>
</html>
