<%@ Page Language="C#" Inherits="SOS" Title="SOS" %>
<html>
<head runat="server"><title>SOS</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <asp:HiddenField ID="CallerId" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <div id="sosArea" style="position:relative"></div>
        <script type="text/javascript">
            // Places each extension's state image at its position; a click dials the extension.
            function loadExtensions() {
                PageMethods.GetExtensionDetail('', function (json) {
                    var area = document.getElementById('sosArea');
                    area.innerHTML = '';
                    var list = json ? JSON.parse(json) : [];
                    for (var i = 0; i < list.length; i++) {
                        var image = document.createElement('img');
                        image.src = 'images/' + list[i].ImageSrc;
                        image.title = list[i].ExtentionNo;
                        image.style.position = 'absolute';
                        image.style.top = list[i].FromTop + 'px';
                        image.style.left = list[i].FromLeft + 'px';
                        image.onclick = (function (extension) {
                            return function () { PageMethods.DialExt(extension, function (result) { alert(result); }); };
                        })(list[i].ExtentionNo);
                        area.appendChild(image);
                    }
                });
            }
            window.onload = function () { loadExtensions(); setInterval(loadExtensions, 5000); };
        </script>
    </form>
</body>
</html>
