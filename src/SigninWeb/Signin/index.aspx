<%@ Page Language="C#" AutoEventWireup="true" Inherits="BralaRia.WebSite.Signin.index" %>
