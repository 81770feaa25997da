// Stands in for DevExpress.Data's LINQ server mode (DevExpress.Data.dll): EntityInstantFeedbackSource asks its
// GetQueryable handler for the query, and a grid shows that query's rows, filtered by the view's filter string
// and sorted by the view's sorting (else by DefaultSorting); DismissQueryable lets go of the query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Linq
{
    public class GetQueryableEventArgs : EventArgs
    {
        public IQueryable QueryableSource { get; set; }
        public object Tag { get; set; }
    }

    public class EntityInstantFeedbackSource : Component, IListSource
    {
        private GetQueryableEventArgs _current;

        public event EventHandler<GetQueryableEventArgs> GetQueryable;
        public event EventHandler<GetQueryableEventArgs> DismissQueryable;

        /// <summary>Field and direction pairs, e.g. "Matchcode ASC" or "Belegjahr DESC, Belegnummer".</summary>
        public string DefaultSorting { get; set; }
        public Type DesignTimeElementType { get; set; }
        /// <summary>The field that tells the rows apart.</summary>
        public string KeyExpression { get; set; }

        bool IListSource.ContainsListCollection => false;
        IList IListSource.GetList() => GetRows(null, null);

        /// <summary>
        /// Lets go of the query shown so far, asks for a new one and reads its rows: those the filter
        /// (a grid filter string) lets through, in the given sorting ((field, descending) pairs), else in
        /// DefaultSorting. Without a GetQueryable handler (or query) there are no rows.
        /// </summary>
        internal IList GetRows(string filter, IEnumerable<KeyValuePair<string, bool>> sorting)
        {
            Dismiss();
            var args = new GetQueryableEventArgs();
            GetQueryable?.Invoke(this, args);
            if (args.QueryableSource == null) return new List<object>();
            _current = args;

            var sorting0 = sorting?.ToList();
            if (sorting0 == null || sorting0.Count == 0)
                sorting0 = (DefaultSorting ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => s.Trim().Split(' '))
                    .Select(p => new KeyValuePair<string, bool>(p[0], p.Length > 1 && p[1].Equals("DESC", StringComparison.OrdinalIgnoreCase))).ToList();
            return Query(args.QueryableSource, filter, sorting0);
        }

        /// <summary>The rows of the query that the filter lets through, sorted by the (field, descending) pairs.</summary>
        internal static IList Query(IQueryable query, string filter, List<KeyValuePair<string, bool>> sorting)
        {
            var where = FilterCriteria.Parse(filter, query.ElementType);
            if (where != null) query = query.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { query.ElementType }, query.Expression, Expression.Quote(where)));
            for (var i = 0; i < sorting.Count; i++)
            {
                var row = Expression.Parameter(query.ElementType, "x");
                var key = Expression.Lambda(Expression.PropertyOrField(row, sorting[i].Key), row);
                var method = (i == 0 ? "OrderBy" : "ThenBy") + (sorting[i].Value ? "Descending" : "");
                query = query.Provider.CreateQuery(Expression.Call(typeof(Queryable), method, new[] { query.ElementType, key.ReturnType }, query.Expression, Expression.Quote(key)));
            }

            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(query.ElementType));
            foreach (var row in query) rows.Add(row);
            return rows;
        }

        /// <summary>The key value of a row (KeyExpression).</summary>
        internal object GetKey(object row) => row == null || KeyExpression == null ? null : TypeDescriptor.GetProperties(row)[KeyExpression]?.GetValue(row);

        /// <summary>Lets go of the query shown (the grid lets go of the source).</summary>
        internal void Dismiss()
        {
            if (_current == null) return;
            var args = _current;
            _current = null;
            DismissQueryable?.Invoke(this, args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Dismiss();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A grid filter string as a predicate: comparisons of a field ([Name] or Name) with a value
    /// ('text', number, True/False, Null), [Field] Like 'a%', Is [Not] Null, StartsWith/EndsWith/Contains([Field], 'x'),
    /// joined with And, Or, Not and parentheses.
    /// </summary>
    internal class FilterCriteria
    {
        private readonly List<string> _tokens;
        private readonly ParameterExpression _row;
        private int _at;

        private FilterCriteria(string filter, Type type)
        {
            _tokens = Regex.Matches(filter, @"\[[^\]]*\]|'(?:[^']|'')*'|<>|<=|>=|!=|[=<>(),]|[^\s\[\]'<>=!(),]+").Cast<Match>().Select(m => m.Value).ToList();
            _row = Expression.Parameter(type, "row");
        }

        public static LambdaExpression Parse(string filter, Type type)
        {
            if (string.IsNullOrWhiteSpace(filter)) return null;
            var parser = new FilterCriteria(filter, type);
            var body = parser.Or();
            if (parser._at < parser._tokens.Count) throw new FormatException("Filter not understood at '" + parser._tokens[parser._at] + "': " + filter);
            return Expression.Lambda(body, parser._row);
        }

        private string Peek => _at < _tokens.Count ? _tokens[_at] : null;
        private bool Take(string word) { if (!string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase)) return false; _at++; return true; }
        private string Next() => _at < _tokens.Count ? _tokens[_at++] : throw new FormatException("Filter ends too early.");

        private Expression Or() { var e = And(); while (Take("Or") || Take("||")) e = Expression.OrElse(e, And()); return e; }
        private Expression And() { var e = Not(); while (Take("And") || Take("&&")) e = Expression.AndAlso(e, Not()); return e; }
        private Expression Not() => Take("Not") || Take("!") ? Expression.Not(Not()) : Primary();

        private Expression Primary()
        {
            if (Take("(")) { var e = Or(); Next(); return e; }
            if (new[] { "StartsWith", "EndsWith", "Contains" }.Any(f => f.Equals(Peek, StringComparison.OrdinalIgnoreCase)) && _at + 1 < _tokens.Count && _tokens[_at + 1] == "(")
            {
                var function = Next(); Next();
                var field = Field(Next()); Next();
                var text = Value(Next(), typeof(string)); Next();
                return Text(field, char.ToUpperInvariant(function[0]) + function.Substring(1), text);
            }
            var left = Field(Next());
            if (Take("Is"))
            {
                var not = Take("Not");
                Next();
                var isNull = Expression.Equal(left, Expression.Constant(null, left.Type));
                return not ? Expression.Not(isNull) : isNull;
            }
            if (Take("Like"))
            {
                var pattern = (string)((ConstantExpression)Value(Next(), typeof(string))).Value;
                var inner = pattern.Trim('%');
                var method = pattern.StartsWith("%") && pattern.EndsWith("%") && pattern.Length > 1 ? "Contains" : pattern.EndsWith("%") ? "StartsWith" : pattern.StartsWith("%") ? "EndsWith" : null;
                return method == null ? Expression.Equal(left, Expression.Constant(pattern)) : Text(left, method, Expression.Constant(inner));
            }
            var op = Next();
            var right = Value(Next(), left.Type);
            if (left.Type == typeof(string) && op != "=" && op != "<>" && op != "!=")
            {
                var compare = Expression.Call(typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) }), left, right);
                left = compare; right = Expression.Constant(0);
            }
            switch (op)
            {
                case "=": return Expression.Equal(left, right);
                case "<>": case "!=": return Expression.NotEqual(left, right);
                case "<": return Expression.LessThan(left, right);
                case ">": return Expression.GreaterThan(left, right);
                case "<=": return Expression.LessThanOrEqual(left, right);
                case ">=": return Expression.GreaterThanOrEqual(left, right);
            }
            throw new FormatException("Unknown filter operator '" + op + "'.");
        }

        private static Expression Text(Expression field, string method, Expression text) =>
            Expression.AndAlso(Expression.NotEqual(field, Expression.Constant(null, typeof(string))), Expression.Call(field, typeof(string).GetMethod(method, new[] { typeof(string) }), text));

        private Expression Field(string token) => Expression.PropertyOrField(_row, token.Trim('[', ']'));

        /// <summary>A literal as a constant of the field's type.</summary>
        private static Expression Value(string token, Type type)
        {
            if (token.Equals("Null", StringComparison.OrdinalIgnoreCase)) return Expression.Constant(null, type);
            object value = token.StartsWith("'") ? token.Substring(1, token.Length - 2).Replace("''", "'") : token.Trim('#');
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(DateTime)) value = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            else if (target != typeof(string)) value = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return Expression.Constant(value, type);
        }
    }
}
