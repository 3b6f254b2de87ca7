<%@ Page Language="C#" Inherits="Article_Detail" %>
