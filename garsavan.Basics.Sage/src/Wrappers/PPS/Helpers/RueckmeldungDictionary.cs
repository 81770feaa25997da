/*
 * A named Dictionary of RueckmeldungInternal keyed by string; the protected constructor lets
 * [Serializable] binary serialization rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    [Serializable]
    public class RueckmeldungDictionary : Dictionary<string, RueckmeldungInternal>
    {
        protected RueckmeldungDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RueckmeldungDictionary()
        {
        }
    }
}
