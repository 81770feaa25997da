/*
 * COM-visible contract with one Execute method that takes a Mandant.
 */
using System.Runtime.InteropServices;
using Sagede.OfficeLine.Interop90;

namespace garsavan.Basis.Tools
{
    [ComVisible(true)]
    public interface IInstaller
    {
        [DispId(60010)]
        void Execute(Mandant mandant);
    }
}
