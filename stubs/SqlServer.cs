// Stand-in for SQL Server, which can't be had here: a DbConnection over PostgreSQL (Npgsql) that
// turns the T-SQL that LINQ to SQL writes into PostgreSQL SQL. Values stay parameters.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Stubs
{
    public class SqlServerConnection : DbConnection
    {
        private readonly NpgsqlConnection conexion;

        public SqlServerConnection(string connectionString)
        {
            conexion = new NpgsqlConnection(connectionString);
        }

        public override string ConnectionString { get { return conexion.ConnectionString; } set { conexion.ConnectionString = value; } }
        public override string Database { get { return conexion.Database; } }
        public override string DataSource { get { return conexion.DataSource; } }
        // LINQ to SQL picks its SQL Server 2008 dialect (TOP (n), time columns) from this version.
        public override string ServerVersion { get { return "10.00"; } }
        public override ConnectionState State { get { return conexion.State; } }
        public override void ChangeDatabase(string databaseName) { conexion.ChangeDatabase(databaseName); }
        public override void Open() { conexion.Open(); }
        public override void Close() { conexion.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return conexion.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand(conexion.CreateCommand(), this); }
    }

    public class SqlServerCommand : DbCommand
    {
        private readonly NpgsqlCommand comando;

        public SqlServerCommand(NpgsqlCommand comando, DbConnection conexion)
        {
            this.comando = comando;
            DbConnection = conexion;
        }

        // [name] becomes name, and SELECT TOP (n) ... becomes SELECT ... LIMIT n.
        public override string CommandText
        {
            // Reading CommandText gives the rewritten PostgreSQL text, not the T-SQL that was set,
            // unlike SqlCommand, which returns the text as assigned.
            get { return comando.CommandText; }
            set { comando.CommandText = Regex.Replace(value.Replace("[", "").Replace("]", ""), @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline); }
        }
        public override int CommandTimeout { get { return comando.CommandTimeout; } set { comando.CommandTimeout = value; } }
        public override CommandType CommandType { get { return comando.CommandType; } set { comando.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return comando.UpdatedRowSource; } set { comando.UpdatedRowSource = value; } }
        /// <summary>
        /// Setting the connection here only stores it and the command still runs on the Npgsql
        /// connection it was created from, unlike SqlCommand, where the assigned connection is the
        /// one used.
        /// </summary>
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return comando.Parameters; } }
        protected override DbTransaction DbTransaction { get { return comando.Transaction; } set { comando.Transaction = (NpgsqlTransaction)value; } }
        public override void Cancel() { comando.Cancel(); }
        public override void Prepare() { comando.Prepare(); }
        protected override DbParameter CreateDbParameter() { return comando.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return comando.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return comando.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return comando.ExecuteScalar(); }
    }
}
