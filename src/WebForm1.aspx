<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm1.aspx.cs" Inherits="WebApplication4.WebForm1" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>WebForm1</title>
    <script type="text/javascript">
        // Fills DropDownList1 with the names in the table that Process.ashx returns.
        function cityResult() {
            var xhr = new XMLHttpRequest();
            xhr.open("GET", "Process.ashx", true);
            xhr.onreadystatechange = function () {
                if (xhr.readyState == 4 && xhr.status == 200) {
                    var list = document.getElementById("DropDownList1");
                    var cells = xhr.responseXML.getElementsByTagName("td");
                    list.options.length = 0;
                    for (var i = 0; i < cells.length; i++) {
                        list.options.add(new Option(cells[i].textContent, cells[i].textContent));
                    }
                }
            };
            xhr.send(null);
        }
        // Puts the chosen name into TextBox1.
        function getData() {
            var list = document.getElementById("DropDownList1");
            if (list.selectedIndex >= 0) {
                document.getElementById("TextBox1").value = list.options[list.selectedIndex].text;
            }
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        <asp:DropDownList ID="DropDownList1" runat="server"></asp:DropDownList>
    </form>
</body>
</html>
