// Stands in for Microsoft.Office.Interop.Access: the form interfaces of MS Access's COM object model, as far as
// 017's and 018's FormHelper use them (inside size, window position, Move). Access hands its forms in; nothing
// here creates one.
namespace Microsoft.Office.Interop.Access
{
    public interface _Form3
    {
        /// <summary>Moves the form's window; a size left out (Type.Missing or null) stays as it is.</summary>
        void Move(object Left, object Top = null, object Width = null, object Height = null);
    }

    public interface Form : _Form3
    {
        int InsideWidth { get; set; }
        int InsideHeight { get; set; }
        int WindowLeft { get; }
        int WindowTop { get; }
    }
}
