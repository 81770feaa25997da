/*
 * A named Dictionary of SplitPosition keyed by string; the protected constructor lets
 * [Serializable] binary serialization rebuild instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    [Serializable]
    public class SplitPositionDictionary : Dictionary<string, SplitPosition>
    {
        public SplitPositionDictionary()
        {
        }

        protected SplitPositionDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
