/*
 * Defines scheduled service jobs, a bindable list of them and binary persistence of that list to a
 * file. UpdateTimestamp runs a load, change and save cycle under a lock, so concurrent callers in
 * this process recording a last run time do not overwrite each other's changes. Loading goes
 * through a binder that admits only the listed job and collection types. Any failure while opening
 * or reading yields an empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace garsavan.Basics.Core
{
    [Serializable]
    public class ServiceJob
    {
        public Guid Guid { get; set; }
        public String Jobname { get; set; }
        public String Dll { get; set; }
        public String Klasse { get; set; }
        public String Methode { get; set; }
        public String Supported { get; set; }
        public String Partner { get; set; }
        public Boolean Aktiv { get; set; }
        public Int32 Mode { get; set; }
        public DateTime Zeit { get; set; }
        public DateTime LetzterLauf { get; set; }

        /// <summary>
        /// Each job gets a fresh Guid, which UpdateTimestamp later uses to find it in the stored
        /// list.
        /// </summary>
        public ServiceJob()
        {
            this.Guid = Guid.NewGuid();
        }
    }

    [Serializable]
    public class ServiceJobList : BindingList<ServiceJob>
    {

        public ServiceJobList()
        {
            // Lets BindingList.AddNew, e.g. from a bound grid, create a ServiceJob with its own
            // Guid.
            this.AddingNew += new AddingNewEventHandler(AddNew);
        }

        void AddNew(Object sender, AddingNewEventArgs e)
        {
            e.NewObject = new ServiceJob();
        }

        /// <summary>
        /// If the file is missing or unreadable, the load yields an empty list, no job matches and
        /// nothing is written back.
        /// </summary>
        public static void UpdateTimestamp(String filename, Guid guid, DateTime timestamp)
        {
            lock (SyncObject)
            {
                var list = SerializerHelper.LoadServiceJobList(filename);
                var j = list.FirstOrDefault(x => x.Guid == guid);
                if (j != null)
                {
                    j.LetzterLauf = timestamp;
                    SerializerHelper.SaveServiceJobList(filename, list);
                }
            }
        }

        /// <summary>
        /// Serializes the whole read-modify-write cycle; SerializerHelper's own lock is taken
        /// inside it.
        /// </summary>
        private static Object SyncObject = new object();
    }

    public static class SerializerHelper
    {

        public static void SaveServiceJobList(String filename, ServiceJobList list)
        {
            lock (SyncObject)
            {
                // FileMode.Create replaces any existing file, so the stored list is exactly the
                // one passed in.
                using (System.IO.FileStream s = new System.IO.FileStream(filename, System.IO.FileMode.Create))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    f.Serialize(s, list);
                }
            }
        }

        public static ServiceJobList LoadServiceJobList(String filename)
        {
            lock (SyncObject)
            {
                // Open, deserialize and cast failures all land in the outer catch and return a new
                // empty list.
                try
                {
                    System.IO.FileStream s = new System.IO.FileStream(filename, System.IO.FileMode.Open);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    // Restricts which types the stream may instantiate; a rejected type raises
                    // SerializationException, which the outer catch turns into an empty list.
                    f.Binder = new ServiceJobListBinder();
                    ServiceJobList result = null;
                    try
                    {
                        result = (ServiceJobList)f.Deserialize(s);
                    }
                    finally
                    {
                        s.Close();
                        s.Dispose();
                    }
                    return result;
                }
                catch { return new ServiceJobList(); }
            }
        }

        private static Object SyncObject = new object();

        private sealed class ServiceJobListBinder : SerializationBinder
        {
            private static readonly HashSet<Type> AllowedTypes = new HashSet<Type>
            {
                typeof(ServiceJobList),
                typeof(ServiceJob),
                typeof(BindingList<>),
                typeof(Collection<>),
                typeof(List<>),
                typeof(Guid),
                typeof(DateTime),
                typeof(String)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // throwOnError is false, so an unknown type yields null and is rejected the same
                // way as a disallowed one.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks arrays by element type and generics by definition plus every argument, e.g.
            /// BindingList&lt;ServiceJob&gt; passes because both BindingList&lt;&gt; and ServiceJob
            /// are listed, while List&lt;Object&gt; fails on Object.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray) { return IsAllowed(type.GetElementType()); }
                if (type.IsPrimitive) { return true; }
                if (type.IsGenericType)
                {
                    if (!AllowedTypes.Contains(type.GetGenericTypeDefinition())) { return false; }
                    return type.GetGenericArguments().All(IsAllowed);
                }
                return AllowedTypes.Contains(type);
            }
        }
    }
}
