// Part of the SQL Server stand-in: walks a T-SQL batch statement by statement. DECLARE, SET @v,
// IF ... ELSE and BEGIN ... END are carried out here; every other statement is printed for
// PostgreSQL (Translator) and sent on its own, its variables as Npgsql parameters. Each SELECT
// that returns rows gives a result set, in order, its columns named in the case the query wrote them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServerStandIn
{
    sealed class Batch
    {
        readonly NpgsqlConnection connection;
        readonly Dictionary<string, NpgsqlParameter> variables = new Dictionary<string, NpgsqlParameter>(StringComparer.OrdinalIgnoreCase);
        public readonly List<DataTable> Results = new List<DataTable>();
        public int RowsAffected;

        public Batch(NpgsqlConnection connection, NpgsqlParameterCollection given)
        {
            this.connection = connection;
            foreach (NpgsqlParameter p in given)
            {
                var name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                variables[name] = new NpgsqlParameter(name, p.Value ?? DBNull.Value);
            }
        }

        public void Run(string sql)
        {
            IList<ParseError> errors;
            var script = (TSqlScript)new TSql150Parser(true).Parse(new StringReader(sql), out errors);
            if (errors.Count > 0) throw new DataException(errors[0].Message + " (line " + errors[0].Line + ")");
            foreach (var batch in script.Batches)
                foreach (var statement in batch.Statements) Execute(statement);
        }

        void Execute(TSqlStatement statement)
        {
            var block = statement as BeginEndBlockStatement;
            var test = statement as IfStatement;
            var declare = statement as DeclareVariableStatement;
            var set = statement as SetVariableStatement;
            if (block != null)
                foreach (var inner in block.StatementList.Statements) Execute(inner);
            else if (test != null)
            {
                if (Convert.ToInt32(Scalar(test.Predicate, "CASE WHEN {0} THEN 1 ELSE 0 END")) == 1) Execute(test.ThenStatement);
                else if (test.ElseStatement != null) Execute(test.ElseStatement);
            }
            else if (declare != null)
                foreach (var d in declare.Declarations)
                    variables[d.VariableName.Value] = new NpgsqlParameter(d.VariableName.Value, d.Value == null ? DBNull.Value : Scalar(d.Value, "{0}"));
            else if (set != null)
                variables[set.Variable.Name] = new NpgsqlParameter(set.Variable.Name, Scalar(set.Expression, "{0}"));
            else
                Send(new Translator(statement), statement);
            var create = statement as CreateTableStatement;
            if (create != null)
                Names.Record(connection, create.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value).Concat(new[] { create.SchemaObjectName.BaseIdentifier.Value }));
        }

        object Scalar(TSqlFragment expression, string format)
        {
            var translator = new Translator(expression);
            var table = Query(translator, "SELECT " + string.Format(format, translator.Emit(expression)), expression).First();
            return table.Rows[0][0];
        }

        void Send(Translator translator, TSqlStatement statement)
        {
            Results.AddRange(Query(translator, translator.Emit(statement), statement));
        }

        List<DataTable> Query(Translator translator, string text, TSqlFragment source)
        {
            var tables = new List<DataTable>();
            using (var cmd = new NpgsqlCommand(text, connection))
            {
                foreach (var name in translator.Variables)
                {
                    NpgsqlParameter p;
                    if (variables.TryGetValue(name, out p)) cmd.Parameters.Add(new NpgsqlParameter(name, p.Value));
                }
                using (var reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0) tables.Add(Read(reader, source));
                    } while (reader.NextResult());
                    if (reader.RecordsAffected > 0) RowsAffected += reader.RecordsAffected;
                }
            }
            return tables;
        }

        static DataTable Read(NpgsqlDataReader reader, TSqlFragment source)
        {
            var table = new DataTable();
            var written = Names.Written(source);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var name = reader.GetName(i);
                string cased;
                if (written.TryGetValue(name, out cased) || Names.Known.TryGetValue(name, out cased)) name = cased;
                while (table.Columns.Contains(name)) name += "1";
                // SQL Server counts and sums in int where PostgreSQL gives bigint.
                var type = reader.GetFieldType(i) == typeof(long) ? typeof(int) : reader.GetFieldType(i);
                table.Columns.Add(name, type);
            }
            var values = new object[reader.FieldCount];
            while (reader.Read())
            {
                reader.GetValues(values);
                for (int i = 0; i < values.Length; i++)
                    if (values[i] is long) values[i] = Convert.ToInt32(values[i]);
                table.Rows.Add(values);
            }
            return table;
        }
    }

    // The case in which names were written: those of the query itself first, then those that a
    // CREATE TABLE run through the stand-in recorded in tsql_names.
    static class Names
    {
        public static readonly Dictionary<string, string> Known = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void Load(NpgsqlConnection connection)
        {
            using (var cmd = new NpgsqlCommand("SELECT name FROM tsql_names", connection))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read()) Known[reader.GetString(0)] = reader.GetString(0);
        }

        public static void Record(NpgsqlConnection connection, IEnumerable<string> names)
        {
            foreach (var name in names)
                using (var cmd = new NpgsqlCommand("INSERT INTO tsql_names VALUES (@name) ON CONFLICT DO NOTHING", connection))
                {
                    cmd.Parameters.AddWithValue("name", name);
                    cmd.ExecuteNonQuery();
                    lock (Known) Known[name] = name;
                }
        }

        public static Dictionary<string, string> Written(TSqlFragment source)
        {
            var written = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = source.FirstTokenIndex; i <= source.LastTokenIndex; i++)
            {
                var token = source.ScriptTokenStream[i];
                if (token.TokenType == TSqlTokenType.Identifier) written[token.Text] = token.Text;
                else if (token.TokenType == TSqlTokenType.QuotedIdentifier) written[token.Text.Substring(1, token.Text.Length - 2)] = token.Text.Substring(1, token.Text.Length - 2);
            }
            return written;
        }
    }
}
