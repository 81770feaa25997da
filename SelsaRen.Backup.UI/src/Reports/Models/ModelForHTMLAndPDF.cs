/*
 * Plain data holders for report output: one row of activity, a report header, and database and
 * server statistics, with no logic beyond auto-properties. No list is initialised here, so each
 * one stays null until a caller assigns it, and report code that reads them has to allow for that.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Controls;
using System.Collections.Generic;
using System;
using System.Drawing.Printing;

namespace SelsaRen.Backup.UI.Reports.Models
{
    /// <summary>
    /// One activity row; every field, including the date and the duration, is carried as a
    /// ready-formatted string, so no parsing or formatting happens here.
    /// </summary>
    public class ModelActivities
    {
        public string Result { get; set; }

        public string Action { get; set; } 

        public string Database { get; set; }

        public string Server { get; set; }

        public string Date { get; set; }

        public string Duration { get; set; }

        public string User { get; set; }

        public string Message { get; set; }
    }

    public class ModelHeader
    {
        public string Author{ get; set; }

        public string Legal { get; set; }

        public string Date { get; set; }
    }

    public class ModelStatistics
    {
        // Server history
        public List<BackupInfo> m_serverHistory { get; set; }

        // Databse history
        public List<BackupInfo> m_history { get; set; }

        // Alert history
        public List<AlertWrapper> a_history { get; set; }

        // Alert list
        public List<AlertWrapper> a_alert { get; set; }

        // Names of databases 
        public List<string> databaseNames { get; set; }

        // List of charts
        public List<BasicChart> basicChart { get; set; }


    }

    public class ModelStatisticsDatabase
    {
        // Databse history
        public List<BackupInfo> MHistory { get; set; }

        // Alert history
        public List<AlertWrapper> AHistory { get; set; }

        // List of charts
        public List<BasicChart> BasicCharts { get; set; }

        // Server history
        public List<BackupInfo> ServerHistory { get; set; }
    }

    /// <summary>
    /// Per-server statistics, grouped by the wrapper type of each series and labelled with the
    /// server name.
    /// </summary>
    public class ModelStatisticsServer
    {
        public List<DiskUsageWrapper> diskUsageWrapper { get; set; }

        public List<NumberOfBackupsWrapper> numberOfBackupsWrapper { get; set; }

        public List<DurationWrapper> durationWrapper { get; set; }

        public string ServerName { get; set; }
    }
}
