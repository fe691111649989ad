/*
 * Maps the room-booking tables for LINQ to SQL. A data context exposes one Table field per entity
 * class, and each class below carries one attribute-mapped property per column. No associations
 * are declared, so related rows are joined by hand on their shared ids: a repetition names its
 * SALA by ID_SALA, a SALA its EDIFICIO by ID_EDIFICIO, and an EDIFICIO its TIME_ZONE by
 * ID_TIME_ZONE. No column is marked IsPrimaryKey, so LINQ to SQL can only read through these
 * tables; inserting, updating or deleting through them throws.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace RALVAVEX.GRSalas.BC
{
    public class DataLinqDataContext : DataContext
    {
        /// <summary>
        /// The context is handed a connection object rather than a string, so LINQ to SQL sends its
        /// commands through that connection. DataContext's constructor fills the public Table
        /// fields below by itself, so they need no assignment. Each one queries the table named
        /// after its class, because no [Table] attribute gives a Name.
        /// </summary>
        public DataLinqDataContext(string connection) : base(new Stubs.SqlServerConnection(connection)) { }

        /// <summary>
        /// RESERVA holds the booking itself, while its dated occurrences live in RESERVA_REPETICION
        /// under the same ID_RESERVA.
        /// </summary>
        public Table<RESERVA> RESERVA;
        public Table<RESERVA_REPETICION> RESERVA_REPETICION;
        public Table<RESERVA_REPETICION_CONVOCATORIA_ASISTENTE> RESERVA_REPETICION_CONVOCATORIA_ASISTENTE;
        public Table<RESERVA_REPETICION_TIPO_RECURSO> RESERVA_REPETICION_TIPO_RECURSO;
        public Table<TIPO_RECURSO> TIPO_RECURSO;
        public Table<SALA> SALA;
        public Table<EDIFICIO> EDIFICIO;
        public Table<TIME_ZONE> TIME_ZONE;
    }

    [Table]
    public class RESERVA
    {
        [Column] public int ID_RESERVA { get; set; }
        [Column] public string DESCRIPCION { get; set; }
        [Column] public string OBSERVACIONES { get; set; }
        [Column] public string NOMBRE_SOLICITANTE { get; set; }
        [Column] public string EMAIL_SOLICITANTE { get; set; }
        [Column] public string NOMBRE_PETICIONARIO { get; set; }
        [Column] public string EMAIL_PETICIONARIO { get; set; }
        [Column] public string USUARIO_CREADOR { get; set; }
        [Column] public string USUARIO_MODIFICACION { get; set; }
        [Column] public DateTime? FECHA_CREACION { get; set; }
        [Column] public DateTime? FECHA_MODIFICACION { get; set; }
        /// <summary>
        /// Nullable, so a booking with no stored repetition count reads as null rather than 0.
        /// </summary>
        [Column] public int? REPETICIONES { get; set; }
    }

    [Table]
    public class RESERVA_REPETICION
    {
        /// <summary>
        /// ID_RESERVA together with ID_REPETICION identifies one occurrence of a booking, and the
        /// attendee and resource rows carry the same pair.
        /// </summary>
        [Column] public int ID_RESERVA { get; set; }
        [Column] public int ID_REPETICION { get; set; }
        [Column] public int ID_SALA { get; set; }
        [Column(DbType = "Date NOT NULL")] public DateTime FECHA { get; set; }
        /// <summary>
        /// Time columns map to TimeSpan, which LINQ to SQL supports only in its SQL Server 2008
        /// dialect, and the connection's reported version selects that dialect.
        /// </summary>
        [Column(DbType = "Time NOT NULL")] public TimeSpan HORA_INI { get; set; }
        [Column(DbType = "Time NOT NULL")] public TimeSpan HORA_FIN { get; set; }
    }

    [Table]
    public class RESERVA_REPETICION_CONVOCATORIA_ASISTENTE
    {
        [Column] public int ID_RESERVA { get; set; }
        [Column] public int ID_REPETICION { get; set; }
        [Column] public string NOMBRE_ASISTENTE { get; set; }
    }

    [Table]
    public class RESERVA_REPETICION_TIPO_RECURSO
    {
        [Column] public int ID_RESERVA { get; set; }
        [Column] public int ID_REPETICION { get; set; }
        [Column] public int ID_TIPO_RECURSO { get; set; }
    }

    [Table]
    public class TIPO_RECURSO
    {
        [Column] public int ID_TIPO_RECURSO { get; set; }
        [Column] public string DESC_TIPO_RECURSO { get; set; }
    }

    [Table]
    public class SALA
    {
        [Column] public int ID_SALA { get; set; }
        [Column] public int ID_EDIFICIO { get; set; }
        [Column] public string DESC_SALA { get; set; }
        [Column] public string UBICACION { get; set; }
        [Column] public int TIPO_SALA { get; set; }
        [Column] public string EMAIL_RESPONSABLE { get; set; }
        /// <summary>
        /// These bool and int columns are not nullable, so a NULL stored in the database makes
        /// reading the row throw.
        /// </summary>
        [Column] public bool VIDEOCONFERENCIA { get; set; }
        [Column] public bool AUDIOVISUAL { get; set; }
        [Column] public int CAPACIDAD { get; set; }
        [Column] public string OBSERVACIONES { get; set; }
    }

    [Table]
    public class EDIFICIO
    {
        [Column] public int ID_EDIFICIO { get; set; }
        [Column] public int ID_TIME_ZONE { get; set; }
        [Column] public int ID_PAIS { get; set; }
        [Column] public string DESC_EDIFICIO { get; set; }
        [Column] public string DIRECCION { get; set; }
    }

    [Table]
    public class TIME_ZONE
    {
        [Column] public int ID_TIME_ZONE { get; set; }
        [Column] public string DESC_TIME_ZONE { get; set; }
    }
}
