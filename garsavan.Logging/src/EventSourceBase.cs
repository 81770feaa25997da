/*
 * Each public method builds a LogData record and writes it as a self-describing event named after
 * the method. That record holds the caller's method, source file name, line number, calling
 * assembly and entry assembly. Every call creates its own EventSourceOptions carrying the given
 * level, so listeners filter these writes by level. Exception, Data and Trace also attach a
 * serialized LogDataCollection as extra detail, but Message does not.
 */
namespace garsavan.Logging
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Tracing;
    using System.IO;
    using System.Reflection;

    using global::garsavan.Logging.Data;

    using Newtonsoft.Json;

    // No official support for net standard extensions for System.Diagnostics.Tracing.
    // Construct based on this documentation:
    // https://docs.microsoft.com/en-us/dotnet/framework/performance/improved-logging-with-event-tracing-for-windows
    public class EventSourceBase : EventSource
    {
        [Event(1)]
        public void Message(EventLevel eventlevel, string message, Assembly callingAssembly, string methodName, string sourceFilePath, int sourceLineNumber)
        {
            // These options travel with the Write call below, so each event's level comes from the
            // caller rather than from the Event attribute.
            var data = new EventSourceOptions();
            data.Level = eventlevel;

            var outputData = new LogData
            {
                Message = message,
                MethodName = methodName,
                SourceFile = Path.GetFileNameWithoutExtension(sourceFilePath),
                SourceLine = sourceLineNumber.ToString()
            };
            outputData.SetCallingAssembly(callingAssembly);
            outputData.SetEntryAssembly(Assembly.GetEntryAssembly());

            // Because this Write overload takes the event name, options and payload object, it
            // produces a self-describing event whose fields come from LogData.
            this.Write("Message", data, outputData);
        }

        [Event(2)]
        public void Exception(EventLevel eventlevel, string message, Exception ex, Assembly callingAssembly, string methodName, string sourceFilePath, int sourceLineNumber)
        {
            var data = new EventSourceOptions();
            data.Level = eventlevel;

            // These fields are filled the same way as in Message.
            var outputData = new LogData { Message = message, MethodName = methodName, SourceFile = Path.GetFileNameWithoutExtension(sourceFilePath), SourceLine = sourceLineNumber.ToString() };
            outputData.SetCallingAssembly(callingAssembly);
            outputData.SetEntryAssembly(Assembly.GetEntryAssembly());

            var dataCollection = new LogDataCollection();

            // The ex argument must not be null, because ToString is called on it unguarded. Its
            // text includes the exception type, message and stack trace.
            dataCollection.Add(new LogDataItem("Exception", LogDataItem.ItemType.Exception, ex.ToString()));

            outputData.DataCollection = dataCollection.Serialize();

            this.Write("Exception", data, outputData);
        }

        [Event(3)]
        public void Data(EventLevel eventlevel, object[] objects, Assembly callingAssembly, string methodName, string sourceFilePath, int sourceLineNumber, string msg = null)
        {
            var data = new EventSourceOptions();
            data.Level = eventlevel;

            var outputData = new LogData
            {
                Message = msg,
                MethodName = methodName,
                SourceFile = Path.GetFileNameWithoutExtension(sourceFilePath),
                SourceLine = sourceLineNumber.ToString()
            };
            outputData.SetCallingAssembly(callingAssembly);
            outputData.SetEntryAssembly(Assembly.GetEntryAssembly());

            // For a null or empty array, the collection is skipped and DataCollection is left
            // unset.
            if (objects != null && objects.Length > 0)
            {
                var dataCollection = new LogDataCollection();
                foreach (var o in objects)
                {
                    // Each object is serialized on its own, so one that throws is silently dropped
                    // and the rest are still logged. A null element is also dropped, because
                    // o.GetType() throws.
                    try
                    {
                        var jsonSettings = new JsonSerializerSettings();
                        jsonSettings.TypeNameHandling = TypeNameHandling.Auto;
                        jsonSettings.ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor;
                        // Preserving references writes $id/$ref markers, so an object graph with
                        // cycles is written instead of failing.
                        jsonSettings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
                        jsonSettings.ObjectCreationHandling = ObjectCreationHandling.Auto;
                        var serialized =
                            JsonConvert.SerializeObject(o, Formatting.Indented, jsonSettings);
                        // Each item is labelled with the runtime type's short name, so a List<int>
                        // appears as List`1.
                        dataCollection.Add(new LogDataItem(o.GetType().Name, LogDataItem.ItemType.Object, serialized));
                    }
                    catch
                    {
                    }
                }

                outputData.DataCollection = dataCollection.Serialize();
            }

            this.Write("Data", data, outputData);
        }

        [Event(4)]
        public void Trace(bool stacktrace, EventLevel eventlevel, Assembly callingAssembly, string methodName, string sourceFilePath, int sourceLineNumber)
        {
            var data = new EventSourceOptions();
            data.Level = eventlevel;

            var outputData = new LogData
            {
                Message = null,
                MethodName = methodName,
                SourceFile = Path.GetFileNameWithoutExtension(sourceFilePath),
                SourceLine = sourceLineNumber.ToString()
            };
            outputData.SetCallingAssembly(callingAssembly);
            outputData.SetEntryAssembly(Assembly.GetEntryAssembly());

            // The innermost three frames are skipped, and true requests file and line details
            // wherever symbols are available.
            var st = new StackTrace(3, true);

            var dataCollection = new LogDataCollection();

            // The stack trace is stored under the same Exception item type that exception text
            // uses.
            dataCollection.Add(new LogDataItem("Stacktrace", LogDataItem.ItemType.Exception, st.ToString()));

            outputData.DataCollection = dataCollection.Serialize();

            this.Write("Trace", data, outputData);
        }
    }
}
