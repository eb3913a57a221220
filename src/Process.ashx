<%@ WebHandler Language="C#" CodeBehind="Process.ashx.cs" Class="WebApplication4.Process" %>
