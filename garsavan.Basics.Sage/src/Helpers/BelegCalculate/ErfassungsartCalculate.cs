/*
 * Declares capture kinds with fixed numeric values for the document calculation helpers.
 */
namespace garsavan.Basics.Sage.Helpers.BelegCalculate
{
    public enum ErfassungsartCalculate
    {
        None = 0,
        Verkauf = 4000,
        Einkauf = 4100
    }
}
