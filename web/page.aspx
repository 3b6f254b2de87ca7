<%@ Page Language="C#" Inherits="Page" %>
