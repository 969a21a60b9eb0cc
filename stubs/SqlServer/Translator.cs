// Part of the SQL Server stand-in: prints a parsed T-SQL fragment back as PostgreSQL text. Every
// token is printed as it stands (names unbracketed, N'..' as '..'), except the fragments that
// Rewrite changes, which are printed from their children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    sealed class Translator : TSqlFragmentVisitor
    {
        // PostgreSQL's reserved words: a name spelled like one is quoted.
        static readonly HashSet<string> Reserved = new HashSet<string>(("all analyse analyze and any array as asc asymmetric both case cast check collate column "
            + "constraint create current_catalog current_date current_role current_time current_timestamp current_user default deferrable desc distinct do else "
            + "end except false fetch for foreign from grant group having in initially intersect into lateral leading limit localtime localtimestamp not null "
            + "offset on only or order placing primary references returning select session_user some symmetric table then to trailing true union unique user "
            + "using variadic when where window with").Split(' '), StringComparer.OrdinalIgnoreCase);

        readonly IList<TSqlParserToken> tokens;
        readonly Dictionary<int, List<TSqlFragment>> marked = new Dictionary<int, List<TSqlFragment>>();
        // The T-SQL variables that the printed text names; they travel as Npgsql parameters.
        public readonly HashSet<string> Variables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Translator(TSqlFragment root)
        {
            tokens = root.ScriptTokenStream;
            root.Accept(this);
        }

        // The columns of a CREATE TABLE, for the type of a computed column that copies one.
        readonly Dictionary<string, DataTypeReference> columns = new Dictionary<string, DataTypeReference>(StringComparer.OrdinalIgnoreCase);

        public override void Visit(TSqlFragment node)
        {
            var create = node as CreateTableStatement;
            if (create != null)
                foreach (var column in create.Definition.ColumnDefinitions.Where(c => c.DataType != null)) columns[column.ColumnIdentifier.Value] = column.DataType;
            if (!Changes(node)) return;
            List<TSqlFragment> list;
            if (!marked.TryGetValue(node.FirstTokenIndex, out list)) marked[node.FirstTokenIndex] = list = new List<TSqlFragment>();
            list.Add(node);
        }

        static readonly HashSet<string> DateParts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "DATEDIFF", "DATEADD" };

        static bool Changes(TSqlFragment node)
        {
            var query = node as QuerySpecification;
            var call = node as FunctionCall;
            var table = node as NamedTableReference;
            var group = node as GroupByClause;
            return (query != null && (query.TopRowFilter != null || query.ForClause is XmlForClause)) || node is ConvertCall || node is CastCall
                || node is SqlDataTypeReference || node is IdentityOptions || node is SelectSetVariable || node is DeleteStatement
                || (call != null && DateParts.Contains(call.FunctionName.Value)) || (table != null && table.TableHints.Count > 0)
                || (group != null && group.GroupByOption != GroupByOption.None) || node is WithCtesAndXmlNamespaces
                || (node is ColumnDefinition && ((ColumnDefinition)node).ComputedColumnExpression is ColumnReferenceExpression);
        }

        public string Emit(TSqlFragment node)
        {
            return Changes(node) ? Rewrite(node) : Range(node.FirstTokenIndex, node.LastTokenIndex, node);
        }

        // Tokens from first to last; a marked fragment inside the range (other than the one being
        // printed) is emitted whole, the widest first.
        string Range(int first, int last, TSqlFragment self)
        {
            var text = new System.Text.StringBuilder();
            for (int i = first; i <= last; i++)
            {
                List<TSqlFragment> list;
                var inner = marked.TryGetValue(i, out list)
                    ? list.Where(f => f != self && f.LastTokenIndex <= last).OrderByDescending(f => f.LastTokenIndex).FirstOrDefault()
                    : null;
                if (inner != null) { text.Append(Emit(inner)); i = inner.LastTokenIndex; }
                else text.Append(Token(tokens[i]));
            }
            return text.ToString();
        }

        string Token(TSqlParserToken token)
        {
            switch (token.TokenType)
            {
                case TSqlTokenType.QuotedIdentifier: return Name(token.Text.Substring(1, token.Text.Length - 2));
                case TSqlTokenType.Identifier: return Name(token.Text);
                case TSqlTokenType.UnicodeStringLiteral: return token.Text.Substring(1);
                case TSqlTokenType.Variable: Variables.Add(token.Text); return token.Text;
                default: return token.Text;
            }
        }

        public static string Name(string name)
        {
            return Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$") && !Reserved.Contains(name) ? name : "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
        }

        string Rewrite(TSqlFragment node)
        {
            var query = node as QuerySpecification;
            if (query != null && query.ForClause is XmlForClause) return XmlPath(query);
            if (query != null)
            {
                var top = query.TopRowFilter;
                // TOP becomes a LIMIT of its expression alone. TOP n PERCENT therefore returns n
                // rows rather than n percent of them, and WITH TIES drops the tied rows, unlike
                // SQL Server.
                return Range(query.FirstTokenIndex, top.FirstTokenIndex - 1, query) + Range(top.LastTokenIndex + 1, query.LastTokenIndex, query)
                    + " LIMIT " + Emit(top.Expression);
            }
            var convert = node as ConvertCall;
            if (convert != null) return Cast(convert.Parameter, convert.DataType, convert.Style);
            var cast = node as CastCall;
            if (cast != null) return Cast(cast.Parameter, cast.DataType, null);
            // DATEDIFF(part, a, b), DATEADD(part, n, d): the part travels as text to tsql_datediff/tsql_dateadd (setup.sql).
            var call = node as FunctionCall;
            if (call != null)
                return "tsql_" + call.FunctionName.Value.ToLowerInvariant() + "('" + tokens[call.Parameters[0].FirstTokenIndex].Text + "', "
                    + string.Join(", ", call.Parameters.Skip(1).Select(Emit)) + ")";
            var table = node as NamedTableReference;
            // Table hints such as NOLOCK or UPDLOCK are dropped, so none of the locking that SQL
            // Server gives them applies here.
            if (table != null) return Emit(table.SchemaObject) + (table.Alias == null ? "" : " " + Emit(table.Alias));
            var group = node as GroupByClause;
            if (group != null)
                return "GROUP BY " + group.GroupByOption.ToString().ToUpperInvariant() + "(" + string.Join(", ", group.GroupingSpecifications.Select(Emit)) + ")";
            var assign = node as SelectSetVariable;
            if (assign != null) return Emit(assign.Expression);
            var delete = node as DeleteStatement;
            if (delete != null) return Delete(delete);
            // IDENTITY(seed, increment) becomes a bare identity, so the column starts at 1 and
            // steps by 1 whatever seed and increment were given. SQL Server honours both.
            if (node is IdentityOptions) return "GENERATED BY DEFAULT AS IDENTITY";
            // Name AS OtherColumn: a stored copy of the other column, of its type.
            var computed = node as ColumnDefinition;
            if (computed != null)
            {
                var source = (ColumnReferenceExpression)computed.ComputedColumnExpression;
                return Emit(computed.ColumnIdentifier) + " " + Emit(columns[source.MultiPartIdentifier.Identifiers.Last().Value])
                    + " GENERATED ALWAYS AS (" + Emit(source) + ") STORED";
            }
            // WITH: RECURSIVE lets a CTE name itself, as T-SQL's do without the word.
            if (node is WithCtesAndXmlNamespaces) return "WITH RECURSIVE" + Range(node.FirstTokenIndex + 1, node.LastTokenIndex, node);
            return PgType((SqlDataTypeReference)node);
        }

        // (SELECT x FROM ... ORDER BY o FOR XML PATH('')): the values joined into one text.
        string XmlPath(QuerySpecification query)
        {
            var value = (SelectScalarExpression)query.SelectElements[0];
            // The values are joined as they stand. SQL Server's FOR XML PATH('') writes &, < and >
            // in the values as XML entities.
            return "SELECT string_agg(CAST(" + Emit(value.Expression) + " AS text), ''" + (query.OrderByClause == null ? "" : " " + Emit(query.OrderByClause)) + ")"
                + string.Concat(new TSqlFragment[] { query.FromClause, query.WhereClause, query.GroupByClause, query.HavingClause }
                    .Where(clause => clause != null).Select(clause => " " + Emit(clause)));
        }

        // DELETE t [FROM others] WHERE ...: DELETE FROM t [USING others] WHERE ... A DELETE from a
        // CTE deletes the rows of the CTE's table that the CTE gives, found by their ctid.
        string Delete(DeleteStatement delete)
        {
            var spec = delete.DeleteSpecification;
            var target = (NamedTableReference)spec.Target;
            var cte = delete.WithCtesAndXmlNamespaces == null ? null : delete.WithCtesAndXmlNamespaces.CommonTableExpressions
                .FirstOrDefault(c => c.ExpressionName.Value.Equals(target.SchemaObject.BaseIdentifier.Value, StringComparison.OrdinalIgnoreCase));
            var where = spec.WhereClause == null ? "" : " " + Emit(spec.WhereClause);
            if (cte != null)
            {
                var query = (QuerySpecification)cte.QueryExpression;
                var last = query.SelectElements.Last();
                return "WITH " + Emit(cte.ExpressionName) + (cte.Columns.Count == 0 ? "" : "(" + string.Join(", ", cte.Columns.Select(Emit)) + ", tsql_ctid)")
                    + " AS (" + Range(query.FirstTokenIndex, last.LastTokenIndex, query) + ", ctid AS tsql_ctid" + Range(last.LastTokenIndex + 1, query.LastTokenIndex, query)
                    + ") DELETE FROM " + Emit(((NamedTableReference)query.FromClause.TableReferences[0]).SchemaObject)
                    + " WHERE ctid IN (SELECT tsql_ctid FROM " + Emit(cte.ExpressionName) + where + ")";
            }
            return (delete.WithCtesAndXmlNamespaces == null ? "" : Emit(delete.WithCtesAndXmlNamespaces) + " ") + "DELETE FROM " + Emit(target)
                + (spec.FromClause == null ? "" : " USING " + string.Join(", ", spec.FromClause.TableReferences.Select(Emit))) + where;
        }

        // CONVERT/CAST: to a character type through tsql_varchar (setup.sql), which formats dates
        // by the T-SQL style; to any other type as a PostgreSQL cast.
        string Cast(ScalarExpression value, DataTypeReference type, ScalarExpression style)
        {
            var sqlType = type as SqlDataTypeReference;
            var option = sqlType == null ? SqlDataTypeOption.None : sqlType.SqlDataTypeOption;
            if (option == SqlDataTypeOption.VarChar || option == SqlDataTypeOption.NVarChar || option == SqlDataTypeOption.Char || option == SqlDataTypeOption.NChar)
            {
                var text = "tsql_varchar(" + Emit(value) + ", " + (style == null ? "0" : Emit(style)) + ")";
                var length = sqlType.Parameters.Count == 1 ? sqlType.Parameters[0] as IntegerLiteral : null;
                // A character type with no length is not cut. In SQL Server, CAST or CONVERT to
                // varchar with no length gives at most 30 characters.
                return length == null ? text : "left(" + text + ", " + length.Value + ")";
            }
            return "CAST(" + Emit(value) + " AS " + Emit(type) + ")";
        }

        // The Npgsql type that a DECLAREd variable travels as.
        public static NpgsqlTypes.NpgsqlDbType ParameterType(DataTypeReference type)
        {
            switch (type is SqlDataTypeReference ? PgType((SqlDataTypeReference)type).Split('(')[0] : "")
            {
                case "integer": return NpgsqlTypes.NpgsqlDbType.Integer;
                case "bigint": return NpgsqlTypes.NpgsqlDbType.Bigint;
                case "boolean": return NpgsqlTypes.NpgsqlDbType.Boolean;
                case "timestamp": return NpgsqlTypes.NpgsqlDbType.Timestamp;
                case "numeric": return NpgsqlTypes.NpgsqlDbType.Numeric;
                default: return NpgsqlTypes.NpgsqlDbType.Text;
            }
        }

        static string PgType(SqlDataTypeReference type)
        {
            var size = type.Parameters.Count == 0 || type.Parameters[0].LiteralType == LiteralType.Max ? ""
                : "(" + string.Join(",", type.Parameters.Select(p => p.Value)) + ")";
            switch (type.SqlDataTypeOption)
            {
                case SqlDataTypeOption.Int: return "integer";
                case SqlDataTypeOption.BigInt: return "bigint";
                case SqlDataTypeOption.SmallInt:
                // tinyint becomes smallint, so values outside SQL Server's 0 to 255 range are
                // stored instead of refused.
                case SqlDataTypeOption.TinyInt: return "smallint";
                case SqlDataTypeOption.Bit: return "boolean";
                // All three become a microsecond timestamp. SQL Server rounds datetime to steps of
                // about 3 ms and smalldatetime to the minute.
                case SqlDataTypeOption.DateTime:
                case SqlDataTypeOption.DateTime2:
                case SqlDataTypeOption.SmallDateTime: return "timestamp";
                case SqlDataTypeOption.Date: return "date";
                case SqlDataTypeOption.Time: return "time";
                case SqlDataTypeOption.Decimal:
                case SqlDataTypeOption.Numeric: return "numeric" + (size == "" ? "(18,0)" : size);
                case SqlDataTypeOption.Money:
                case SqlDataTypeOption.SmallMoney: return "numeric(19,4)";
                // float of any size becomes double precision, whereas SQL Server stores float(1)
                // to float(24) as real.
                case SqlDataTypeOption.Float: return "double precision";
                case SqlDataTypeOption.Real: return "real";
                // Text compares and matches without regard to case, as under SQL Server's default collation.
                case SqlDataTypeOption.Char:
                case SqlDataTypeOption.NChar:
                case SqlDataTypeOption.VarChar:
                case SqlDataTypeOption.NVarChar:
                case SqlDataTypeOption.Text:
                // char and nchar also become citext, so values are not padded with spaces to their
                // length as SQL Server pads them.
                case SqlDataTypeOption.NText: return "citext";
                case SqlDataTypeOption.UniqueIdentifier: return "uuid";
                default: return "bytea";
            }
        }
    }
}
