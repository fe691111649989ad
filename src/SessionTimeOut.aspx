<%@ Page Language="C#" %>
<html>
<head><title>Sesión caducada</title></head>
<body>
    <p>La sesión ha caducado.</p>
    <a href="Default.aspx">Volver a entrar</a>
</body>
</html>
