using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Classes;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// Collects the product's log files (the log folder, and what OnCollectAdditionalLogs adds)
    /// into one zip and opens a mail to support for it.
    /// </summary>
    public class SendLogsForm : Form, IProgressInfo
    {
        private readonly string m_supportAddress;
        private readonly IEnumerable<string> m_logFiles;

        /// <param name="logFiles">The files to send; null for every file of the log folder.</param>
        /// <param name="supportAddress">Where the mail goes; null for the product's support address.</param>
        public SendLogsForm(IEnumerable<string> logFiles, string supportAddress)
        {
            m_logFiles = logFiles;
            m_supportAddress = supportAddress ?? "bugs@example.com";
            ClientSize = new System.Drawing.Size(420, 120);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var send = new Button { Text = "Send", Dock = DockStyle.Bottom };
            send.Click += (sender, e) => Send();
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The log files are put into one zip file and a mail to support is opened for it." });
            Controls.Add(send);
        }

        public event Func<IProgressInfo, List<string>> OnCollectAdditionalLogs;

        /// <summary>The zip written by the last Send.</summary>
        public string ZipFile { get; private set; }

        public void Send()
        {
            var files = (m_logFiles ?? (Directory.Exists(Logger.LogFolder) ? Directory.GetFiles(Logger.LogFolder) : new string[0])).ToList();
            if (OnCollectAdditionalLogs != null)
                files.AddRange(OnCollectAdditionalLogs(this));
            ZipFile = Path.Combine(Path.GetTempPath(), string.Format("SelsaRenLogs_{0:yyyyMMddHHmmss}.zip", DateTime.Now));
            using (var zip = System.IO.Compression.ZipFile.Open(ZipFile, ZipArchiveMode.Create))
            {
                foreach (var file in files.Where(File.Exists))
                {
                    // A log still being written is read through a shared stream.
                    using (var input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var output = zip.CreateEntry(Path.GetFileName(file)).Open())
                        input.CopyTo(output);
                }
            }
            try
            {
                Process.Start(string.Format("mailto:{0}?subject=Logs&body={1}", m_supportAddress, Uri.EscapeDataString(ZipFile)));
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Info(this, "Please send the file " + ZipFile + " to " + m_supportAddress + ".");
            }
            DialogResult = DialogResult.OK;
        }
    }
}
