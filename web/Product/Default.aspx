<%@ Page Language="C#" Inherits="Product_Default" %>
