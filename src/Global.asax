<%@ Application Inherits="AddressBook_mvc3_jQuery.MvcApplication" Language="C#" %>
