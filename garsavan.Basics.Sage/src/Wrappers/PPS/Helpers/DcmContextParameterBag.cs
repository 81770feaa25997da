/*
 * Wraps a Sage ParameterBag as a DcmContextEngine, so the bag can be passed wherever such a
 * context is expected.
 */
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.PPSBatch;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;
using Newtonsoft.Json;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using System;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    public class DcmContextParameterBag : DcmContextEngine
    {
        public ParameterBag Bag { get; }

        public DcmContextParameterBag(ParameterBag bag)
        {
            // A null bag throws ArgumentNullException here, so Bag is never null once the object
            // exists.
            this.Bag = bag ?? throw new ArgumentNullException(nameof(bag));
        }
    }
}
