/*
 * Exports room reservations to Excel for an optional date range. Page_PreInit picks the theme and
 * master page, and Page_Load sends new sessions to the timeout page before anything else runs.
 * Excel_Click builds the date range and calls GenerarExcelReservas, which uses GetReservasExcel to
 * turn each reservation occurrence into one flat ReservaExcel row read from the LINQ to SQL
 * tables. The rows go into session under "__dataToExportToExcel__" and the report kind under
 * "Report", and only then is the Includes/ExcelTable.aspx popup script registered. Salir_Click
 * either closes the parent modal or clears "ListadoUsuario" and returns to Default.aspx.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using RALVAVEX.GRSalas.BC;
using RALVAVEX_GRSalas.UI;
using System.Collections.Generic;
using System.IO;
using Extensions;
using System.Data.Linq.SqlClient;


public partial class ExportarDatos : PageBase
{
    protected Includes_Toolbar ToolbarBusqueda;
    /// <summary>
    /// Date pickers whose Fecha may be null; a null value leaves that side of the export range
    /// open.
    /// </summary>
    protected Includes_DatePickerJQ dpFechaInicio;
    protected Includes_DatePickerJQ dpFechaFin;

    protected void Page_PreInit(object sender, EventArgs e)
    {
        // The "theme" app setting must exist, because calling ToString on a missing key throws
        // before the page can render.
        Theme = System.Configuration.ConfigurationManager.AppSettings["theme"].ToString();

        // IndexOf must be greater than 0, so a token found at the very start of the user agent
        // does not count; for matching agents, control adapters are cleared so controls render
        // without their browser-specific adapters.
        if (Request.UserAgent.IndexOf("AppleWebKit") > 0 || Request.UserAgent.IndexOf("Unknown") > 0 || Request.UserAgent.IndexOf("Chrome") > 0)
        {
            Request.Browser.Adapters.Clear();
        }

        if (Request.Params["TipoBusqueda"] != null)
        {
            // "lista" means the page is shown inside a modal, as Salir_Click assumes, so it uses
            // the empty master; any other value, or none, uses the full master.
            if (Request.Params["TipoBusqueda"].ToString() == "lista")
            {
                Page.MasterPageFile = "~/MasterPageEmpty.master";
            }
            else
            {
                Page.MasterPageFile = "~/MasterPage.master";
            }
        }
        else
        {
            Page.MasterPageFile = "~/MasterPage.master";
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the response by default, so CompruebaUsuario and
        // EstablecerApariencia never run for a new session.
        if (Session.IsNewSession) Response.Redirect("SessionTimeOut.aspx");
        CompruebaUsuario();
        EstablecerApariencia();
    }

    private void EstablecerApariencia()
    {
        // The page title and the toolbar title use the same localized "Exportar" text.
        this.Page.Title = rmGlobal("Exportar");
        this.ToolbarBusqueda.Titulo = rmGlobal("Exportar");
    }

    protected void Salir_Click(object sender, EventArgs e)
    {
        // When TipoBusqueda is present the page lives in a modal, so the registered startup script
        // closes it through jQuery in the parent window instead of navigating away.
        if (Request.Params["TipoBusqueda"] != null)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            sw.WriteLine("<script>");
            sw.WriteLine("window.parent.$.modal.close();");
            sw.WriteLine("</script>");
            if (!(this.Page.ClientScript.IsClientScriptBlockRegistered("ScriptActualizaTareas")))
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), this.ClientID + "ScriptActualizaTareas", sw.ToString(), false);
            }
        }
        else
        {
            // In the standalone page, the stored user list is dropped before going back to the
            // home page.
            Session.Remove("ListadoUsuario");
            Response.Redirect("Default.aspx");
        }
    }

    protected void Excel_Click(object sender, EventArgs e)
    {
        // These defaults make an empty picker unbounded: with only an end date set, every
        // occurrence from 1900 up to that end, inclusive, is exported.
        DateTime fechaInicio = new DateTime(1900, 1, 1);
        DateTime fechaFin = DateTime.MaxValue;

        //FECHAS
        if (dpFechaInicio.Fecha != null)
            fechaInicio = (DateTime)dpFechaInicio.Fecha;
        if (dpFechaFin.Fecha != null)
            fechaFin = (DateTime)dpFechaFin.Fecha;

        //GENERO EXCEL
        GenerarExcelReservas(fechaInicio, fechaFin);
        //GENERO SESION
        EnumReport.Report report = EnumReport.Report.ReservaToExcel;
        // Session.Add overwrites an existing "Report" entry, so each export replaces the previous
        // report kind.
        Session.Add("Report", report);

        //ABRO POP UP
        string sURL = "window.open('Includes/ExcelTable.aspx', 'ExcelTable', 'titlebar=yes,status=yes, resizable=yes,scrollbars=yes,top=1000,left=1000, menubar=yes, height=50px,width=50px,target=_blank')";
        // ABRO WINDOWS
        ScriptManager.RegisterClientScriptBlock(this.Page, this.Page.GetType(), "key1", sURL, true);
    }



    /// <summary>
    /// Repeated exports overwrite this session entry, so only the latest result list is kept.
    /// </summary>
    private void GenerarExcelReservas(DateTime fechaInicio, DateTime fechaFin)
    {
        List<ReservaExcel> reservas = GetReservasExcel(fechaInicio, fechaFin);
        Session.Add("__dataToExportToExcel__", reservas);
    }

    /// <summary>
    /// Builds one row per RESERVA_REPETICION whose FECHA lies within the range, both ends included.
    /// Each row runs separate First lookups for the reservation, room, building and time zone, and
    /// First throws InvalidOperationException when a referenced row is missing. It also runs one
    /// query per attendee set, one per resource set and one per resource type.
    /// </summary>
    private List<ReservaExcel> GetReservasExcel(DateTime fechaInicio, DateTime fechaFin)
    {
        List<ReservaExcel> listaReservasExcel = new List<ReservaExcel>();
        ReservaExcel reservaExcel = null;
        DataLinqDataContext dataLinqDataContext = new DataLinqDataContext(ConfigurationManager.ConnectionStrings["conex"].ToString());

        List<RESERVA_REPETICION> listaRepeticionReserva = dataLinqDataContext.RESERVA_REPETICION
            .Where(x => x.FECHA >= fechaInicio && x.FECHA <= fechaFin).ToList();

        RALVAVEX.GRSalas.BC.WSRalvavexBuscador.WsPais[] listaPaisesBuscador = null;

        // Country names come from a cached array in session; when it is absent, SacoPais returns
        // "NO INDICADO" for every row.
        if (GetSessionObject("PAISES_SESION") != null)
        {
            listaPaisesBuscador = (RALVAVEX.GRSalas.BC.WSRalvavexBuscador.WsPais[])GetSessionObject("PAISES_SESION");
        }

        foreach (RESERVA_REPETICION registroRepeticionReserva in listaRepeticionReserva)
        {
            RESERVA registroReserva = dataLinqDataContext.RESERVA.First(x => x.ID_RESERVA == registroRepeticionReserva.ID_RESERVA);
            SALA registroSala = dataLinqDataContext.SALA.First(x => x.ID_SALA == registroRepeticionReserva.ID_SALA);
            EDIFICIO registroEdificio = dataLinqDataContext.EDIFICIO.First(x => x.ID_EDIFICIO == registroSala.ID_EDIFICIO);
            TIME_ZONE registroTimeZone = dataLinqDataContext.TIME_ZONE.First(x => x.ID_TIME_ZONE == registroEdificio.ID_TIME_ZONE);
            // Both queries are deferred and only run when the loops below enumerate them.
            IQueryable<RESERVA_REPETICION_CONVOCATORIA_ASISTENTE> convocados = dataLinqDataContext.RESERVA_REPETICION_CONVOCATORIA_ASISTENTE.Where(x => x.ID_RESERVA == registroRepeticionReserva.ID_RESERVA && x.ID_REPETICION == registroRepeticionReserva.ID_REPETICION);
            IQueryable<RESERVA_REPETICION_TIPO_RECURSO> recursos = dataLinqDataContext.RESERVA_REPETICION_TIPO_RECURSO.Where(x => x.ID_RESERVA == registroRepeticionReserva.ID_RESERVA && x.ID_REPETICION == registroRepeticionReserva.ID_REPETICION);

            string fecha = registroRepeticionReserva.FECHA.ToShortDateString();
            string horaInicio = registroRepeticionReserva.HORA_INI.ToString();
            string horaFin = registroRepeticionReserva.HORA_FIN.ToString();
            string descripcionReserva = registroReserva.DESCRIPCION;
            string observacionesReserva = registroReserva.OBSERVACIONES != null ? registroReserva.OBSERVACIONES : string.Empty;
            // Line breaks become spaces so the notes stay in one cell; a "\r\n" pair turns into
            // two spaces.
            observacionesReserva = observacionesReserva.Replace("\n", " ").Replace("\r", " ");
            string pais = SacoPais(listaPaisesBuscador, registroEdificio.ID_PAIS);
            string edificio = registroEdificio.DESC_EDIFICIO;
            string direccion = registroEdificio.DIRECCION;
            string zonaHoraria = registroTimeZone.DESC_TIME_ZONE;
            string sala = registroSala.DESC_SALA;
            string ubicacionSala = registroSala.UBICACION;
            string tipoSala = registroSala.TIPO_SALA.ToString();
            string emailResponsable = registroSala.EMAIL_RESPONSABLE;
            string videoconferencia = registroSala.VIDEOCONFERENCIA ? "Sí" : "No";
            string audiovisual = registroSala.AUDIOVISUAL ? "Sí" : "No";
            string capacidad = registroSala.CAPACIDAD.ToString();
            string observacionesSala = registroSala.OBSERVACIONES;

            string convocadosReserva = string.Empty;
            foreach (var convocado in convocados)
            {
                // Each name is followed by "; ", so attendees A and B give "A; B; ", and no
                // attendees give an empty string.
                convocadosReserva += convocado.NOMBRE_ASISTENTE + "; ";
            }

            string recursosReserva = string.Empty;
            foreach (var recurso in recursos)
            {
                // Each resource row needs another query to get its type description, and First
                // throws if that type is missing.
                recursosReserva += dataLinqDataContext.TIPO_RECURSO.First(y => y.ID_TIPO_RECURSO == recurso.ID_TIPO_RECURSO).DESC_TIPO_RECURSO + "; ";
            }

            string nombreSolicitante = registroReserva.NOMBRE_SOLICITANTE;
            string emailSolicitante = registroReserva.EMAIL_SOLICITANTE;
            string nombrePeticionario = registroReserva.NOMBRE_PETICIONARIO;
            string emailPeticionario = registroReserva.EMAIL_PETICIONARIO;
            string usuarioCreadorReserva = registroReserva.USUARIO_CREADOR;
            string usuarioModificadorReserva = registroReserva.USUARIO_MODIFICACION;
            // A missing creation or modification date becomes an empty string, not a formatted
            // date.
            string fechaCreacionReserva = registroReserva.FECHA_CREACION == null ? "" : registroReserva.FECHA_CREACION.Value.ToShortDateString();
            string fechaModificacionReserva = registroReserva.FECHA_MODIFICACION == null ? "" : registroReserva.FECHA_MODIFICACION.Value.ToShortDateString();
            // Only more than one repetition counts as cyclic, so a count of 1 gives "No".
            string reservaCiclica = registroReserva.REPETICIONES > 1 && registroReserva.REPETICIONES != null ? "Si" : "No";
            string numeroRepeticiones = registroReserva.REPETICIONES.ToString();

            // The null checks turn missing text columns into empty strings; the two user fields
            // are copied as read.
            reservaExcel = new ReservaExcel()
            {
                Fecha = fecha != null ? fecha : string.Empty,
                HoraInicio = horaInicio != null ? horaInicio : string.Empty,
                HoraFin = horaFin != null ? horaFin : string.Empty,
                Descripcion = descripcionReserva != null ? descripcionReserva : string.Empty,
                Observaciones = observacionesReserva != null ? observacionesReserva : string.Empty,
                Pais = pais != null ? pais : string.Empty,
                Edificio = edificio != null ? edificio : string.Empty,
                Direccion = direccion != null ? direccion : string.Empty,
                ZonaHoraria = zonaHoraria != null ? zonaHoraria : string.Empty,
                Sala = sala != null ? sala : string.Empty,
                Ubicacion = ubicacionSala != null ? ubicacionSala : string.Empty,
                Tipo = tipoSala != null ? tipoSala : string.Empty,
                EmailResponsable = emailResponsable != null ? emailResponsable : string.Empty,
                Videoconferencia = videoconferencia,
                Audiovisual = audiovisual,
                Capacidad = capacidad,
                ObservacionesSala = observacionesSala != null ? observacionesSala : string.Empty,
                Convocados = convocadosReserva != null ? convocadosReserva : string.Empty,
                Recursos = recursosReserva != null ? recursosReserva : string.Empty,
                NombreSolicitante = nombreSolicitante != null ? nombreSolicitante : string.Empty,
                EmailSolicitante = emailSolicitante != null ? emailSolicitante : string.Empty,
                NombrePeticionario = nombrePeticionario != null ? nombrePeticionario : string.Empty,
                EmailPeticionario = emailPeticionario != null ? emailPeticionario : string.Empty,
                FechaCreacionReserva = fechaCreacionReserva,
                FechaModificacionReserva = fechaModificacionReserva,
                UsuarioCreadorReserva = usuarioCreadorReserva,
                UsuarioModificadorReserva = usuarioModificadorReserva,
                ReservaCiclica = reservaCiclica,
                NumeroRepeticiones = numeroRepeticiones
            };
            // Rows keep the order in which the occurrence query returned them, and that query sets
            // no ordering.
            listaReservasExcel.Add(reservaExcel);
        }

        return listaReservasExcel;
    }


    /// <summary>
    /// Returns "NO INDICADO" when there is no country list, when no entry has the id, or when the
    /// matching entry has a null or empty description. For example, id 5 missing from the array
    /// gives "NO INDICADO". If ids repeat, the first match wins.
    /// </summary>
    private string SacoPais(RALVAVEX.GRSalas.BC.WSRalvavexBuscador.WsPais[] paises, int idPais)
    {
        if (paises == null)
        {
            return "NO INDICADO";
        }

        RALVAVEX.GRSalas.BC.WSRalvavexBuscador.WsPais paisEncontrado = paises.Where(r => r.ID_PAIS == idPais).FirstOrDefault();
        string pais = paisEncontrado != null ? paisEncontrado.DESC_PAIS : null;

        if (!string.IsNullOrEmpty(pais))
        {
            return pais;
        }
        else
        {
            return "NO INDICADO";
        }
    }


    /// <summary>
    /// Hides the base Profile and casts the context profile to DefaultProfile; any other profile
    /// type throws InvalidCastException.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return ((DefaultProfile)(this.Context.Profile)); }
    }
    /// <summary>
    /// Hides the base ApplicationInstance and casts it to the application's global_asax type.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }
}
