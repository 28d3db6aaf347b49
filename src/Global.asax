<%@ Application Inherits="LANRENEX.MvcApplication" %>
