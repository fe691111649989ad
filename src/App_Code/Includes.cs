/*
 * Base classes for two user controls, one a titled toolbar and the other a date picker whose Fecha
 * is null when its text does not parse.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public class Includes_Toolbar : UserControl
{
    public string Titulo { get; set; }
}

public class Includes_DatePickerJQ : UserControl
{
    protected TextBox txtFecha;

    public DateTime? Fecha
    {
        get
        {
            DateTime fecha;
            return DateTime.TryParse(txtFecha.Text, out fecha) ? fecha : (DateTime?)null;
        }
    }
}
