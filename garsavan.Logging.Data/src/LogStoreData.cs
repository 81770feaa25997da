/*
 * Builds a flat log record from a trace event passed as dynamic. It copies the event's header
 * fields, stamps the local machine name and, unless told not to, pulls named payload fields into
 * properties inherited from LogBaseData.
 */
using Microsoft.Diagnostics.Tracing;
using System;

namespace garsavan.Logging.Data
{
    public class LogStoreData : LogBaseData
    {
        public int ID { get; set; }
        public string ProviderName { get; set; }
        public string EventName { get; set; }

        public TraceEventLevel Level { get; set; }
        public int ProcessID { get; set; }
        public int ThreadID { get; set; }

        /// <summary>
        /// Computed from Ticks on every read, so Ticks is the only time value that needs storing.
        /// </summary>
        public DateTime TimeStamp { get => new DateTime(Ticks); }

        public int ProcessorNumber { get; set; }
        public string Machine { get; set; }

        public long Ticks { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Each instance gets a fresh GUID, even through the empty constructor, unless it is set
        /// afterwards.
        /// </summary>
        public Guid CollectionGuid { get; set; } = Guid.NewGuid();

        public LogStoreData()
        {

        }
        /// <summary>
        /// Member lookups on dynamic data bind at run time, so a missing member fails only when
        /// this constructor runs.
        /// </summary>
        public LogStoreData(dynamic data, bool noPayload) {

            ProviderName = data.ProviderName;

                // Only this exact provider string is renamed; every other provider name is kept as
                // is.
                if (ProviderName == "Provider(08f36bc6-d38d-45bc-99db-c995729a5d0e)")
                {
                    ProviderName = "sage";
                }


                EventName = data.EventName;

            Level = data.Level;
            ProcessID = data.ProcessID;
            ThreadID = data.ThreadID;

            ProcessorNumber = data.ProcessorNumber;
            // Taken from the machine building the record, not from the event.
            Machine = Environment.MachineName;

            Ticks = data.TimeStamp.Ticks;


            // When noPayload is true, the payload-backed properties keep their defaults.
            if (noPayload == false)
                Message = data.PayloadByName("Message");
            if (noPayload == false)
                MethodName = data.PayloadByName("MethodName");
            if (noPayload == false)
                SourceFile = data.PayloadByName("SourceFile");

            if (noPayload == false)

                SourceLine = data.PayloadByName("SourceLine");
            if (noPayload == false)
                CallingAssembly = data.PayloadByName("CallingAssembly");
            if (noPayload == false)
                CallingAssemblyLocation = data.PayloadByName("CallingAssemblyLocation");
            if (noPayload == false)

                EntryAssembly = data.PayloadByName("EntryAssembly");
            if (noPayload == false)
                EntryAssemblyLocation = data.PayloadByName("EntryAssemblyLocation");




        }
    }
}
