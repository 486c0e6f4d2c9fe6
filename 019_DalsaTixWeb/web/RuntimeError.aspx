<%@ Page Language="C#" AutoEventWireup="true" Inherits="DalsaTix.Web.RuntimeError" %>
<!DOCTYPE html>
<html>
<head>
    <title>Error</title>
</head>
<body>
    <form id="ShowRequestTerminated" runat="server">
        <p>The request was terminated because of an error.</p>
    </form>
</body>
</html>
