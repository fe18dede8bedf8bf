<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebApplication1._Default" %>
<%@ Register Assembly="Rendavan" Namespace="Rendavan" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>WebApplication1</title>
    <script type="text/javascript" src="/javascript/jquery/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <cc1:AutoPosition ID="AutoPosition1" runat="server" />
        <asp:GridView ID="GridView1" runat="server" />
        <cc1:DataPager ID="DataPager1" runat="server" PageSize="10" OnPagingChanged="DataPager1_PagingChanged" />
    </form>
</body>
</html>
