<%@ Application Language="C#" Inherits="CityServer.API.Global" %>
