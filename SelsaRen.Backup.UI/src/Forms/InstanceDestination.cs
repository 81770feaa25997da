namespace SelsaRen.Backup.UI.Forms
{
	#region Usings

	using System;
	using SelsaRen.Backup.Shared;
		
#endregion

	/// <summary>
	/// Serializable, so the parameterless constructor leaves DestinationType at its enum default
	/// rather than forcing Disk.
	/// </summary>
	[System.Serializable()]
	public class InstanceDestination
	{
		public InstanceDestination()
		{            
		}

		public InstanceDestination(SelsaRen.Backup.Shared.SqlInstanceAddress instance)
		{
			Instance = instance;
			// Default is to disk destination
			this.DestinationType = DestinationType.Disk;
		}

		/// <summary>
		/// SqlInstanceAddress representing destination database
		/// </summary>
		public SqlInstanceAddress Instance { get; set; }

		/// <summary>
		/// Gets or sets the type of the destination.
		/// </summary>
		/// <value>
		/// The type of the destination.
		/// </value>
		public DestinationType DestinationType { get; set; }

		/// <summary>
		/// Gets or sets the disk destination.
		/// </summary>
		/// <value>
		/// The disk destination.
		/// </value>
		public string DiskDestination { get; set; }

		/// <summary>
		/// Gets or sets the credentials.
		/// </summary>
		/// <value>
		/// The credentials.
		/// </value>
		public SqlCredentialInfo Credentials { get; set; }

		/// <summary>
		/// Gets or sets the storage container.
		/// </summary>
		/// <value>
		/// The storage container.
		/// </value>
		public string StorageContainer { get; set; }

		/// <summary>
		/// Format of the full url the user sees
		/// </summary>
		public const string URLFORMAT = "https://<account>.blob.core.windows.net/<container>";

		/// <summary>
		/// Gets the destination.
		/// </summary>
		/// <value>
		/// The destination.
		/// </value>
		public string Destination
        {
			get
            {
				// Any type other than Disk is treated as a blob URL.
				if(DestinationType == DestinationType.Disk) {
					return this.DiskDestination;
				}
				else {
					return this.UrlDestination;
				}

			}
        }

		/// <summary>
		/// Gets the URL destination.
		/// </summary>
		/// <value>
		/// The URL destination.
		/// </value>
		public string UrlDestination
        {
            get
            {
                string url = string.Copy(URLFORMAT);

				if (this.Credentials != null)
                {
                    // The credential identity is used as the storage account name; a null Identity
                    // would make Replace throw.
                    url = url.Replace("<account>", this.Credentials.Identity);
                }
                
                // A blank or whitespace container leaves "<container>" in place instead of
                // producing a URL ending in a slash.
                if (!string.IsNullOrWhiteSpace(this.StorageContainer))
                {
                    url = url.Replace("<container>", this.StorageContainer);
                }

                return url;
            }
        }
	}
}
