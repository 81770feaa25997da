/*
 * Extends the base log entry with a raw byte payload and with helpers that fill assembly names and
 * paths from reflection; the EventData attribute lets EventSource serialize it.
 */
using System.Diagnostics.Tracing;

namespace garsavan.Logging.Data
{
    [EventData]
    public class LogData : LogBaseData
    {
        public byte[] DataCollection { get; set; }


        public void SetCallingAssembly(System.Reflection.Assembly assembly)
        {
            // A null assembly leaves both fields null instead of throwing.
            CallingAssembly = assembly?.GetName()?.Name;
            CallingAssemblyLocation = assembly?.Location;
        }

        public void SetEntryAssembly(System.Reflection.Assembly assembly)
        {
            EntryAssembly = assembly?.GetName()?.Name;
            EntryAssemblyLocation = assembly?.Location;
        }

        public LogData()
        {
            DataCollection = null; 
        }
    }
}
