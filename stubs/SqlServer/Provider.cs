// Stand-in for SQL Server, which cannot be had here: an ADO.NET provider (factory, connection,
// command, parameter, data adapter) that takes the program's T-SQL, rewrites it for PostgreSQL
// (Translator.cs, Batch.cs) and runs it there through Npgsql. PostgreSQL does the storing and
// querying. Run as a program it runs T-SQL script files and prints the rows that they select, a line
// a row with tabs between the values: SqlServerStandIn.exe "<connection string>" file.sql ...
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();
        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqlServerDataAdapter(); }
    }

    public sealed class SqlServerDataAdapter : DbDataAdapter { }

    public sealed class SqlServerConnection : DbConnection
    {
        static readonly object SetupLock = new object();
        static bool setupDone;
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }

        public override void Open()
        {
            Inner.Open();
            using (var cmd = new NpgsqlCommand("SET DateStyle = 'ISO, MDY'", Inner)) cmd.ExecuteNonQuery();
            lock (SetupLock)
            {
                if (setupDone) return;
                // The functions and operators that PostgreSQL can hold for T-SQL, made once a process.
                using (var stream = typeof(SqlServerConnection).Assembly.GetManifestResourceStream("setup.sql"))
                using (var cmd = new NpgsqlCommand(new StreamReader(stream).ReadToEnd(), Inner)) cmd.ExecuteNonQuery();
                Names.Load(Inner);
                setupDone = true;
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class SqlServerCommand : DbCommand
    {
        // Owns the parameter collection only; statements run through Batch.
        readonly NpgsqlCommand holder = new NpgsqlCommand();

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never passed on to Npgsql, so no command times out, unlike
        /// SqlClient, where a command gives up after CommandTimeout seconds (30 by default).
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return holder.Parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Cancel does nothing in this stub, unlike SqlClient's SqlCommand, which tries to stop a
        /// command that is still running on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new NpgsqlParameter(); }

        Batch Run()
        {
            var batch = new Batch(((SqlServerConnection)DbConnection).Inner, holder.Parameters);
            batch.Run(CommandType == CommandType.StoredProcedure ? "EXEC " + CommandText : CommandText);
            return batch;
        }

        public override int ExecuteNonQuery() { return Run().RowsAffected; }

        public override object ExecuteScalar()
        {
            var table = Run().Results.FirstOrDefault();
            return table == null || table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        /// <summary>
        /// The behavior argument is ignored, so CommandBehavior.CloseConnection leaves the
        /// connection open when the reader closes. SqlClient closes it in that case.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var results = Run().Results;
            return new DataTableReader(results.Count == 0 ? new[] { new DataTable() } : results.ToArray());
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            using (var connection = new SqlServerConnection { ConnectionString = args[0] })
            {
                connection.Open();
                foreach (var file in args.Skip(1))
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(file);
                        using (var reader = cmd.ExecuteReader())
                            do
                                while (reader.Read())
                                    Console.WriteLine(string.Join("\t", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i])));
                            while (reader.NextResult());
                    }
            }
            return 0;
        }
    }
}
