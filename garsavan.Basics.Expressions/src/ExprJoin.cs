namespace garsavan.Basics.Expressions
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Datos para conformar reglas (Rule) de expresiones.
    /// Este objeto se genera directamente con el código del HTML en JS.
    /// </summary>
    public class ExprJoin : Expr
    {
        /// <summary>
        /// Si la negación de la expresión
        /// </summary>
        public bool Not { get; set; }

        /// <summary>
        /// &amp;&amp; || 
        /// </summary>
        public String Join { get; set; }

        /// <summary>
        /// Colección de expresiones que corresponden a este join
        /// </summary>
        public ExprList Rules { get; set; }

        /// <summary>
        /// Rules is never null, so callers can add to it straight away.
        /// </summary>
        public ExprJoin()
            : base()
        {
            Rules = new ExprList();
        }

        /// <summary>
        /// Wraps a single rule in an and-join, optionally negated; with one rule the join operator
        /// has no effect.
        /// </summary>
        public ExprJoin(ExprRule rule, bool not = false)
            : base()
        {
            Rules = new ExprList();
            Join = "&&";
            Not = not;
            Rules.Add(rule);
        }
    }
}
