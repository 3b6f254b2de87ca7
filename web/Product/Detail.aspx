<%@ Page Language="C#" Inherits="Product_Detail" %>
