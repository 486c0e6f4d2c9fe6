<%@ Application Language="C#" Inherits="DalsaTix.Web.Global" %>
