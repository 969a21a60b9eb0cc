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
            foreach (var batch in Parse(sql).Batches)
                foreach (var statement in batch.Statements) Execute(statement);
        }

        static TSqlScript Parse(string sql)
        {
            IList<ParseError> errors;
            var script = (TSqlScript)new TSql150Parser(true).Parse(new StringReader(sql), out errors);
            // Parse errors surface as a DataException carrying only the first error, where SQL
            // Server's client reports them as a SqlException.
            if (errors.Count > 0) throw new DataException(errors[0].Message + " (line " + errors[0].Line + ")");
            return script;
        }

        void Execute(TSqlStatement statement)
        {
            var block = statement as BeginEndBlockStatement;
            var test = statement as IfStatement;
            var declare = statement as DeclareVariableStatement;
            var set = statement as SetVariableStatement;
            var select = statement as SelectStatement;
            var query = select == null ? null : select.QueryExpression as QuerySpecification;
            var exec = statement as ExecuteStatement;
            var procedure = statement as CreateProcedureStatement;
            if (block != null)
                foreach (var inner in block.StatementList.Statements) Execute(inner);
            else if (test != null)
            {
                if (Convert.ToInt32(Scalar(test.Predicate, "CASE WHEN {0} THEN 1 ELSE 0 END")) == 1) Execute(test.ThenStatement);
                else if (test.ElseStatement != null) Execute(test.ElseStatement);
            }
            else if (declare != null)
                foreach (var d in declare.Declarations)
                    Assign(d.VariableName.Value, d.Value == null ? DBNull.Value : Scalar(d.Value, "{0}"), d.DataType);
            else if (set != null)
                Assign(set.Variable.Name, Scalar(set.Expression, "{0}"), null);
            else if (query != null && query.SelectElements.All(e => e is SelectSetVariable))
            {
                // SELECT @v = x FROM ...: the last row's values go into the variables.
                var translator = new Translator(statement);
                var table = Query(translator, translator.Emit(statement), statement).First();
                if (table.Rows.Count > 0)
                    for (int i = 0; i < query.SelectElements.Count; i++)
                        Assign(((SelectSetVariable)query.SelectElements[i]).Variable.Name, table.Rows[table.Rows.Count - 1][i], null);
            }
            else if (procedure != null)
                using (var cmd = new NpgsqlCommand("INSERT INTO tsql_procedures VALUES (@name, @text) ON CONFLICT (name) DO UPDATE SET text = @text", connection))
                {
                    // A procedure with a name already stored is replaced, whereas SQL Server
                    // refuses a CREATE PROCEDURE for an existing name.
                    cmd.Parameters.AddWithValue("name", procedure.ProcedureReference.Name.BaseIdentifier.Value.ToLowerInvariant());
                    cmd.Parameters.AddWithValue("text", Text(procedure));
                    cmd.ExecuteNonQuery();
                }
            else if (exec != null)
                Exec(exec.ExecuteSpecification.ExecutableEntity);
            else
                Send(new Translator(statement), statement);
            var create = statement as CreateTableStatement;
            if (create != null)
                Names.Record(connection, create.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value).Concat(new[] { create.SchemaObjectName.BaseIdentifier.Value }));
        }

        // A stored procedure (kept as its T-SQL text in tsql_procedures) or EXEC('...'): walked
        // here in a scope of its own, its result sets joining this batch's.
        void Exec(ExecutableEntity entity)
        {
            var nested = new Batch(connection, new NpgsqlCommand().Parameters);
            var strings = entity as ExecutableStringList;
            if (strings != null)
                nested.Run(string.Concat(strings.Strings.Select(part => Convert.ToString(Scalar(part, "{0}")))));
            else
            {
                var name = ((ExecutableProcedureReference)entity).ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
                string text;
                using (var cmd = new NpgsqlCommand("SELECT text FROM tsql_procedures WHERE name = @name", connection))
                {
                    cmd.Parameters.AddWithValue("name", name.ToLowerInvariant());
                    text = (string)cmd.ExecuteScalar();
                }
                // A missing procedure raises a DataException here, while SQL Server's client
                // raises a SqlException.
                if (text == null) throw new DataException("Could not find stored procedure '" + name + "'.");
                var procedure = (CreateProcedureStatement)Parse(text).Batches[0].Statements[0];
                for (int i = 0; i < procedure.Parameters.Count; i++)
                {
                    var declared = procedure.Parameters[i];
                    var given = entity.Parameters.FirstOrDefault(p => p.Variable != null && p.Variable.Name.Equals(declared.VariableName.Value, StringComparison.OrdinalIgnoreCase))
                        ?? (i < entity.Parameters.Count && entity.Parameters[i].Variable == null ? entity.Parameters[i] : null);
                    var value = given != null ? Scalar(given.ParameterValue, "{0}") : declared.Value != null ? Scalar(declared.Value, "{0}") : DBNull.Value;
                    nested.Assign(declared.VariableName.Value, value, declared.DataType);
                }
                // The nested batch's variables are dropped afterwards, so OUTPUT parameters never
                // reach the caller, unlike in SQL Server.
                foreach (var inner in procedure.StatementList.Statements) nested.Execute(inner);
            }
            Results.AddRange(nested.Results);
            RowsAffected += nested.RowsAffected;
        }

        void Assign(string name, object value, DataTypeReference type)
        {
            NpgsqlParameter old;
            var p = new NpgsqlParameter(name, value ?? DBNull.Value);
            if (type != null) p.NpgsqlDbType = Translator.ParameterType(type);
            else if (variables.TryGetValue(name, out old) && old.Value == DBNull.Value) p.NpgsqlDbType = old.NpgsqlDbType;
            variables[name] = p;
        }

        static string Text(TSqlFragment fragment)
        {
            var text = new System.Text.StringBuilder();
            for (int i = fragment.FirstTokenIndex; i <= fragment.LastTokenIndex; i++) text.Append(fragment.ScriptTokenStream[i].Text);
            return text.ToString();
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
                    if (variables.TryGetValue(name, out p))
                        cmd.Parameters.Add(p.Value == DBNull.Value ? new NpgsqlParameter(name, p.NpgsqlDbType) { Value = DBNull.Value } : new NpgsqlParameter(name, p.Value));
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
