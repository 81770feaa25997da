namespace garsavan.Logging
{
    using System.Collections.Generic;
    using System.Dynamic;

    /// <summary>
    /// Builds a dynamic object holding one named value.
    /// </summary>
    public static class VC
    {
        /// <summary>
        /// Create ExpandoObject is added. if obj.name is already exist, obj.name's value is updated by pValue.
        /// </summary>
        /// <param name="name">object name</param>
        /// <param name="value">object value</param>
        /// <returns>Cretaed ExpandoObject</returns>
        public static ExpandoObject New(string name, object value)
        {
            var tobj = new ExpandoObject();
            var dic = (IDictionary<string, object>)tobj;

            // The object is new and empty here, so only the Add branch runs. A null name throws.
            if (dic.ContainsKey(name))
            {
                dic[name] = value;
            }
            else
            {
                dic.Add(name, value);
            }

            return tobj;
        }
    }
}
