namespace garsavan.Basics.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// Una lista de expresiones
    /// </summary>
    public class ExprList : List<Expr>
    {
        /// <summary>
        /// A distinct type, so a list of expressions can be named and deserialized as its own type.
        /// </summary>
        public ExprList()
        {
        }
    }
}
