<%@ Page Language="C#" Title="Session Ended" %>
<html>
<head runat="server"><title>Session Ended</title></head>
<body>
    <p>You are not signed in, or your session has ended.</p>
    <p><a href="../Login.aspx" target="_top">Sign in</a></p>
</body>
</html>
