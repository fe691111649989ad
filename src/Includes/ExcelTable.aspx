<%@ Page Language="C#" %>
<%@ Import Namespace="RALVAVEX.GRSalas.BC" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Extensions" %>
<script runat="server">
    // Sends the list that the export left in session as an Excel file (an HTML table).
    protected void Page_Load(object sender, EventArgs e)
    {
        if (EnumReport.Report.ReservaToExcel.Equals(Session["Report"]))
        {
            Response.ContentType = "application/vnd.ms-excel";
            Response.ContentEncoding = Encoding.UTF8;
            Response.AddHeader("Content-Disposition", "attachment; filename=Reservas.xls");
            Response.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">");
            Response.Write(((List<ReservaExcel>)Session["__dataToExportToExcel__"]).ToHtmlTable());
            Response.End();
        }
    }
</script>
