// Stands in for Microsoft.Office.Interop.Access: the application object of MS Access's COM object model, as far as
// 020's GridViewClassMenu uses it (Eval of an expression). Access hands it in; nothing here creates one.
namespace Microsoft.Office.Interop.Access
{
    public interface Application
    {
        object Eval(string StringExpr);
    }
}
