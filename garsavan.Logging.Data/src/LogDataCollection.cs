using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace garsavan.Logging.Data
{
    /// <summary>
    /// Items attached to one event; Serialize gives the UTF-8 JSON stored in LogData.DataCollection.
    /// </summary>
    public class LogDataCollection : List<LogDataItem>
    {
        public byte[] Serialize()
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
        }
    }
}
