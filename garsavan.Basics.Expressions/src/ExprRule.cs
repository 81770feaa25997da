/*
 * Holds one condition of an expression: a field, an optional type, an operator and a value, which
 * ExprJoin groups with other rules under a join operator.
 */
namespace garsavan.Basics.Expressions
{
    public class ExprRule : Expr
    {
        public string Field { get; set; }

        public string Type { get; set; }

        public string Operator { get; set; }

        public object Value { get; set; }

        public ExprRule() : base()
        {
        }

        /// <summary>
        /// Leaves Type null; use the four-argument constructor when a type is needed.
        /// </summary>
        public ExprRule(string field, string operador, object value) : base()
        {
            this.Field = field;
            this.Operator = operador;
            this.Value = value;
        }

        public ExprRule(string field, string type, string operador, object value)
            : base()
        {
            this.Field = field;
            this.Type = type;
            this.Operator = operador;
            this.Value = value;
        }
    }
}
