/*
 * Defines scheduled job entries and persists the whole list to a file with BinaryFormatter.
 * UpdateTimestamp loads the file, sets LetzterLauf on the job with the given Guid and writes the
 * list back under one static lock, so two updates cannot interleave their read and write.
 * SaveServiceJobList keeps the previous file as a "_sav" copy until the new one is written, and
 * LoadServiceJobList accepts only the types listed in its binder. ConnectionDescriptor holds the
 * address, credentials and tenant data that ConnectionContainer compares.
 */
using garsavan.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Channels;


namespace garsavan.Basics.Core.JobService
{
    [Serializable]
    public class ServiceJob
	{
		public Guid Guid { get; set; }
		public string Jobname { get; set; }
		public string Dll { get; set; }
		public string Klasse { get; set; }
		public string Methode { get; set; }
		public string Supported { get; set; }
		public string Partner { get; set; }

		public bool Aktiv { get; set; }

		public int Mode { get; set; }

		public DateTime Zeit { get; set; }
		public DateTime LetzterLauf { get; set; }

		public ServiceJob()
		{
			// Each new job gets a fresh Guid; BinaryFormatter restores a stored job's Guid without
			// running this constructor.
			Guid = Guid.NewGuid();
		}
	}

	[Serializable]
	public class ServiceJobList : BindingList<ServiceJob>
	{
		private static object _syncObject = new object();

		/// <summary>
		/// BindingList.AddNew obtains its new item from the handler below.
		/// </summary>
		public ServiceJobList() => AddingNew += AddNew;

		private void AddNew(object sender, AddingNewEventArgs e)
		{
			e.NewObject = new ServiceJob();
		}

		/// <summary>
		/// A Guid not found in the file leaves the file untouched and returns silently.
		/// </summary>
		public static void UpdateTimestamp(string filename, Guid guid, DateTime timestamp)
		{
			lock (_syncObject)
			{
				var liste = SerializerHelper.LoadServiceJobList(filename);
				var job = liste.FirstOrDefault(x => x.Guid == guid);
				if (job == null)
					return;
				job.LetzterLauf = timestamp;
				SerializerHelper.SaveServiceJobList(filename, liste);
			}
		}
	}

	public static class SerializerHelper
	{
		private static object _syncObject = new object();

		private sealed class ServiceJobListBinder : SerializationBinder
		{
			/// <summary>
			/// Any type outside this set, including one the runtime cannot resolve, makes
			/// BindToType throw, which LoadServiceJobList turns into an empty list.
			/// </summary>
			private static readonly HashSet<Type> _allowedTypes = new HashSet<Type>
			{
				typeof(ServiceJobList),
				typeof(ServiceJob),
				typeof(ServiceJob[]),
				typeof(BindingList<ServiceJob>),
				typeof(Collection<ServiceJob>),
				typeof(List<ServiceJob>),
				typeof(Guid),
				typeof(DateTime),
				typeof(string),
				typeof(int),
				typeof(bool)
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				var type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !_allowedTypes.Contains(type))
					throw new SerializationException("Unerlaubter Typ in ServiceJobList: " + typeName);
				return type;
			}
		}

		/// <summary>
		/// Order: drop an old backup, rename the current file to filename_sav, write the new file,
		/// then delete the backup. If writing throws, the partial file is deleted and the backup
		/// renamed back, so the previous list survives.
		/// </summary>
		public static void SaveServiceJobList(string filename, ServiceJobList list)
		{
			lock (_syncObject)
			{
				if (File.Exists(filename + "_sav"))
					File.Delete(filename + "_sav");

				if (File.Exists(filename))
					File.Move(filename, filename + "_sav");

				try
				{
					using (var fs = new FileStream(filename, FileMode.Create))
					{
						var binaryFormatter = new BinaryFormatter();
						binaryFormatter.Serialize(fs, list);

						fs.Flush();
					}

					if (File.Exists(filename + "_sav"))
						File.Delete(filename + "_sav");
				}
				catch (Exception ex)
				{
					Log.Error(ex);
					if (File.Exists(filename) && File.Exists(filename + "_sav"))
						File.Delete(filename);

					if (!File.Exists(filename) && File.Exists(filename + "_sav"))
						File.Move(filename + "_sav", filename);
				}
			}
		}
		public static ServiceJobList LoadServiceJobList(string filename)
		{
			lock (_syncObject)
			{
				try
				{
					var fs = new FileStream(filename, FileMode.Open);
					var binaryFormatter = new BinaryFormatter();
					binaryFormatter.Binder = new ServiceJobListBinder();
					try
					{
						return (ServiceJobList)binaryFormatter.Deserialize(fs);
					}
					finally
					{
						fs.Close();
						fs.Dispose();
					}
				}
				catch
				{
					// A missing, unreadable or rejected file all yield an empty list,
					// indistinguishable from a file with no jobs.
					return new ServiceJobList();
				}
			}
		}
	}

	public class ConnectionDescriptor
	{
		public string Address { get; set; }
		public string Bindingname { get; set; }
		public CustomBinding Binding { get; set; }
		public string Database { get; set; }
		public string User { get; set; }
		public System.Security.SecureString Password { get; set; }
		public string Token { get; set; }
		public short Mandant { get; set; }


		public string Kennung { get; set; }
	}
}
