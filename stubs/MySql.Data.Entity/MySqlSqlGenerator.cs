// Stand-in for the EF6 provider of MySQL (package MySql.Data.Entity), which no registry here serves.
// SQL generation for the command trees this project produces: queries and INSERT/UPDATE/DELETE.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MySql.Data.Entity
{
    internal sealed class MySqlSqlGenerator
    {
        internal sealed class Param
        {
            public string Name;
            public TypeUsage Type;
            public object Value;
        }

        /// <summary>
        /// One SELECT being built. Resolve(path) gives the SQL of an output column in terms of the
        /// FROM scope (the column itself while Select is null, the projected or grouped expression
        /// after), so Filter/Sort/Project/GroupBy can be merged into the same SELECT instead of
        /// nesting derived tables, which MariaDB does not let correlated subqueries reach into.
        /// </summary>
        sealed class Sel
        {
            public string From, Where, GroupBy, OrderBy, Limit, Offset;
            public List<string> Select;
            public bool Distinct, IsJoin;
            public Func<IList<string>, string> Resolve;
            public TypeUsage Type; // element type of the rows

            public bool Bare
            {
                get { return Select == null && Where == null && GroupBy == null && OrderBy == null && Limit == null && Offset == null && !Distinct; }
            }
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public readonly List<Param> Parameters = new List<Param>();
        readonly Dictionary<string, Func<IList<string>, string>> vars = new Dictionary<string, Func<IList<string>, string>>();
        bool dml;
        int aliasCount;

        public string Generate(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null) return Render(Rel(query.Query, NewAlias()));
            var insert = tree as DbInsertCommandTree;
            if (insert != null) return Insert(insert);
            var update = tree as DbUpdateCommandTree;
            if (update != null) return Update(update);
            var delete = tree as DbDeleteCommandTree;
            if (delete != null) return "DELETE FROM " + Target(delete.Target) + " WHERE " + Expr(delete.Predicate);
            throw new NotSupportedException("MySQL provider stand-in: command tree " + tree.GetType().Name);
        }

        // ---------------------------------------------------------------- INSERT / UPDATE / DELETE

        string Target(DbExpressionBinding target)
        {
            dml = true;
            vars[target.VariableName] = path => Q(path[0]);
            return Table(((DbScanExpression)target.Expression).Target);
        }

        string Insert(DbInsertCommandTree tree)
        {
            var table = Target(tree.Target);
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            var sql = "INSERT INTO " + table + " (" + string.Join(", ", clauses.Select(c => Expr(c.Property))) + ") VALUES ("
                      + string.Join(", ", clauses.Select(c => Expr(c.Value))) + ")";
            if (tree.Returning == null) return sql;
            // Key columns set by the command match their value; the one left out is the generated identity.
            var set = ((DbScanExpression)tree.Target.Expression).Target;
            var keys = set.ElementType.KeyMembers.Select(k =>
            {
                var clause = clauses.FirstOrDefault(c => ((DbPropertyExpression)c.Property).Property.Name == k.Name);
                return Q(k.Name) + " = " + (clause == null ? "last_insert_id()" : Expr(clause.Value));
            });
            return sql + ";\nSELECT " + string.Join(", ", Columns(tree.Returning)) + " FROM " + table
                   + " WHERE row_count() > 0 AND " + string.Join(" AND ", keys);
        }

        string Update(DbUpdateCommandTree tree)
        {
            var table = Target(tree.Target);
            var where = Expr(tree.Predicate);
            var sets = tree.SetClauses.Cast<DbSetClause>().Select(c => Expr(c.Property) + " = " + Expr(c.Value)).ToList();
            var sql = sets.Count == 0 ? "" : "UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + where;
            if (tree.Returning == null) return sql;
            return (sql.Length == 0 ? "" : sql + ";\n") + "SELECT " + string.Join(", ", Columns(tree.Returning)) + " FROM " + table
                   + " WHERE " + (sql.Length == 0 ? "" : "row_count() > 0 AND ") + where;
        }

        // ---------------------------------------------------------------- relational expressions

        Sel Rel(DbExpression e, string alias)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return new Sel { From = Table(((DbScanExpression)e).Target) + " AS " + Q(alias), Resolve = AliasColumns(alias), Type = Element(e) };

                case DbExpressionKind.Filter:
                {
                    var f = (DbFilterExpression)e;
                    var s = Source(f.Input, x => x.GroupBy != null || x.Distinct || x.Limit != null || x.Offset != null);
                    var predicate = Expr(f.Predicate);
                    s.Where = s.Where == null ? predicate : "(" + s.Where + ") AND (" + predicate + ")";
                    s.Type = Element(e);
                    return s;
                }

                case DbExpressionKind.Project:
                {
                    var p = (DbProjectExpression)e;
                    var s = Source(p.Input, x => x.Distinct);
                    Project(s, Flatten(p.Projection).ToList());
                    s.Type = Element(e);
                    return s;
                }

                case DbExpressionKind.Sort:
                {
                    var so = (DbSortExpression)e;
                    var s = Source(so.Input, x => x.Distinct || x.Limit != null || x.Offset != null);
                    s.OrderBy = Keys(so.SortOrder);
                    s.Type = Element(e);
                    return s;
                }

                case DbExpressionKind.Skip:
                {
                    var sk = (DbSkipExpression)e;
                    var s = Source(sk.Input, x => x.Distinct || x.Limit != null || x.Offset != null);
                    s.OrderBy = Keys(sk.SortOrder);
                    s.Offset = Expr(sk.Count);
                    s.Type = Element(e);
                    return s;
                }

                case DbExpressionKind.Limit:
                {
                    var l = (DbLimitExpression)e;
                    if (l.WithTies) throw new NotSupportedException("MySQL provider stand-in: LIMIT WITH TIES");
                    var s = Rel(l.Argument, alias);
                    if (s.Limit != null) s = Wrap(s);
                    s.Limit = Expr(l.Limit);
                    return s;
                }

                case DbExpressionKind.Distinct:
                {
                    var s = Rel(((DbDistinctExpression)e).Argument, alias);
                    if (s.Limit != null || s.Offset != null || s.OrderBy != null || s.Distinct) s = Wrap(s);
                    if (s.Select == null) s.Select = LeafColumns(s);
                    s.Distinct = true;
                    return s;
                }

                case DbExpressionKind.GroupBy:
                {
                    var g = (DbGroupByExpression)e;
                    var s = Rel(g.Input.Expression, g.Input.VariableName);
                    if (s.GroupBy != null || s.Distinct || s.Limit != null || s.Offset != null) s = Wrap(s);
                    vars[g.Input.VariableName] = vars[g.Input.GroupVariableName] = s.Resolve;
                    var names = ((RowType)Element(e).EdmType).Properties.Select(p => new List<string> { p.Name }).ToList();
                    var keys = g.Keys.Select(Expr).ToList();
                    Project(s, keys.Concat(g.Aggregates.Select(Aggregate))
                        .Select((x, i) => new KeyValuePair<List<string>, string>(names[i], x)).ToList());
                    s.GroupBy = string.Join(", ", keys);
                    s.OrderBy = null;
                    s.Type = Element(e);
                    return s;
                }

                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                {
                    var j = (DbJoinExpression)e;
                    var left = JoinInput(j.Left);
                    var right = JoinInput(j.Right);
                    var kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ";
                    return Joined(left.From + kind + right.From + " ON " + Expr(j.JoinCondition),
                        new[] { j.Left.VariableName, j.Right.VariableName }, new[] { left, right }, e);
                }

                case DbExpressionKind.CrossJoin:
                {
                    var cj = (DbCrossJoinExpression)e;
                    var inputs = cj.Inputs.Select(JoinInput).ToList();
                    return Joined(string.Join(" CROSS JOIN ", inputs.Select(i => i.From)),
                        cj.Inputs.Select(i => i.VariableName).ToArray(), inputs.ToArray(), e);
                }

                case DbExpressionKind.UnionAll:
                {
                    var u = (DbUnionAllExpression)e;
                    var name = NewAlias();
                    return new Sel
                    {
                        From = "((" + Render(Rel(u.Left, NewAlias())) + ") UNION ALL (" + Render(Rel(u.Right, NewAlias())) + ")) AS " + Q(name),
                        Resolve = AliasColumns(name), Type = Element(e)
                    };
                }

                case DbExpressionKind.NewInstance:
                {
                    // A collection constructor, e.g. EF's single-row table { 1 }.
                    var n = (DbNewInstanceExpression)e;
                    if (!(e.ResultType.EdmType is CollectionType)) break;
                    var name = NewAlias();
                    var rows = n.Arguments.Select(a => "SELECT " + string.Join(", ", Columns(a)));
                    return new Sel { From = "(" + string.Join(" UNION ALL ", rows) + ") AS " + Q(name), Resolve = AliasColumns(name), Type = Element(e) };
                }
            }
            throw new NotSupportedException("MySQL provider stand-in: relational expression " + e.ExpressionKind);
        }

        /// <summary>Compiles the input of a binding and makes its variable reach the input's rows.</summary>
        Sel Source(DbExpressionBinding b, Func<Sel, bool> wrapIf)
        {
            var s = Rel(b.Expression, b.VariableName);
            if (wrapIf(s)) s = Wrap(s);
            vars[b.VariableName] = s.Resolve;
            return s;
        }

        Sel JoinInput(DbExpressionBinding b)
        {
            var s = Rel(b.Expression, b.VariableName);
            if (!s.Bare) s = Wrap(s);
            if (s.IsJoin) s.From = "(" + s.From + ")";
            vars[b.VariableName] = s.Resolve;
            return s;
        }

        Sel Joined(string from, string[] names, Sel[] inputs, DbExpression e)
        {
            return new Sel
            {
                From = from, IsJoin = true, Type = Element(e),
                Resolve = path => inputs[Array.IndexOf(names, path[0])].Resolve(path.Skip(1).ToList())
            };
        }

        /// <summary>Sets the select list; its columns then resolve to their expressions.</summary>
        static void Project(Sel s, List<KeyValuePair<List<string>, string>> columns)
        {
            s.Select = columns.Select(c => c.Value + " AS " + Q(Name(c.Key))).ToList();
            var map = columns.ToDictionary(c => Name(c.Key), c => c.Value);
            s.Resolve = path => map[Name(path)];
        }

        /// <summary>Turns a SELECT into a derived table, its columns named after the paths of its leaves.</summary>
        Sel Wrap(Sel s)
        {
            var name = NewAlias();
            return new Sel { From = "(" + Render(s) + ") AS " + Q(name), Resolve = AliasColumns(name), Type = s.Type };
        }

        string Render(Sel s)
        {
            var sb = new StringBuilder("SELECT ");
            if (s.Distinct) sb.Append("DISTINCT ");
            sb.Append(string.Join(", ", s.Select ?? LeafColumns(s)));
            if (s.From != null) sb.Append(" FROM ").Append(s.From);
            if (s.Where != null) sb.Append(" WHERE ").Append(s.Where);
            if (!string.IsNullOrEmpty(s.GroupBy)) sb.Append(" GROUP BY ").Append(s.GroupBy);
            if (s.OrderBy != null) sb.Append(" ORDER BY ").Append(s.OrderBy);
            if (s.Limit != null || s.Offset != null) sb.Append(" LIMIT ").Append(s.Limit ?? "18446744073709551615");
            if (s.Offset != null) sb.Append(" OFFSET ").Append(s.Offset);
            return sb.ToString();
        }

        List<string> LeafColumns(Sel s)
        {
            return Leaves(s.Type).Select(path => s.Resolve(path) + " AS " + Q(Name(path))).ToList();
        }

        /// <summary>The select list for a value: one column per primitive leaf, named after its path.</summary>
        List<string> Columns(DbExpression e)
        {
            return Flatten(e).Select(c => c.Value + " AS " + Q(Name(c.Key))).ToList();
        }

        IEnumerable<KeyValuePair<List<string>, string>> Flatten(DbExpression e)
        {
            if (!(e.ResultType.EdmType is StructuralType))
                return new[] { new KeyValuePair<List<string>, string>(new List<string>(), Expr(e)) };
            if (e.ExpressionKind == DbExpressionKind.NewInstance)
            {
                var n = (DbNewInstanceExpression)e;
                var props = Properties(e.ResultType);
                return n.Arguments.SelectMany((a, i) => Flatten(a).Select(c =>
                    new KeyValuePair<List<string>, string>(new[] { props[i].Name }.Concat(c.Key).ToList(), c.Value)));
            }
            if (e.ExpressionKind == DbExpressionKind.Null)
                return Leaves(e.ResultType).Select(p => new KeyValuePair<List<string>, string>(p, "NULL"));
            string variable;
            var path = PathOf(e, out variable);
            return Leaves(e.ResultType).Select(p => new KeyValuePair<List<string>, string>(p, Var(variable)(path.Concat(p).ToList())));
        }

        static List<EdmProperty> Properties(TypeUsage type)
        {
            return ((StructuralType)type.EdmType).Members.OfType<EdmProperty>().ToList();
        }

        static IEnumerable<List<string>> Leaves(TypeUsage type)
        {
            if (!(type.EdmType is StructuralType)) return new[] { new List<string>() };
            return Properties(type).SelectMany(p => Leaves(p.TypeUsage).Select(sub => new[] { p.Name }.Concat(sub).ToList()));
        }

        static string Name(IList<string> path)
        {
            var name = path.Count == 0 ? "X" : string.Join(".", path);
            return name.Length <= 64 ? name : name.Substring(0, 50) + "_" + ((uint)name.GetHashCode()).ToString("x8");
        }

        static Func<IList<string>, string> AliasColumns(string alias)
        {
            return path => Q(alias) + "." + Q(Name(path));
        }

        string Keys(IEnumerable<DbSortClause> keys)
        {
            return string.Join(", ", keys.Select(k => Expr(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        string NewAlias()
        {
            return "q" + (++aliasCount).ToString(Inv);
        }

        static TypeUsage Element(DbExpression e)
        {
            return ((CollectionType)e.ResultType.EdmType).TypeUsage;
        }

        static string Table(EntitySetBase set)
        {
            // The schema ("dbo" by code-first convention) is left out: tables live in the connection's database.
            var entitySet = set as EntitySet;
            return Q(entitySet != null && !string.IsNullOrEmpty(entitySet.Table) ? entitySet.Table : set.Name);
        }

        static string Q(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        Func<IList<string>, string> Var(string name)
        {
            Func<IList<string>, string> resolve;
            if (!vars.TryGetValue(name, out resolve) || resolve == null)
                throw new NotSupportedException("MySQL provider stand-in: variable " + name + " is not in scope");
            return resolve;
        }

        static List<string> PathOf(DbExpression e, out string variable)
        {
            var path = new List<string>();
            while (e.ExpressionKind == DbExpressionKind.Property)
            {
                var p = (DbPropertyExpression)e;
                path.Insert(0, p.Property.Name);
                e = p.Instance;
            }
            if (e.ExpressionKind != DbExpressionKind.VariableReference)
                throw new NotSupportedException("MySQL provider stand-in: property of " + e.ExpressionKind);
            variable = ((DbVariableReferenceExpression)e).VariableName;
            return path;
        }

        // ---------------------------------------------------------------- scalar expressions

        string Expr(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                {
                    var c = (DbConstantExpression)e;
                    if (!dml) return Literal(c.Value);
                    var name = "p" + Parameters.Count.ToString(Inv);
                    Parameters.Add(new Param { Name = name, Type = c.ResultType, Value = c.Value });
                    return "@" + name;
                }
                case DbExpressionKind.Null: return "NULL";
                case DbExpressionKind.ParameterReference: return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Property:
                case DbExpressionKind.VariableReference:
                {
                    string variable;
                    var path = PathOf(e, out variable);
                    return Var(variable)(path);
                }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Plus: return Binary(e, " + ");
                case DbExpressionKind.Minus: return Binary(e, " - ");
                case DbExpressionKind.Multiply: return Binary(e, " * ");
                case DbExpressionKind.Modulo: return Binary(e, " % ");
                case DbExpressionKind.Divide: return Binary(e, IsInteger(e.ResultType) ? " DIV " : " / ");
                case DbExpressionKind.Not:
                {
                    var argument = ((DbNotExpression)e).Argument;
                    if (argument.ExpressionKind == DbExpressionKind.IsEmpty) // Any()
                        return "EXISTS (" + Render(Rel(((DbIsEmptyExpression)argument).Argument, NewAlias())) + ")";
                    return "(NOT " + Expr(argument) + ")";
                }
                case DbExpressionKind.UnaryMinus: return "(-" + Expr(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.IsNull: return "(" + Expr(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Case:
                {
                    var c = (DbCaseExpression)e;
                    var sb = new StringBuilder("CASE");
                    for (var i = 0; i < c.When.Count; i++)
                        sb.Append(" WHEN ").Append(Expr(c.When[i])).Append(" THEN ").Append(Expr(c.Then[i]));
                    return sb.Append(" ELSE ").Append(Expr(c.Else)).Append(" END").ToString();
                }
                case DbExpressionKind.Cast: return Cast(((DbCastExpression)e).Argument, e.ResultType);
                case DbExpressionKind.In:
                {
                    var i = (DbInExpression)e;
                    return i.List.Count == 0 ? "(1 = 0)" : "(" + Expr(i.Item) + " IN (" + string.Join(", ", i.List.Select(Expr)) + "))";
                }
                case DbExpressionKind.Like:
                {
                    var l = (DbLikeExpression)e;
                    var escape = l.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Expr(l.Escape);
                    return "(" + Expr(l.Argument) + " LIKE " + Expr(l.Pattern) + escape + ")";
                }
                case DbExpressionKind.Function: return Function((DbFunctionExpression)e);
                case DbExpressionKind.IsEmpty: return "NOT EXISTS (" + Render(Rel(((DbIsEmptyExpression)e).Argument, NewAlias())) + ")";
                case DbExpressionKind.Element: return "(" + Render(Rel(((DbElementExpression)e).Argument, NewAlias())) + ")";
            }
            throw new NotSupportedException("MySQL provider stand-in: expression " + e.ExpressionKind);
        }

        string Binary(DbExpression e, string op)
        {
            var b = e as DbBinaryExpression;
            if (b != null) return "(" + Expr(b.Left) + op + Expr(b.Right) + ")";
            var a = (DbArithmeticExpression)e;
            return "(" + Expr(a.Arguments[0]) + op + Expr(a.Arguments[1]) + ")";
        }

        static bool IsInteger(TypeUsage type)
        {
            var p = type.EdmType as PrimitiveType;
            if (p == null) return false;
            switch (p.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.SByte: case PrimitiveTypeKind.Int32: case PrimitiveTypeKind.Int64: return true;
                default: return false;
            }
        }

        string Cast(DbExpression argument, TypeUsage type)
        {
            var p = type.EdmType as PrimitiveType;
            if (p == null) throw new NotSupportedException("MySQL provider stand-in: cast to " + type.EdmType.FullName);
            string target;
            switch (p.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int32: case PrimitiveTypeKind.Int64: target = "SIGNED"; break;
                case PrimitiveTypeKind.Single: case PrimitiveTypeKind.Double: target = "DOUBLE"; break;
                case PrimitiveTypeKind.String: target = "CHAR"; break;
                case PrimitiveTypeKind.DateTime: target = "DATETIME(6)"; break;
                case PrimitiveTypeKind.Time: target = "TIME(6)"; break;
                default: throw new NotSupportedException("MySQL provider stand-in: cast to " + p.PrimitiveTypeKind);
            }
            return "CAST(" + Expr(argument) + " AS " + target + ")";
        }

        static string Literal(object value)
        {
            if (value is bool) return (bool)value ? "1" : "0";
            var s = value as string;
            if (s != null) return "'" + s.Replace("\\", "\\\\").Replace("'", "''") + "'";
            if (value is DateTime) return "CAST('" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.ffffff", Inv) + "' AS DATETIME(6))";
            if (value is TimeSpan)
            {
                var t = (TimeSpan)value;
                var text = (t < TimeSpan.Zero ? "-" : "") + ((long)Math.Abs(t.TotalHours)).ToString(Inv) + t.ToString("\\:mm\\:ss\\.ffffff", Inv);
                return "CAST('" + text + "' AS TIME(6))";
            }
            if (value is double || value is float)
            {
                var d = Convert.ToDouble(value, Inv);
                if (double.IsNaN(d) || double.IsInfinity(d)) throw new NotSupportedException("MySQL provider stand-in: constant " + d);
                return d.ToString("R", Inv);
            }
            if (value is sbyte || value is int || value is long)
                return Convert.ToString(value, Inv);
            // A decimal constant ends at this throw, while the package's generator writes it as a
            // numeric literal.
            throw new NotSupportedException("MySQL provider stand-in: constant of type " + value.GetType());
        }

        string Aggregate(DbAggregate aggregate)
        {
            var f = aggregate as DbFunctionAggregate;
            if (f == null || f.Function.NamespaceName != "Edm")
                throw new NotSupportedException("MySQL provider stand-in: aggregate " + aggregate.GetType().Name);
            string name;
            switch (f.Function.Name)
            {
                case "Count": case "BigCount": name = "COUNT"; break;
                case "Sum": name = "SUM"; break;
                case "Max": name = "MAX"; break;
                case "Min": name = "MIN"; break;
                case "Avg": name = "AVG"; break;
                default: throw new NotSupportedException("MySQL provider stand-in: aggregate " + f.Function.FullName);
            }
            return name + "(" + (f.Distinct ? "DISTINCT " : "") + Expr(f.Arguments[0]) + ")";
        }

        /// <summary>
        /// Only these three canonical functions and IndexOf are translated. Others, such as
        /// Substring, Trim, ToUpper, Concat and the date-part functions, throw
        /// NotSupportedException here, while the package's generator maps them to MySQL functions.
        /// </summary>
        static readonly Dictionary<string, string> SameFunctions = new Dictionary<string, string>
        {
            { "ToLower", "LOWER" }, { "Length", "CHAR_LENGTH" }, { "Replace", "REPLACE" },
        };

        string Function(DbFunctionExpression e)
        {
            var f = e.Function;
            if (f.NamespaceName != "Edm")
                throw new NotSupportedException("MySQL provider stand-in: function " + f.FullName);
            var args = e.Arguments.Select(Expr).ToList();
            string sqlName;
            if (SameFunctions.TryGetValue(f.Name, out sqlName))
                return sqlName + "(" + string.Join(", ", args) + ")";
            if (f.Name == "IndexOf")
                return "LOCATE(" + args[0] + ", " + args[1] + ")";
            throw new NotSupportedException("MySQL provider stand-in: function " + f.FullName);
        }
    }
}
