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
        static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "user", "order", "group", "desc", "end", "limit", "offset", "analyse", "analyze", "window", "do" };

        readonly IList<TSqlParserToken> tokens;
        readonly Dictionary<int, List<TSqlFragment>> marked = new Dictionary<int, List<TSqlFragment>>();
        // The T-SQL variables that the printed text names; they travel as Npgsql parameters.
        public readonly HashSet<string> Variables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Translator(TSqlFragment root)
        {
            tokens = root.ScriptTokenStream;
            root.Accept(this);
        }

        public override void Visit(TSqlFragment node)
        {
            if (!Changes(node)) return;
            List<TSqlFragment> list;
            if (!marked.TryGetValue(node.FirstTokenIndex, out list)) marked[node.FirstTokenIndex] = list = new List<TSqlFragment>();
            list.Add(node);
        }

        static bool Changes(TSqlFragment node)
        {
            var query = node as QuerySpecification;
            return (query != null && query.TopRowFilter != null) || node is ConvertCall || node is CastCall
                || node is SqlDataTypeReference;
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
            if (query != null)
            {
                var top = query.TopRowFilter;
                return Range(query.FirstTokenIndex, top.FirstTokenIndex - 1, query) + Range(top.LastTokenIndex + 1, query.LastTokenIndex, query)
                    + " LIMIT " + Emit(top.Expression);
            }
            var convert = node as ConvertCall;
            if (convert != null) return Cast(convert.Parameter, convert.DataType, convert.Style);
            var cast = node as CastCall;
            if (cast != null) return Cast(cast.Parameter, cast.DataType, null);
            return PgType((SqlDataTypeReference)node);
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
                return length == null ? text : "left(" + text + ", " + length.Value + ")";
            }
            return "CAST(" + Emit(value) + " AS " + Emit(type) + ")";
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
                case SqlDataTypeOption.TinyInt: return "smallint";
                case SqlDataTypeOption.Bit: return "boolean";
                case SqlDataTypeOption.DateTime:
                case SqlDataTypeOption.DateTime2:
                case SqlDataTypeOption.SmallDateTime: return "timestamp";
                case SqlDataTypeOption.Date: return "date";
                case SqlDataTypeOption.Time: return "time";
                case SqlDataTypeOption.Decimal:
                case SqlDataTypeOption.Numeric: return "numeric" + size;
                case SqlDataTypeOption.Money:
                case SqlDataTypeOption.SmallMoney: return "numeric(19,4)";
                case SqlDataTypeOption.Float: return "double precision";
                case SqlDataTypeOption.Real: return "real";
                case SqlDataTypeOption.Char:
                case SqlDataTypeOption.NChar: return "char" + size;
                case SqlDataTypeOption.VarChar:
                case SqlDataTypeOption.NVarChar: return "varchar" + size;
                case SqlDataTypeOption.Text:
                case SqlDataTypeOption.NText: return "text";
                case SqlDataTypeOption.UniqueIdentifier: return "uuid";
                default: return "bytea";
            }
        }
    }
}
