/*
 * Sends job progress and status updates to the console UI through a service client built for the
 * console address that the central repository reports. Both methods return at once: the lookup and
 * the service call run on a pool thread, and any failure is logged, not passed to the caller.
 */
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Security.AccessControl;
using System.Threading.Tasks;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to communicate with the UI
    /// </summary>
    public class UIServiceController
    {
        #region Public methods
        /// <summary>
        /// Notifies the UI about command's progress/status
        /// </summary>
        /// <param name="jobId">Job's Id</param>
        /// <param name="status">Operation status</param>
        public static async void NotifyCommandExecuted(Guid jobId, OperationStatus status)
        {
            await Task.Run(() =>
            {
                try
                {
                    // The address is looked up again for every notification, so a changed console
                    // address takes effect on the next call.
                    string consoleAddress = MainManager.Instance.CentralRepository.GetConsoleAdress();

                    // A null, empty or whitespace address means there is nowhere to send, and the
                    // update is dropped.
                    if (string.IsNullOrWhiteSpace(consoleAddress))
                    {
                        return;
                    }

                    Communication.UIServiceReference.UIClient client = ServiceUtils.GetUIClient(consoleAddress);
                    client.NotifyCommandExecuted(jobId, status);
                    // Close is reached only when the call succeeds; a call that throws goes to the
                    // catch and is logged.
                    client.Close();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });
        }

        /// <summary>
        /// Notifies the UI about job's state
        /// </summary>
        /// <param name="jobId">Job's Id</param>
        /// <param name="status">Job's status</param>
        public static async void UpdateJobStatus(int jobId, JobStatus status)
        {
            await Task.Run(() =>
            {
                try
                {
                    // Same lookup and skip rule as NotifyCommandExecuted, but here the UI gets the
                    // job's integer id and its run state.
                    string consoleAddress = MainManager.Instance.CentralRepository.GetConsoleAdress();

                    if (string.IsNullOrWhiteSpace(consoleAddress))
                    {
                        return;
                    }

                    Communication.UIServiceReference.UIClient client = ServiceUtils.GetUIClient(consoleAddress);
                    client.UpdateJobStatus(jobId, status);
                    client.Close();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });
        }
        #endregion
    }
}
