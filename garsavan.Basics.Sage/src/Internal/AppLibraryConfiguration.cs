/*
 * Holds option flags for a library run; all start as false except ShouldTransferBack, which starts
 * as true.
 */
using Sagede.OfficeLine.Pps.Rewe;

namespace garsavan.Basics.Sage.Internal
{
    public class AppLibraryConfiguration
    {
        public bool SetDirtyTrue { get; set; }
        public bool Renumber { get; set; }
        public bool Calculate { get; set; }
        public bool Validate { get; set; }
        public bool ShouldTransferBack { get; set; } = true;
    }
}
