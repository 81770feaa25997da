/*
 * Writes the supplied alerts to a CSV file, replacing any file already at that path. A header line
 * is written first when the chHeader setting is on, and each alert becomes one line through its
 * own ToCsv.
 */
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelsaRen.Backup.UI.Classes
{
    class AlertExporterCsv
    {
        List<SelsaRen.Backup.Shared.Alert> m_alerts;
        public AlertExporterCsv(List<SelsaRen.Backup.Shared.Alert> alerts)
        {
            m_alerts = alerts;
        }
        public void ExportCSV(string filename)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            using (var output = File.CreateText(filename))
            {
                if (Settings.Default.chHeader)
                {
                    output.WriteLine("Result,Database,Action,Server,Time,Duration,User,Message");
                }
                // Rows are written in ascending Time order whatever the order of the list; OrderBy
                // builds a sorted sequence and leaves the stored list as it was.
                foreach (var alert in m_alerts.OrderBy(c => c.Time).ToList())
                {
                    output.WriteLine(alert.ToCsv());
                }

            }
        }
    }
}
