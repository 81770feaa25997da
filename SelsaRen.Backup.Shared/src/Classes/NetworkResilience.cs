/*
 * Copies a file, or the top-level files of a folder, and retries on failure. Each failure is
 * logged. The loop sleeps RetryAfter seconds before the next try. It gives up with false once
 * RetryUpTo retries have failed.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared.Classes
{
    /// <summary>
    /// Copies a file, or the files of a folder, retrying RetryUpTo times, RetryAfter seconds apart.
    /// </summary>
    [DataContract]
    public class NetworkResilience
    {
        public NetworkResilience(int retryAfter, int retryUpTo)
        {
            RetryAfter = retryAfter;
            RetryUpTo = retryUpTo;
        }

        [DataMember(EmitDefaultValue = false)] public int RetryAfter { get; set; }
        [DataMember(EmitDefaultValue = false)] public int RetryUpTo { get; set; }

        /// <summary>
        /// There are RetryUpTo + 1 tries in all. For example, with RetryUpTo 2 and RetryAfter 5,
        /// three failed tries return false after 10 seconds of waiting.
        /// </summary>
        public bool Copy(string source, string destination, bool overwrite)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    // A source folder is copied without its subfolders. The destination folder is
                    // created first if it is missing.
                    if (Directory.Exists(source))
                    {
                        Directory.CreateDirectory(destination);
                        foreach (string file in Directory.GetFiles(source))
                        {
                            File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
                        }
                    }
                    else
                    {
                        File.Copy(source, destination, overwrite);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    // With RetryUpTo of 0 or below, the first failure returns false at once.
                    if (attempt >= RetryUpTo)
                    {
                        return false;
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(RetryAfter));
                }
            }
        }
    }
}
