using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Backup.UI.Reports.Models;
using SelsaRen.Common;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelsaRen.Backup.UI
{
	/// <summary>
	/// Holds every user preference as public read-write properties so XmlSerializer can round-trip
	/// the whole object; a property without a public setter would not be saved.
	/// </summary>
	public class Settings : IThemeOptions, IUpdaterOptions
	{
		/// <summary>
		/// Saved token readable passphrase
		/// </summary>
		private const string PASSPHRASE = "PASSPHRASE_PLACEHOLDER";

		/// <summary>
		/// Saved encrypted credentials file path
		/// </summary>
		private static string EncryptedCredentialsFilePath = System.IO.Path.Combine(Environment.GetFolderPath(
			Environment.SpecialFolder.CommonApplicationData),
			"SelsaRen", "SelsaRenBackup",
			"credentials.dat");

		/// <summary>
		/// Saved settings file path
		/// </summary>
		private static readonly string FilePath =
			System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			"SelsaRen", "SelsaRen Backup",
			"Settings.xml");

		/// <summary>
		/// Legacy settings file path
		/// </summary>
		private static readonly string LegacyFilePath =
			System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			"SelsaRen", "SelsaRenBackup",
			"settings.dat");

		/// <summary>
		///	Default constructor
		/// </summary>
		public Settings()
		{
		}

		/// <summary>
		///	Constructor that sets default values
		/// </summary>
		private Settings(bool init = true)
		{
			SetDefaults();
			SetExportOptionsDefaults();
		}

		/// <summary>
		///	Default Settings
		/// </summary>
		public static Settings Default
		{
			get;
			set;
		}

		/// <summary>
		///	The address pinged to tell whether the network is there before logs are sent
		/// </summary>
		public string InternetCheckAddress
		{
			get;
			set;
		} = "8.8.8.8";

		/// <summary>
		///	Main window size
		/// </summary>
		public Size Size
		{
			get;
			set;
		}

		/// <summary>
		///	Main window location
		/// </summary>
		public Point Location
		{
			get;
			set;
		}

		/// <summary>
		///	Main window state
		/// </summary>
		public FormWindowState State
		{
			get;
			set;
		}

		/// <summary>
		/// Current theme;
		/// </summary>
		public string Theme
		{
			get;
			set;
		}

		/// <summary>
		/// Curent theme color
		/// </summary>
		public Theme Skin
		{
			get;
			set;
		}

		/// <summary>
		/// Setting version
		/// </summary>
		public int Version
		{
			get;
			set;
		}

		/// <summary>
		/// Shows system databases
		/// </summary>
		public bool ShowSysDatabases
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database name Ascending
		/// </summary>
		public bool DatabaseNameAscending
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database name Descending
		/// </summary>
		public bool DatabaseNameDescending
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database size Ascending
		/// </summary>
		public bool DatabaseSizeAscending
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database size Descending
		/// </summary>
		public bool DatabaseSizeDescending
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database backup history Ascending
		/// </summary>
		public bool DatabaseBackupAscending
		{
			get;
			set;
		}

		/// <summary>
		/// Sorting by Database backup history Descending
		/// </summary>
		public bool DatabaseBackupDescending
		{
			get;
			set;
		}

		/// <summary>
		/// Server list Group
		/// </summary>
		public bool ServerGroup
		{
			get;
			set;
		}

		/// <summary>
		/// Server list Name Ascending
		/// </summary>
		public bool ServerNameAscending
		{
			get;
			set;
		}

		/// <summary>
		/// Server list Name Descending
		/// </summary>
		public bool ServerNameDescending
		{
			get;
			set;
		}

		/// <summary>
		/// Path
		/// </summary>
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		/// Backup path
		/// </summary>
		public string BackupPath
		{
			get;
			set;
		}
 
		/// <summary>
		/// Interval gap
		/// </summary>
		public double IntervalGap
		{
			get;
			set;
		}

		/// <summary>
		/// Date format Type1 - Date format type (Only a Date, Only a Time, Complete Date + Time) of the Date & Time selection option
		/// </summary>
		public int DateFormatType1
		{
			get;
			set;
		}

		/// <summary>
		/// Author field value
		/// </summary>
		public string txtAuthor
		{
			get;
			set;
		}

		/// <summary>
		/// Legal field value
		/// </summary>
		public string txtLegal
		{
			get;
			set;
		}

		/// <summary>
		/// Author property status
		/// </summary>
		public bool chAuthor
		{
			get;
			set;
		}

		/// <summary>
		/// Legal property status
		/// </summary>
		public bool chLegal
		{
			get;
			set;
		}

		/// <summary>
		/// Date & Time property status
		/// </summary>
		public bool chDateTime
		{
			get;
			set;
		}

		/// <summary>
		/// Header property status
		/// </summary>
		public bool chHeader
		{
			get;
			set;
		}

		/// <summary>
		/// FilterDays property value
		/// </summary>
		public int FilterDays
		{
			get;
			set;
		}

		/// <summary>
		/// FilterSuccess property status
		/// </summary>
		public bool FilterSuccess
		{
			get;
			set;
		}

		/// <summary>
		/// FilterFailed property status
		/// </summary>
		public bool FilterFailed
		{
			get;
			set;
		}

		/// <summary>
		/// FilterInfo property status
		/// </summary>
		public bool FilterInfo
		{
			get;
			set;
		}

		/// <summary>
		/// FilterCanceled property status
		/// </summary>
		public bool FilterCanceled
		{
			get;
			set;
		}

		/// <summary>
		/// FilterSkipped property status
		/// </summary>
		public bool FilterSkipped
		{
			get;
			set;
		}

		/// <summary>
		/// CheckForUpdatesAtStartup property status
		/// </summary>
		public bool CheckForUpdatesAtStartup
		{
			get;
			set;
		}

		/// <summary>
		/// Show online patches property status
		/// </summary>
		public bool ShowPatches
		{
			get;
			set;
		}

		/// <summary>
		/// Don't show license renewal on startup
		/// </summary>
		public bool DontShowRenewal
		{
			get;
			set;
		}

		/// <summary>
		/// A ConnectionString property setting
		/// </summary>
		public int ConnectionTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// A ConnectionString property setting
		/// </summary>
		public int ExecutionTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// A ConnectionString property setting
		/// </summary>
		public bool EncryptConnection
		{
			get;
			set;
		}

		/// <summary>
		/// Checks if legacy file exists. If exists, open it and save it into the new location, then delete the original one.
		/// </summary>
		private static void CheckAndCopyLegacyFile()
		{
			// The legacy file is deleted only after its contents are written to the new location;
			// if decryption or parsing fails, the method returns early and the legacy file stays,
			// so migration is retried on every start.
			if (File.Exists(LegacyFilePath))
			{
				var legacySettings = LegacyLoad();

				if (legacySettings == null) 
				{
					return;
				}

				LegacySave(legacySettings);
				File.Delete(LegacyFilePath);
			}
		}

		/// <summary>
		/// A method that loads settings from a legacy path 'app settings' and returns an Settings object
		/// </summary>
		private static Settings LegacyLoad()
		{
			try
			{
				// The legacy file is decrypted with the same passphrase used for the credentials
				// file, so both must stay in step with whatever wrote them.
				using (StringReader reader = new StringReader(StringCipher.Decrypt(File.ReadAllBytes(LegacyFilePath), PASSPHRASE)))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(Settings));

					// Deserialization goes through the public constructor, which sets nothing, so
					// any element missing from the legacy XML comes back as false, 0 or null, not
					// as the values from SetDefaults.
					return (Settings)serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				Logger.Warning("Cannot load legacy settings.\r\n{0}", e);
				return null;
			}
		}

		/// <summary>
		/// A method that saves settings loaded from the legacy path into the 'app settings' file
		/// </summary>
		private static void LegacySave(Settings settings)
		{
			// LegacySave writes the given object, while Save writes the static Default, so
			// migration does not need Default to be set yet.
			string tempDir = System.IO.Path.GetDirectoryName(FilePath);

			if (!Directory.Exists(tempDir))
				Directory.CreateDirectory(tempDir);

			XmlSerializer serializer = new XmlSerializer(typeof(Settings));

			// Create XML file and save the settings
			using (System.IO.TextWriter writer = new StreamWriter(FilePath))
			{
				serializer.Serialize(writer, settings);
			}
		}

		/// <summary>
		/// A method that loads settings from a file 'app settings' and returns an Settings object
		/// </summary>
		public static Settings Load()
		{
			try
			{
				// Migration runs before the existence check so that a freshly migrated
				// Settings.xml is the file read below instead of a new default one.
				CheckAndCopyLegacyFile();

				// If Settings.xml is missing, a defaults-only file is written first, so the read
				// below always goes through the same deserialization path.
				if (!File.Exists(FilePath))
				{
					// Save(true) throws on failure; that exception is caught below, so a folder
					// that cannot be written still yields in-memory defaults.
					CreateDefaultSettings();
				}

				XmlSerializer serializer = new XmlSerializer(typeof(Settings));

				// Open XML file
				using (StreamReader reader = new StreamReader(FilePath))
				{

					// Properties absent from an older Settings.xml keep the CLR defaults of the
					// public constructor (false, 0, null), not SetDefaults values.
					return (Settings)serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				Logger.Warning("Cannot load settings.\r\n{0}", e);
				// Any failure to migrate, create or parse returns a fresh default object, so Load
				// never returns null and never throws.
				return new Settings(true);
			}
		}

		/// <summary>
		/// A method that saves settings from an Settings object into a 'app settings' file
		/// </summary>
		public static void Save(bool init = false)
		{
			try
			{
				string tempDir = System.IO.Path.GetDirectoryName(FilePath);

				if (!Directory.Exists(tempDir))
					Directory.CreateDirectory(tempDir);

				XmlSerializer serializer = new XmlSerializer(typeof(Settings));

				// Create XML file and save the settings
				using (System.IO.TextWriter writer = new StreamWriter(FilePath))
				{
					// With init set, a new default object is written and Default is left
					// untouched.
					if (init)
					{
						serializer.Serialize(writer, new Settings(true));
					}
					else
					{
						// Writes the static Default, not any particular instance, so callers must
						// have assigned Default before saving.
						serializer.Serialize(writer, Default);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Cannot save settings.\r\n{0}", e);
				// Unlike Load, a save failure is raised to the caller after it is logged.
				throw new ApplicationException(Strings.CannotSaveSettings, e);
			}
		}

		/// <summary>
		/// A method that creates default Settings and save it into a file 'settings'
		/// </summary>
		private static void CreateDefaultSettings()
		{
			// This goes through the public Save, so its ApplicationException reaches Load's catch
			// block.
			Save(true);
			
		}

		/// <summary>
		/// Sets default settings values
		/// </summary>
		public void SetDefaults()
		{
			// Main form default size is set
			State = FormWindowState.Normal;
			// Centres the window on the primary screen using integer division; for a 1920x1080
			// screen the location is 960 - 595 = 365 and 540 - 349 = 191.
			Size = new Size(1190, 699);
			var bounds = Screen.PrimaryScreen.Bounds;
			// On a screen narrower than 1190 the result is negative, for example 512 - 595 = -83
			// on a 1024-wide screen.
			var width = (bounds.Width / 2) - (Size.Width / 2);
			var height = (bounds.Height / 2) - (Size.Height / 2);
			Location = new Point(width, height);
			Theme = "Visual Studio 2013 Dark";
			Skin = SelsaRen.Backup.Shared.Theme.VS2013Dark;
			ShowSysDatabases = true;
			// Of the six database sort flags, only name ascending is set; nothing here keeps them
			// mutually exclusive after the defaults are applied.
			DatabaseNameAscending = true;
			DatabaseNameDescending = false;
			DatabaseSizeAscending = false;
			DatabaseSizeDescending = false;
			DatabaseBackupAscending = false;
			DatabaseBackupDescending = false;
			ServerGroup = true;
			// Server name ascending is the only server sort flag set by default; grouping is
			// independent of it.
			ServerNameAscending = true;
			ServerNameDescending = false;
			Path = "";
			BackupPath = "";
			IntervalGap = 0.01042;
			txtAuthor = "";
			txtLegal = "";
			chAuthor = false;
			chLegal = false;
			chDateTime = false;
			chHeader = true;
			FilterDays = 2;
			FilterSuccess = true;
			FilterFailed = true;
			FilterSkipped = true;
			FilterInfo = true;
			FilterCanceled = true;
			CheckForUpdatesAtStartup = true;
			ShowPatches = true;
			DontShowRenewal = false;
			DateFormatType1 = 0;
			ConnectionTimeout = 15;
			ExecutionTimeout = 7200;
			EncryptConnection = false;
			// Version starts at 0 for a defaults-only file.
			Version = 0;
		}

		/// <summary>
		/// Kept apart from SetDefaults; the private constructor runs both, but a caller of
		/// SetDefaults alone keeps the current export options.
		/// </summary>
		public void SetExportOptionsDefaults()
		{
			// PDF Default settings
			PdfName = "%Server%_%Database%_%Date%_%Time12h%";
			PdfPath = Program.DocumentsFolder;
			// Letter in portrait, 8.5 by 11 inches, matches the width and height set below;
			// changing the paper kind or unit does not update them here.
			PdfPaperKind = PaperKind.Letter;
			PdfSizeUnit = ReportSizeUnits.inch;
			PdfHeight = 11.0d;
			PdfWidth = 8.5d;
			PdfMarginTop = 1.0d;
			PdfMarginBottom = 1.0d;
			PdfMarginLeft = 1.0d;
			PdfMarginRight = 1.0d;
			PdfPageOrientation = PageOrientation.Portrait;
			PdfShowCharts = true;
			PdfShowCharts = true;
			PdfShowActivities = true;
			PdfShowBackupHistory = true;
			PdfShowDetailCharts = true;
			PdfShowDetailActivities = true;
			PdfShowBackupDiskUsage = true;
			PdfShowBackupUsageGrid = true;
			PdfShowBackupsPerDatabase = true;
			PdfShowNumberOfBackups = true;
			PdfShowDurationOfBackups = true;
			PdfShowDurationPerDatabase = true;

			// HTML Default settings
			HtmlName = "%Server%_%Database%_%Date%_%Time12h%";
			HtmlPath = Program.DocumentsFolder;
			HtmlPaperKind = PaperKind.Letter;
			HtmlSizeUnit = ReportSizeUnits.inch;
			HtmlHeight = 11.0d;
			HtmlWidth = 8.5d;
			HtmlMarginTop = 1.0d;
			HtmlMarginBottom = 1.0d;
			HtmlMarginLeft = 1.0d;
			HtmlMarginRight = 1.0d;
			HtmlPageOrientation = PageOrientation.Portrait;
			HtmlShowCharts = true;
			HtmlShowCharts = true;
			HtmlShowActivities = true;
			HtmlShowBackupHistory = true;
			HtmlShowDetailCharts = true;
			HtmlShowDetailActivities = true;
			HtmlShowBackupDiskUsage = true;
			HtmlShowBackupUsageGrid = true;
			HtmlShowBackupsPerDatabase = true;
			HtmlShowNumberOfBackups = true;
			HtmlShowDurationOfBackups = true;
			HtmlShowDurationPerDatabase = true;
		}

		/// <summary>
		/// Save changes in updater options
		/// </summary>
		public void SaveUpdaterOptions()
		{
			// Saves the static Default, whichever instance this is called on.
			Save();
		}



		#region PDF options

		/// <summary>
		/// Filename of report
		/// </summary>
		public string PdfName
		{
			get;
			set;
		}

		/// <summary>
		/// Path for exporting
		/// </summary>
		public string PdfPath
		{
			get;
			set;
		}

		/// <summary>
		/// Paper size of report
		/// </summary>
		public PaperKind PdfPaperKind
		{
			get;
			set;
		}

		/// <summary>
		/// Size unit: inch or mm
		/// </summary>
		public ReportSizeUnits PdfSizeUnit
		{
			get;
			set;
		}

		/// <summary>
		/// Height of report
		/// </summary>
		public double PdfHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Width of report
		/// </summary>
		public double PdfWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Top margin
		/// </summary>
		public double PdfMarginTop
		{
			get;
			set;
		}

		/// <summary>
		/// Bottom margin
		/// </summary>
		public double PdfMarginBottom
		{
			get;
			set;
		}

		/// <summary>
		/// Left margin
		/// </summary>
		public double PdfMarginLeft
		{
			get;
			set;
		}

		/// <summary>
		/// Right margin
		/// </summary>
		public double PdfMarginRight
		{
			get;
			set;
		}

		/// <summary>
		/// Page orientation
		/// </summary>
		public PageOrientation PdfPageOrientation
		{
			get;
			set;
		}

		/// <summary>
		/// Charts
		/// </summary>
		public bool PdfShowCharts
		{
			get;
			set;
		}

		/// <summary>
		/// Activites
		/// </summary>
		public bool PdfShowActivities
		{
			get;
			set;
		}

		/// <summary>
		/// Backup history
		/// </summary>
		public bool PdfShowBackupHistory
		{
			get;
			set;
		}

		/// <summary>
		/// Chart
		/// </summary>
		public bool PdfShowDetailCharts
		{
			get;
			set;
		}

		/// <summary>
		/// Activities
		/// </summary>
		public bool PdfShowDetailActivities
		{
			get;
			set;
		}

		/// <summary>
		/// Active backups usage grid
		/// </summary>
		public bool PdfShowBackupDiskUsage
		{
			get;
			set;
		}

		/// <summary>
		/// An active backup usage grid
		/// </summary>
		public bool PdfShowBackupUsageGrid
		{
			get;
			set;
		}

		/// <summary>
		/// Backups per DB
		/// </summary>
		public bool PdfShowBackupsPerDatabase
		{
			get;
			set;
		}

		/// <summary>
		/// Duration of backups
		/// </summary>
		public bool PdfShowDurationOfBackups
		{
			get;
			set;
		}

		/// <summary>
		/// Duration per database
		/// </summary>
		public bool PdfShowDurationPerDatabase
		{
			get;
			set;
		}

		/// <summary>
		/// Number of backups per database
		/// </summary>
		public bool PdfShowNumberOfBackups
		{
			get;
			set;
		}

		#endregion PDF options


		#region Html options

		/// <summary>
		/// Filename of report
		/// </summary>
		public string HtmlName
		{
			get;
			set;
		}

		/// <summary>
		/// Path for exporting
		/// </summary>
		public string HtmlPath
		{
			get;
			set;
		}

		/// <summary>
		/// Paper size of report
		/// </summary>
		public PaperKind HtmlPaperKind
		{
			get;
			set;
		}

		/// <summary>
		/// Size unit: inch or mm
		/// </summary>
		public ReportSizeUnits HtmlSizeUnit
		{
			get;
			set;
		}

		/// <summary>
		/// Height of report
		/// </summary>
		public double HtmlHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Width of report
		/// </summary>
		public double HtmlWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Top margin
		/// </summary>
		public double HtmlMarginTop
		{
			get;
			set;
		}

		/// <summary>
		/// Bottom margin
		/// </summary>
		public double HtmlMarginBottom
		{
			get;
			set;
		}

		/// <summary>
		/// Left margin
		/// </summary>
		public double HtmlMarginLeft
		{
			get;
			set;
		}

		/// <summary>
		/// Right margin
		/// </summary>
		public double HtmlMarginRight
		{
			get;
			set;
		}

		/// <summary>
		/// Page orientation
		/// </summary>
		public PageOrientation HtmlPageOrientation
		{
			get;
			set;
		}

		/// <summary>
		/// Charts
		/// </summary>
		public bool HtmlShowCharts
		{
			get;
			set;
		}

		/// <summary>
		/// Activites
		/// </summary>
		public bool HtmlShowActivities
		{
			get;
			set;
		}

		/// <summary>
		/// Backup history
		/// </summary>
		public bool HtmlShowBackupHistory
		{
			get;
			set;
		}

		/// <summary>
		/// Chart
		/// </summary>
		public bool HtmlShowDetailCharts
		{
			get;
			set;
		}

		/// <summary>
		/// Activities
		/// </summary>
		public bool HtmlShowDetailActivities
		{
			get;
			set;
		}

		/// <summary>
		/// Active backups usage grid
		/// </summary>
		public bool HtmlShowBackupDiskUsage
		{
			get;
			set;
		}

		/// <summary>
		/// An active backup usage grid
		/// </summary>
		public bool HtmlShowBackupUsageGrid
		{
			get;
			set;
		}

		/// <summary>
		/// Backups per DB
		/// </summary>
		public bool HtmlShowBackupsPerDatabase
		{
			get;
			set;
		}

		/// <summary>
		/// Duration of backups
		/// </summary>
		public bool HtmlShowDurationOfBackups
		{
			get;
			set;
		}

		/// <summary>
		/// Duration per database
		/// </summary>
		public bool HtmlShowDurationPerDatabase
		{
			get;
			set;
		}

		/// <summary>
		/// Number of backups per database
		/// </summary>
		public bool HtmlShowNumberOfBackups
		{
			get;
			set;
		}

		#endregion Html options

	}

	/// <summary>
	/// Encrypted credentials storage
	/// </summary>
	public class EncryptedCredentials
	{
		/// <summary>
		/// Saved token readable passphrase
		/// </summary>
		private const string PASSPHRASE = "PASSPHRASE_PLACEHOLDER";

		/// <summary>
		/// Saved encrypted credentials file path
		/// </summary>
		private static string EncryptedCredentialsFilePath = Path.Combine(Environment.GetFolderPath(
			Environment.SpecialFolder.CommonApplicationData),
			"SelsaRen", "SelsaRenBackup",
			"credentials.dat");

		/// <summary>
		/// If saved AWS credentials
		/// </summary>
		public static List<AwsCredential> AwsCredentials { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public EncryptedCredentials()
		{
			// The list is static, so constructing any instance replaces the shared list with an
			// empty one.
			AwsCredentials = new List<AwsCredential>();
		}

		/// <summary>
		/// Loads encrypted credentials
		/// </summary>
		public static void LoadEncryptedCredentials()
		{
			try
			{
				if (!File.Exists(EncryptedCredentialsFilePath))
				{
					// Creating the instance first makes sure the static list is non-null before
					// the first save, so a missing file is replaced by one holding an empty list.
					EncryptedCredentials credentials = new EncryptedCredentials();
					SaveEncryptedCredentials();
				}

				// The file is read right after it may have been created, so a first run decrypts
				// the empty list just written.
				using (StringReader reader = new StringReader(StringCipher.Decrypt(File.ReadAllBytes(EncryptedCredentialsFilePath), PASSPHRASE)))
				{
					var serializer = new XmlSerializer(typeof(List<AwsCredential>));
					AwsCredentials = (List<AwsCredential>)serializer.Deserialize(reader);
				}
			}
			catch (Exception e)
			{
				// On failure the static list keeps whatever it held before, which may be null if
				// no instance was ever created.
				Logger.Warning("Cannot load credentials.\r\n{0}", e);
			}
		}

		/// <summary>
		/// Saves encrypted credentials
		/// </summary>
		public static void SaveEncryptedCredentials()
		{
			// The folder is under the common application data path, shared by all users of the
			// machine.
			string tempDir = Path.GetDirectoryName(EncryptedCredentialsFilePath);
			if (!Directory.Exists(tempDir))
				Directory.CreateDirectory(tempDir);

			var strBuilder = new StringBuilder();
			using (var stringwriter = new StringWriter(strBuilder))
			{
				var serializer = new XmlSerializer(typeof(List<AwsCredential>));

				if (!File.Exists(EncryptedCredentialsFilePath))
				{
					serializer.Serialize(stringwriter, AwsCredentials);
				}
				else
				{
					serializer.Serialize(stringwriter, AwsCredentials);
				}

				// The whole XML text is encrypted in one call and written over any existing file;
				// Decrypt in the loader must use the same passphrase.
				byte[] encrypted = StringCipher.Encrypt(strBuilder.ToString(), PASSPHRASE);
				File.WriteAllBytes(EncryptedCredentialsFilePath, encrypted);
			}
		}
	}

	/// <summary>
	/// AWS credential
	/// </summary>
	public class AwsCredential
	{
		/// <summary>
		/// Name of the credential
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Access key
		/// </summary>
		public string AccessKey { get; set; }

		/// <summary>
		/// Secret key
		/// </summary>
		public string SecretKey { get; set; }
	}
}
