/*
 * Turns a deserialized Expr tree into a LINQ expression over a type T, and builds ordering lambdas
 * from property names. ParseExpressionOf creates one parameter and hands the root join to
 * ParseTree. ParseTree walks the children in order, recursing into nested joins and turning each
 * rule into a method call or comparison on the named property, then folds them together with the
 * join's operator. ParsePredicateOf compiles that lambda for in-memory use. The sql flag chooses,
 * for contains and date comparisons, between this assembly's in-memory helpers and methods Entity
 * Framework can translate.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace garsavan.Basics.Expressions
{
    /// <summary>
    /// The MethodInfo fields are looked up once per instance, at construction. MethodEnumContains
    /// is the open generic two-argument Enumerable.Contains, closed over string when an in rule is
    /// built. An instance holds no other state, so one parser can serve many calls.
    /// </summary>
    public class ExpressionParser
    {
        // .StartsWith Method
        private readonly MethodInfo MethodStartsWith = typeof(string)
            .GetMethod("StartsWith", new Type[] { typeof(string) });

        // .EndsWith Method
        private readonly MethodInfo MethodEndsWith = typeof(string)
            .GetMethod("EndsWith", new Type[] { typeof(string) });

        // .Like Method
        private readonly MethodInfo MethodLike = typeof(string)
            .GetMethod("Contains", new Type[] { typeof(string) });

        // .ContainsIgnoreCase Method
        private readonly MethodInfo MethodContainsIgnoreCase = typeof(string)
            .GetExtensionMethod(Assembly.GetExecutingAssembly(), "ContainsIgnoreCase", new Type[] { typeof(string) });

        // .TruncateTime Method for db datatype
        private readonly MethodInfo MethodSqlDate = typeof(DbFunctions)
            .GetMethod("TruncateTime", new Type[] { typeof(DateTime?) });

        // .TruncateTime Method
        private readonly MethodInfo MethodDate = typeof(DateTime?)
            .GetExtensionMethod(Assembly.GetExecutingAssembly(), "TruncateTime", new Type[0]);

        // .Enumerable.Contains Method
        private readonly MethodInfo MethodEnumContains =
            typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public).Single(m => m.Name == "Contains" && m.GetParameters().Length == 2);

        /// <summary>
        /// Finds the property by name, ignoring case, and maps its CLR type onto an alias string
        /// Check recognises; for example, a DateTime? property gives "date?". Any other type, such
        /// as an enum or Guid, returns null, which sends the rule to the parser's default constant
        /// branch.
        /// </summary>
        private string GetType<T>(string propertyname)
        {
            var property = typeof(T).GetProperty(propertyname, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
            var typee = property.PropertyType;
            if (typee != null)
            {
                if (property.PropertyType == typeof(string)) return "string";
                if (property.PropertyType == typeof(int)) return "int";
                if (property.PropertyType == typeof(short)) return "short";
                if (property.PropertyType == typeof(long)) return "long";
                if (property.PropertyType == typeof(DateTime)) return "date";
                if (property.PropertyType == typeof(decimal)) return "decimal";
                if (property.PropertyType == typeof(bool)) return "bool";
                if (property.PropertyType == typeof(int?)) return "int?";
                if (property.PropertyType == typeof(short?)) return "short?";
                if (property.PropertyType == typeof(long?)) return "long?";
                if (property.PropertyType == typeof(DateTime?)) return "date?";
                if (property.PropertyType == typeof(decimal?)) return "decimal?";
                if (property.PropertyType == typeof(bool?)) return "bool?";
            }
            return null;
        }

        /// <summary>
        /// Builds the body for one join node. The result accumulates in âst: the first child
        /// becomes it unchanged and each later child is combined on the right, so children a, b, c
        /// become ((a op b) op c). The join's Not is applied last, around the whole group.
        /// </summary>
        private Expression ParseTree<T>(ExprJoin jrule, ParameterExpression parm, bool sql)
        {
            Expression âst = null;

            Binder binder = null;

            // The null check lets the first child pass through without calling binder.
            Expression bind(Expression cm, Expression cn)
            {
                if (cm != null)
                    return binder(cm, cn);
                return cn;
            }

            switch (jrule.Join)
            {
                case var match when Check.IsAnd(match):
                    // Expression.And and Expression.Or build the non-short-circuiting & and | on
                    // bool operands, so a compiled predicate evaluates every child.
                    binder = Expression.And;
                    break;

                case var match when Check.IsOr(match):
                    binder = Expression.Or;
                    break;
            }

            foreach (var rule in jrule.Rules)
            {
                if (rule.IsJoin)
                {
                    // Nested joins reuse the same parameter, so every property access in the tree
                    // refers to one lambda argument.
                    var exp = ParseTree<T>(rule as ExprJoin, parm, sql);

                    âst = bind(âst, exp);
                }
                else
                {
                    var r = rule as ExprRule;

                    // field
                    Expression left = Expression.Property(parm, r.Field);

                    // A rule without Type gets one inferred from T's property. The result is
                    // written back onto the rule object, so parsing changes the caller's tree.
                    if (r.Type == null) r.Type = GetType<T>(r.Field);

                    // String operators are tried first and end with continue, so they skip the
                    // typed constant below and pass Value through as is, whatever Type says.
                    switch (r.Operator)
                    {
                        case var match when Check.IsIn(match):
                            var callm = MethodEnumContains.MakeGenericMethod(typeof(string));
                            var convm = r.Value;
                            // Builds Enumerable.Contains<string>(Value, $.Field). Value must be a
                            // string sequence, such as the List<string> ExprConverter creates for
                            // a JSON array, and the field must be a string.
                            var exprm = Expression.Call(callm, Expression.Constant(convm), left);

                            âst = bind(âst, exprm);
                            continue;

                        case var match when Check.IsStartsWith(match):
                            var call = r.Value;
                            var expr = Expression.Call(left,
                                MethodStartsWith, Expression.Constant(call));

                            âst = bind(âst, expr);
                            continue;

                        case var match when Check.IsEndsWith(match):
                            var call1 = r.Value;
                            var expr1 = Expression.Call(left,
                                MethodEndsWith, Expression.Constant(call1));

                            âst = bind(âst, expr1);
                            continue;

                        case var match when Check.IsContains(match):
                            // In-memory predicates call this assembly's ContainsIgnoreCase
                            // extension. With sql set, plain string.Contains is used, which Entity
                            // Framework can translate into the query.
                            if (!sql)
                            {
                                var call2 = r.Value;
                                var expr2 = Expression.Call(MethodContainsIgnoreCase, left,
                                    Expression.Constant(call2));

                                âst = bind(âst, expr2);
                            }
                            else
                            {
                                var call2 = r.Value;
                                var expr2 = Expression.Call(left,
                                    MethodLike, Expression.Constant(call2));

                                âst = bind(âst, expr2);
                            }
                            continue;
                    }

                    ConstantExpression right = null;

                    // The constant gets the same CLR type as the property, so the comparison nodes
                    // below accept both operands. For example, Type "int" with Value "42" gives an
                    // int 42, while Type "int?" with a null Value gives a null typed as int?.
                    switch (r.Type)
                    {
                        case var match when Check.IsDecimal(match):
                            right = Expression.Constant(Convert.ToDecimal(r.Value));
                            break;

                        case var match when Check.IsInt(match):
                            // Convert.ToInt32 returns 0 for a null Value, so non-nullable types
                            // turn a missing value into zero.
                            right = Expression.Constant(Convert.ToInt32(r.Value));
                            break;

                        case var match when Check.IsShort(match):
                            right = Expression.Constant(Convert.ToInt16(r.Value));
                            break;

                        case var match when Check.IsLong(match):
                            right = Expression.Constant(Convert.ToInt64(r.Value));
                            break;

                        case var match when Check.IsDate(match):
                            // The date constant is typed DateTime? because the date branches below
                            // compare it with the property converted to DateTime?.
                            right = Expression.Constant(Convert.ToDateTime(r.Value), typeof(DateTime?));
                            break;

                        case var match when Check.IsNullableDecimal(match):
                            right = r.Value == null ? Expression.Constant(null, typeof(decimal?)) : Expression.Constant(Convert.ToDecimal(r.Value), typeof(decimal?));
                            break;

                        case var match when Check.IsNullableInt(match):
                            right = r.Value == null ? Expression.Constant(null, typeof(int?)) : Expression.Constant(Convert.ToInt32(r.Value), typeof(int?));
                            break;

                        case var match when Check.IsNullableShort(match):
                            right = r.Value == null ? Expression.Constant(null, typeof(short?)) : Expression.Constant(Convert.ToInt16(r.Value), typeof(short?));
                            break;

                        case var match when Check.IsNullableLong(match):
                            right = r.Value == null ? Expression.Constant(null, typeof(long?)) : Expression.Constant(Convert.ToInt64(r.Value), typeof(long?));
                            break;

                        case var match when Check.IsNullableDate(match):
                            right = r.Value == null ? Expression.Constant(null, typeof(DateTime?)) : Expression.Constant(Convert.ToDateTime(r.Value), typeof(DateTime?));
                            break;

                        // Types with no case here, including string, bool and a null Type, keep
                        // Value as a constant of its own runtime type.
                        default:
                            right = Expression.Constant(r.Value);
                            break;
                    }

                    BinaryExpression binary = null;

                    // An operator that matches none of these cases adds nothing, so the rule is
                    // left out of the result.
                    switch (r.Operator)
                    {
                        case var match when Check.IsEqual(match):
                            switch (r.Type)
                            {
                                // Only Type "date" takes this path. The property is lifted to
                                // DateTime? and cut to its date part, by this assembly's
                                // TruncateTime extension in memory or by DbFunctions.TruncateTime
                                // with sql set. The constant is not truncated, so its time of day
                                // still counts. A "date?" rule compares the raw values instead.
                                case var match2 when Check.IsDate(match2):
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    // DbFunctions.TruncateTime works only inside a query that
                                    // Entity Framework translates, so sql belongs only on lambdas
                                    // meant for such a query.
                                    var compare2 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    // Both sides are DateTime?, as Expression.Equal needs operands
                                    // of one type.
                                    binary = Expression.Equal(compare2, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.Equal(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;

                        case var match when Check.IsNotEqual(match):
                            switch (r.Type)
                            {
                                case var match2 when Check.IsDate(match2):
                                    // Same date handling as the equality case, using NotEqual; the
                                    // remaining comparison operators repeat it.
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    var compare3 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    binary = Expression.NotEqual(compare3, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.NotEqual(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;

                        case var match when Check.IsGreaterThan(match):
                            switch (r.Type)
                            {
                                case var match2 when Check.IsDate(match2):
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    var compare4 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    binary = Expression.GreaterThan(compare4, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.GreaterThan(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;

                        case var match when Check.IsGreaterEqual(match):
                            switch (r.Type)
                            {
                                case var match2 when Check.IsDate(match2):
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    var compare5 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    binary = Expression.GreaterThanOrEqual(compare5, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.GreaterThanOrEqual(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;

                        case var match when Check.IsLessEqual(match):
                            switch (r.Type)
                            {
                                case var match2 when Check.IsDate(match2):
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    var compare6 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    binary = Expression.LessThanOrEqual(compare6, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.LessThanOrEqual(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;

                        case var match when Check.IsLessThan(match):
                            switch (r.Type)
                            {
                                case var match2 when Check.IsDate(match2):
                                    var char2 = Expression.Convert(left, typeof(DateTime?));
                                    var compare7 = !sql ? Expression.Call(MethodDate, char2) : Expression.Call(null, MethodSqlDate, char2);
                                    binary = Expression.LessThan(compare7, right);

                                    âst = bind(âst, binary);
                                    break;
                                default:
                                    binary = Expression.LessThan(left, right);

                                    âst = bind(âst, binary);
                                    break;
                            }
                            break;
                    }
                }
            }

            // Not wraps the folded group, so a negated join of a and b yields !(a & b).
            âst = jrule.Not ? Expression.Not(âst) : âst;

            return âst;
        }

        /// <summary>
        /// The root must be an ExprJoin, which the &amp;, | and ! operators on Expr always return.
        /// The parameter is named "$", as in the sample body below.
        /// </summary>
        public Expression<Func<T, bool>> ParseExpressionOf<T>(Expr rule, bool sql = false)
        {
            // => $
            var parm = Expression.Parameter(typeof(T), "$");

            // rule
            var âst = ParseTree<T>(rule as ExprJoin, parm, sql);

            // Reduction applies only to nodes that report CanReduce, and ReduceAndCheck also
            // verifies the reduced node's type.
            if (âst.CanReduce)
            {
                âst = âst.ReduceAndCheck();
            }

            // $ => $.Property1 > value1 && $.Property2 == value2
            return Expression.Lambda<Func<T, bool>>(âst, parm);
        }

        /// <summary>
        /// Compiles a new delegate on every call, so callers who filter repeatedly can keep the
        /// returned function.
        /// </summary>
        public Func<T, bool> ParsePredicateOf<T>(Expr rule, bool sql = false)
        {
            var expr = ParseExpressionOf<T>(rule, sql);

            return expr.Compile();
        }

        /// <summary>
        /// The property is boxed to object so one lambda type fits any property type, letting the
        /// four ordering methods share this helper.
        /// </summary>
        private Expression<Func<T, object>> ParseOrderExpressionOf<T>(string propertyname)
        {
            // => $
            var parm = Expression.Parameter(typeof(T), "$");

            // => (object)$.Property
            var body = Expression.Convert(Expression.Property(parm, propertyname), typeof(object));

            // $ => (object)$.Property
            return Expression.Lambda<Func<T, object>>(body, parm);
        }

        /// <summary>
        /// Starts an ordering. The IOrderedQueryable overloads below add a secondary key with
        /// ThenBy instead, and C# picks them whenever the source's static type is already ordered.
        /// </summary>
        public IOrderedQueryable<T> OrderBy<T>(IQueryable<T> source, string propertyname)
        {
            var exp = ParseOrderExpressionOf<T>(propertyname);
            return Queryable.OrderBy(source, exp);
        }

        public IOrderedQueryable<T> OrderByDesc<T>(IQueryable<T> source, string propertyname)
        {
            var exp = ParseOrderExpressionOf<T>(propertyname);
            return Queryable.OrderByDescending(source, exp);
        }

        /// <summary>
        /// Passing the result of an earlier OrderBy keeps that order and breaks ties on this
        /// property.
        /// </summary>
        public IOrderedQueryable<T> OrderBy<T>(IOrderedQueryable<T> source, string propertyname)
        {
            var exp = ParseOrderExpressionOf<T>(propertyname);
            return Queryable.ThenBy(source, exp);
        }

        public IOrderedQueryable<T> OrderByDesc<T>(IOrderedQueryable<T> source, string propertyname)
        {
            var exp = ParseOrderExpressionOf<T>(propertyname);
            return Queryable.ThenByDescending(source, exp);
        }

        /// <summary>
        /// Matches the signature of Expression.And and Expression.Or, so either method group can be
        /// stored in binder.
        /// </summary>
        private delegate Expression Binder(Expression left, Expression right);
    }
}
