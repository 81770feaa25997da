/*
 * Holds per-database rows for display. Three classes give one figure for each backup kind plus a
 * total, as decimal usage, long counts and string durations. AlertWrapper takes a job result,
 * database name and job time, and stores that time both whole and split into date text and time of
 * day.
 */
using System;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Controls
{
	#region DiskUsageWrapper
	public class DiskUsageWrapper
	{
		public string DatabaseName { get; set; }
		public decimal Full { get; set; }
		public decimal Differential { get; set; }
		public decimal TransactionLog { get; set; }
		public decimal FullFilesOrFilegroups { get; set; }
		public decimal DifferentialFiles { get; set; }
		/// <summary>
		/// No code here sums the kind columns into this total; whoever fills the row must set it.
		/// </summary>
		public decimal TotalUsage { get; set; }
	}
	#endregion

	#region NumberOfBackupsWrapper
	public class NumberOfBackupsWrapper
	{
		public string DatabaseName { get; set; }
		public long Full { get; set; }
		public long Differential { get; set; }
		public long TransactionLog { get; set; }
		public long FullFilesOrFilegroups { get; set; }
		public long DifferentialFiles { get; set; }
		public long TotalCount { get; set; }
	}
	#endregion

	#region DurationWrapper
	public class DurationWrapper
	{
		public string DatabaseName { get; set; }
		public string Full { get; set; }
		public string Differential { get; set; }
		public string TransactionLog { get; set; }
		public string FullFilesOrFilegroups { get; set; }
		public string DifferentialFiles { get; set; }
		public string TotalDuration { get; set; }
	}
	#endregion

	#region AlertWrapper
	public class AlertWrapper
	{
		#region Constructor
		public AlertWrapper(JobResult result, string name, DateTime job)
		{
			JobResultWrap = result;
			DatabaseName = name;
			Time = job;
			// ToShortDateString formats with the current culture, so this text varies by machine
			// locale.
			JobTime = job.ToShortDateString();
		    // Keeps only the clock part on the default DateTime date: a job at 14:30 on any day
		    // gives year 1 at 14:30, so rows compare by time of day alone.
		    TimeOfDay = new DateTime().Add(job.TimeOfDay);
		}
		#endregion

		#region Properties
		public JobResult JobResultWrap { get; set; }
		public string DatabaseName { get; set; }
		public DateTime Time { get; set; }
		public string JobTime { get; set; }
		public DateTime TimeOfDay { get; set; }
		#endregion
    }
    #endregion
}
