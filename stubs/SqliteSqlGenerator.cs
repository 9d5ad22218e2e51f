// Part of the Entity Framework 6 provider stand-in (see SqliteProviderServices.cs): writes a
// command tree as SQLite SQL. Each relational node becomes a sub-select whose columns are named by
// their path in the node's row type ("Extent1.Pid" below a join), and every constant and
// parameter reaches SQLite as a command parameter.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace Stubs
{
    internal class SqliteSqlGenerator
    {
        public readonly List<KeyValuePair<string, object>> Parameters = new List<KeyValuePair<string, object>>();
        public string Text { get; private set; }
        public Type[] ColumnTypes { get; private set; }

        /// <summary>In an insert, update or delete, a column is named without its table.</summary>
        private readonly bool modification;
        private readonly Dictionary<string, string> groupVariables = new Dictionary<string, string>();

        public SqliteSqlGenerator(DbCommandTree tree)
        {
            ColumnTypes = new Type[0];
            var query = tree as DbQueryCommandTree;
            if (query != null)
            {
                foreach (var parameter in tree.Parameters)
                {
                    Parameters.Add(new KeyValuePair<string, object>(parameter.Key, null));
                }
                Text = Select(query.Query);
                ColumnTypes = Leaves(Element(query.Query), "").Select(l => l.Value).ToArray();
                return;
            }
            modification = true;
            var target = ((DbModificationCommandTree)tree).Target;
            string table = Table(target.Expression);
            var insert = tree as DbInsertCommandTree;
            var update = tree as DbUpdateCommandTree;
            var delete = tree as DbDeleteCommandTree;
            if (insert != null)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                Text = clauses.Count == 0 ? "INSERT INTO " + table + " DEFAULT VALUES"
                    : "INSERT INTO " + table + " (" + string.Join(", ", clauses.Select(c => Sql(c.Property)))
                        + ") VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")";
                Returning(insert.Returning, table, "rowid = last_insert_rowid()");
            }
            else if (update != null)
            {
                var clauses = update.SetClauses.Cast<DbSetClause>().Select(c => Sql(c.Property) + " = " + Sql(c.Value)).ToList();
                string predicate = Sql(update.Predicate);
                Text = "UPDATE " + table + " SET " + (clauses.Count == 0 ? "rowid = rowid" : string.Join(", ", clauses)) + " WHERE " + predicate;
                Returning(update.Returning, table, predicate);
            }
            else
            {
                Text = "DELETE FROM " + table + " WHERE " + Sql(delete.Predicate);
            }
        }

        private void Returning(DbExpression returning, string table, string row)
        {
            if (returning != null)
            {
                Text += "; SELECT " + Columns(returning) + " FROM " + table + " WHERE " + row;
                ColumnTypes = Leaves(returning.ResultType.EdmType, "").Select(l => l.Value).ToArray();
            }
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Table(DbExpression scan)
        {
            var set = ((DbScanExpression)scan).Target;
            return Quote(set.Table ?? set.Name);
        }

        private static EdmType Element(DbExpression relation)
        {
            return ((CollectionType)relation.ResultType.EdmType).TypeUsage.EdmType;
        }

        private static string Path(string prefix, string name)
        {
            return prefix == "" ? name : name == "" ? prefix : prefix + "." + name;
        }

        /// <summary>The primitive columns of a type, each named by its path, with its CLR type.</summary>
        private static IEnumerable<KeyValuePair<string, Type>> Leaves(EdmType type, string prefix)
        {
            var structure = type as StructuralType;
            if (structure == null)
            {
                return new[] { new KeyValuePair<string, Type>(prefix == "" ? "value" : prefix, ((PrimitiveType)type).ClrEquivalentType) };
            }
            return structure.Members.OfType<EdmProperty>().SelectMany(p => Leaves(p.TypeUsage.EdmType, Path(prefix, p.Name)));
        }

        /// <summary>The SQL of each primitive column that an expression of any type gives, named by its path.</summary>
        private IEnumerable<KeyValuePair<string, string>> Leaves(DbExpression e, string prefix)
        {
            if (!(e.ResultType.EdmType is StructuralType))
            {
                return new[] { new KeyValuePair<string, string>(prefix == "" ? "value" : prefix, Sql(e)) };
            }
            var instance = e as DbNewInstanceExpression;
            if (instance != null)
            {
                var members = ((StructuralType)e.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                return instance.Arguments.SelectMany((a, i) => Leaves(a, Path(prefix, members[i].Name)));
            }
            return Leaves(e.ResultType.EdmType, "").Select(l => new KeyValuePair<string, string>(Path(prefix, l.Key),
                e.ExpressionKind == DbExpressionKind.Null ? "NULL" : Column(e, l.Key)));
        }

        /// <summary>The column that a property path from a variable names, with the path's own column below it.</summary>
        private string Column(DbExpression reference, string leaf)
        {
            string path = Path(Below(reference), leaf);
            return Alias(reference) + Quote(path == "" ? "value" : path);
        }

        /// <summary>The path of a property below the variable that it starts from.</summary>
        private static string Below(DbExpression e)
        {
            var property = e as DbPropertyExpression;
            return property == null ? "" : Path(Below(property.Instance), property.Property.Name);
        }

        /// <summary>The quoted alias, with a dot, of the variable that a property path starts from (nothing in a modification).</summary>
        private string Alias(DbExpression e)
        {
            var property = e as DbPropertyExpression;
            if (property != null)
            {
                return Alias(property.Instance);
            }
            string variable = ((DbVariableReferenceExpression)e).VariableName;
            string alias;
            return modification ? "" : Quote(groupVariables.TryGetValue(variable, out alias) ? alias : variable) + ".";
        }

        private string Columns(DbExpression e)
        {
            return string.Join(", ", Leaves(e, "").Select(l => l.Value + " AS " + Quote(l.Key)));
        }

        private string From(DbExpressionBinding binding)
        {
            return "(" + Select(binding.Expression) + ") AS " + Quote(binding.VariableName);
        }

        private string OrderBy(IEnumerable<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Sql(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        /// <summary>A relational expression as a SELECT whose columns are named by their paths in its element type.</summary>
        private string Select(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT " + string.Join(", ", Leaves(Element(e), "").Select(l => Quote(l.Key))) + " FROM " + Table(e);
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)e;
                    return "SELECT * FROM " + From(sort.Input) + OrderBy(sort.SortOrder);
                case DbExpressionKind.Skip:
                    var skip = (DbSkipExpression)e;
                    return "SELECT * FROM " + From(skip.Input) + OrderBy(skip.SortOrder) + " LIMIT -1 OFFSET " + Sql(skip.Count);
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)e;
                    return "SELECT * FROM (" + Select(limit.Argument) + ") LIMIT " + Sql(limit.Limit);
                case DbExpressionKind.Distinct:
                    return "SELECT DISTINCT * FROM (" + Select(((DbDistinctExpression)e).Argument) + ")";
                case DbExpressionKind.UnionAll:
                    var union = (DbUnionAllExpression)e;
                    return "SELECT * FROM (" + Select(union.Left) + ") UNION ALL SELECT * FROM (" + Select(union.Right) + ")";
                case DbExpressionKind.CrossJoin:
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                    var join = e as DbJoinExpression;
                    var inputs = join == null ? ((DbCrossJoinExpression)e).Inputs : new[] { join.Left, join.Right };
                    var members = ((RowType)Element(e)).Properties;
                    string columns = string.Join(", ", inputs.SelectMany((b, i) => Leaves(Element(b.Expression), "").Select(l =>
                        Quote(b.VariableName) + "." + Quote(l.Key) + " AS " + Quote(Path(members[i].Name, l.Key)))));
                    string sources = join == null ? string.Join(", ", inputs.Select(From))
                        : From(join.Left) + (e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER" : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER" : " FULL OUTER")
                            + " JOIN " + From(join.Right) + " ON " + Sql(join.JoinCondition);
                    return "SELECT " + columns + " FROM " + sources;
                case DbExpressionKind.GroupBy:
                    var group = (DbGroupByExpression)e;
                    groupVariables[group.Input.GroupVariableName] = group.Input.VariableName;
                    var names = ((RowType)Element(e)).Properties;
                    var keys = group.Keys.Select(Sql).ToList();
                    var values = keys.Concat(group.Aggregates.Select(a => Aggregate((DbFunctionAggregate)a)));
                    return "SELECT " + string.Join(", ", values.Select((v, i) => v + " AS " + Quote(names[i].Name)))
                        + " FROM (" + Select(group.Input.Expression) + ") AS " + Quote(group.Input.VariableName)
                        + (keys.Count == 0 ? "" : " GROUP BY " + string.Join(", ", keys));
                default:
                    // Other relational kinds throw here rather than becoming SQL, among them
                    // Except, Intersect, Element, and the CrossApply and OuterApply joins that
                    // some LINQ queries produce.
                    throw new NotSupportedException("SQLite stand-in: relational expression " + e.ExpressionKind);
            }
        }

        private string Aggregate(DbFunctionAggregate aggregate)
        {
            string name = aggregate.Function.Name;
            string function = name == "BigCount" ? "COUNT" : name == "Average" ? "AVG" : name.ToUpperInvariant();
            return function + "(" + (aggregate.Distinct ? "DISTINCT " : "") + string.Join(", ", aggregate.Arguments.Select(Sql)) + ")";
        }

        private string Parameter(object value)
        {
            string name = "p" + Parameters.Count;
            Parameters.Add(new KeyValuePair<string, object>(name, value));
            return "@" + name;
        }

        private static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " },
            { DbExpressionKind.LessThan, " < " }, { DbExpressionKind.LessThanOrEquals, " <= " },
            { DbExpressionKind.GreaterThan, " > " }, { DbExpressionKind.GreaterThanOrEquals, " >= " },
            { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " },
            { DbExpressionKind.Plus, " + " }, { DbExpressionKind.Minus, " - " }, { DbExpressionKind.Multiply, " * " },
            { DbExpressionKind.Divide, " / " }, { DbExpressionKind.Modulo, " % " }
        };

        /// <summary>A scalar expression as SQL.</summary>
        private string Sql(DbExpression e)
        {
            string op;
            if (Operators.TryGetValue(e.ExpressionKind, out op))
            {
                var arithmetic = e as DbArithmeticExpression;
                var binary = e as DbBinaryExpression;
                return "(" + (arithmetic != null ? string.Join(op, arithmetic.Arguments.Select(Sql)) : Sql(binary.Left) + op + Sql(binary.Right)) + ")";
            }
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Parameter(((DbConstantExpression)e).Value);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Property:
                case DbExpressionKind.VariableReference:
                    return Column(e, "");
                case DbExpressionKind.Not:
                    return "(NOT " + Sql(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.UnaryMinus:
                    return "(-" + Sql(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Leaves(((DbIsNullExpression)e).Argument, "").First().Value + " IS NULL)";
                case DbExpressionKind.Like:
                    var like = (DbLikeExpression)e;
                    return "(" + Sql(like.Argument) + " LIKE " + Sql(like.Pattern)
                        + (like.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Sql(like.Escape)) + ")";
                case DbExpressionKind.Case:
                    var @case = (DbCaseExpression)e;
                    return "(CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Sql(w) + " THEN " + Sql(@case.Then[i])))
                        + " ELSE " + Sql(@case.Else) + " END)";
                case DbExpressionKind.Cast:
                    var kind = ((PrimitiveType)e.ResultType.EdmType).PrimitiveTypeKind;
                    string type = kind == PrimitiveTypeKind.String || kind == PrimitiveTypeKind.DateTime ? "TEXT"
                        : kind == PrimitiveTypeKind.Double || kind == PrimitiveTypeKind.Single || kind == PrimitiveTypeKind.Decimal ? "REAL" : "INTEGER";
                    return "CAST(" + Sql(((DbCastExpression)e).Argument) + " AS " + type + ")";
                case DbExpressionKind.Function:
                    var function = ((DbFunctionExpression)e).Function;
                    if (function.FullName != "Edm.ToLower" && function.FullName != "Edm.ToUpper")
                    {
                        // Every canonical function except ToLower and ToUpper throws, so LINQ uses
                        // of string Length, Trim, Substring or date parts fail at query time
                        // instead of being translated as a full provider would.
                        throw new NotSupportedException("SQLite stand-in: function " + function.FullName);
                    }
                    return function.Name.Substring(2).ToUpperInvariant() + "(" + Sql(((DbFunctionExpression)e).Arguments[0]) + ")";
                default:
                    throw new NotSupportedException("SQLite stand-in: expression " + e.ExpressionKind);
            }
        }
    }
}
