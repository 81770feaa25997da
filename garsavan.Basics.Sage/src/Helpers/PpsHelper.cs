/*
 * Declares an instantiable helper class that holds no state, so every instance behaves the same as
 * any other.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.Core.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Pps.Tool;

using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Utilities;
using Sagede.OfficeLine.Wawi.Basic;
using static Sagede.Core.Tools.ConversionHelper;
using Sagede.OfficeLine.Data;


namespace garsavan.Basics.Sage.Helpers
{
    /// <summary>
    /// Has no members. The constructor does nothing.
    /// </summary>
    public class PpsHelper
    {
        /// <summary>
        /// Public so other code can create it with new; it takes no arguments and sets no state.
        /// </summary>
        public PpsHelper()
        {
        }
    }
}
