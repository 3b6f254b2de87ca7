<%@ Page Language="C#" Inherits="Article_Default" %>
