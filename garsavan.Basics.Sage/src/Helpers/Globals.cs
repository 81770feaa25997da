/*
 * Holds static state shared across the assembly for the whole process: two batch runs that start
 * as null, and a dictionary of stock position collections keyed by string.
 */
using garsavan.Basics.Sage.Wrappers.PPS.PPSBatch;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Pps.SernrZuordnung;
using Sagede.OfficeLine.Wawi.LagerEngine;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Helpers
{
    internal sealed class Globals
    {
        public static Batchlauf RueckmeldungenBatchlauf = null;
        public static LagerbuchungBatchlauf LagerbuchungBatchlauf = null;
        public static Dictionary<string, Sagede.OfficeLine.Wawi.LagerEngine.LagerPositionCollection> LagerPositionCollection = new Dictionary<string, Sagede.OfficeLine.Wawi.LagerEngine.LagerPositionCollection>();

    }
}
