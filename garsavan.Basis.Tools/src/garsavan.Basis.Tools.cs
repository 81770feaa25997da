/*
 * Runs the add-on installation for one client, called through COM or directly by DcmCallback.
 * Execute(Mandant) starts Worker on a separate thread and pumps the UI message loop until it ends,
 * then sends a Mandant notification through the multi-user service. Worker makes sure the
 * IskSysInstall table exists and distributes files. When SysInstaller reports pending work, Worker
 * takes a shared semaphore so only one client runs SysInstaller.Execute at a time, and
 * AppInstaller then runs either way. Each method catches its own exceptions, logs them and reports
 * them in a message box.
 */
using garsavan.Basics.Sage.Install;
using Sagede.Core.MultiUser;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace garsavan.Basis.Tools
{
    using garsavan.Logging;
    using Log = garsavan.Logging.Log;

    /// <summary>
    /// ClassInterfaceType.None exposes the class to COM only through IInstaller, and the fixed Guid
    /// gives it a constant COM class identity.
    /// </summary>
    [Guid("D43E0C6B-3D89-4085-B749-D5F193A2C8F6")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Installer : IInstaller
    {
        public void Execute(Sagede.OfficeLine.Interop90.Mandant interopmandant)
        {
            Log.Verbose("Execute Beginn der Execute Methode");
            try
            {
                Sagede.OfficeLine.Engine.Mandant mandant = interopmandant.GetRealObject;

                Execute(mandant);
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // Type-load failures get their own message text. Otherwise the handling matches
                // the general catch below, and the box is shown without checking UserInteractive.
                try
                {
                    Log.Error("Fehler bei Aufruf des Installers während des " +
                              "Ermittelns der Typen!", e);

                    string message = garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler bei Aufruf des Installers während des " +
														   "Ermittelns der Typen!", e);

                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);
                    MessageBox.Show(message);
                }
                catch { } // Nicht an das Programm melden
            }
            catch (Exception ex)
            {
                try
                {
                    Log.Error("Fehler bei Aufruf des Installers!", ex);

                    string message = garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler bei Aufruf des Installers!", ex);

                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);
                    MessageBox.Show(message);
                }
                catch { } // Nicht an das Programm melden
            }
        }

        public void Execute(Mandant mandant)
        {
            Log.Verbose("Execute Beginn der eigentlichen Mandanten Logik und Installer-Start");

            bool isUserInteractive = Environment.UserInteractive;
            Log.Verbose("Execute isUserInteractive = " + isUserInteractive);

            try
            {
                // Worker runs on its own thread while this thread polls every 10 ms and calls
                // Application.DoEvents. The calling UI keeps processing messages, but this method
                // still returns only after Worker ends.
                System.Threading.ParameterizedThreadStart pthp = new System.Threading.ParameterizedThreadStart(Worker);

                System.Threading.Thread w = new System.Threading.Thread(pthp);
                w.Start(mandant);

                while (w.IsAlive)
                {
                    System.Threading.Thread.Sleep(10);
                    Application.DoEvents();
                }

                Log.Verbose("Execute Calling NotificationProvider.Trigger(Mandant)");
                // Worker catches exceptions from its install steps, so this notification is also
                // sent after a failed run.
                mandant.MultiUserServiceMain.NotificationProvider.Trigger("Mandant");

                Log.Verbose("Execute Installer-Ende");
            }
            catch (Exception ex)
            {
                try
                {
                    Log.Error("Execute Fehler bei Aufruf des Installers!", ex);

                    string message = garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler bei Aufruf des Installers!", ex);

                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);

                    if (isUserInteractive)
                    {
                        MessageBox.Show(message);
                    }
                }
                catch { } // Nicht an das Programm melden
            }
        }

        /// <summary>
        /// This is the thread body for Execute(Mandant). obj must be the Mandant passed to
        /// Thread.Start; otherwise the cast throws and is reported like any other error.
        /// </summary>
        public void Worker(object obj)
        {
            Semaphore semaphore = null;

            Log.Verbose("Worker Beginn");

            bool isUserInteractive = Environment.UserInteractive;
            Log.Verbose("Worker isUserInteractive=" + isUserInteractive);

            string messageForMessageBox = null;
            try
            {
                Mandant mandant = (Mandant)obj;

                // This is true only when the client has an App device and that device is
                // connected. The negation is passed to AppInstaller below.
                bool isOSLAppInstalled = mandant.Devices.Contains("App") && 
                                         mandant.ApplicationDevice.IsConnected;

                // One cloned connection serves the table setup and both SysInstaller calls, and it
                // is disposed when the using block ends.
                using (var conn = ((GenericDevice)mandant.MainDevice).ConnectionAdoNet.CloneRealConnection() as SqlConnection)
                {
                    Log.Verbose("Worker Creating iskSysInstall Table if not exist");

                    // The object_id check lets this run on every start while creating the table
                    // only once. Addin and IndexNr together form the primary key, so each pair can
                    // be stored only once.
                    using (var setTableCommand = new SqlCommand(@"
                        if object_id('IskSysInstall') is null 
                        create table dbo.IskSysInstall
                        (
                            Addin varchar(50) NOT NULL, 
                            IndexNr int NOT NULL, 
                            Beschreibung varchar(255) NOT NULL
                            constraint[PK_IskSysInstall] PRIMARY KEY CLUSTERED 
                            (
                                Addin ASC, 
                                IndexNr Asc 
                            )
                        ) 
                        ", conn))
                    {
                        setTableCommand.ExecuteNonQuery();
                    }
                    
                    Log.Verbose("Worker calling SysInstaller.FileDistribution");
                    SysInstaller.FileDistribution(mandant, conn);

                    Log.Verbose("Worker calling SysInstaller.IsTodo");
                    // The semaphore is taken only when there is work. File distribution above runs
                    // without it.
                    if (SysInstaller.IsTodo(mandant, conn))
                    {
                        int counter = 0;
                        do
                        {
                            Log.Verbose("Worker calling AquireSemaphore mit iskSysInstaller");
                            semaphore = mandant.MultiUserServiceMain.AquireSemaphore(
                                "iskSysInstaller",
                                string.Empty);

                            // counter is compared before it is incremented. Failed attempts with
                            // counter 0 to 299 each wait 100 ms and retry, and the 301st failed
                            // attempt throws, which gives about 30 seconds of waiting before
                            // giving up.
                            if (semaphore.Failed)
                            {
                                if (counter++ >= 300)
                                {
                                    Log.Warning("Execute Sema-Lock retry Counter >= 300. Werfe Exception: " +
                                        "Ein anderer Client führt gerade die Installation aus [...]");
                                    throw new Exception("Ein anderer Client führt gerade die Installation aus - " +
                                                        "bitte starten Sie die Office Line neu!");
                                }

                                // Kleinste Threadsuspendierung:
                                System.Threading.Thread.Sleep(100);
                                Application.DoEvents();
                            }
                        } while (semaphore.Failed);
                        Log.Verbose("Worker calling SysInstaller.Execute");
                        SysInstaller.Execute(mandant, conn);
                    }

                    // This runs whether or not SysInstaller had work. The flag is true when the
                    // App device is missing or not connected.
                    var appInstaller = new AppInstaller();
                    Log.Verbose("Worker calling AppInstaller.Execute(mandant, " +
                                (!isOSLAppInstalled) + ")");

                    appInstaller.Execute(mandant, !isOSLAppInstalled);
                }
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                Log.Error("Fehler bei Aufruf des Installers während des " +
                          "Ermittelns der Typen!", e);

                var message = garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler bei Aufruf des Installers während des " +
                                                                             "Ermittelns der Typen!", e);
                // In a non-interactive process the message is only logged and written to the error
                // log.
                if (isUserInteractive)
                {
                    messageForMessageBox = message;
                }

                try
                {
                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);
                    Log.Error(message);
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Only this path cuts the message to its first 1024 characters. The type-load
                // message above is kept whole.
                var message = garsavan.Basics.Core.CoreExtensions.Datentypen.StringExtensions.Left(
                garsavan.Basics.Core.Helpers.ErrorHelper.Message("Fehler bei Aufruf des Installers!", ex),1024);

                if (isUserInteractive)
                {
                    messageForMessageBox = message;
                }

                try
                {
                    Log.Error("Fehler bei Aufruf des Installers!", ex);
                    garsavan.Basics.Core.Helpers.LogHelper.WriteAppError(message);
                }
                catch
                {
                }
            }
            finally
            {
                // Only a semaphore that was actually acquired is released, but it is disposed in
                // either case.
                if (semaphore != null)
                {
                    if (!semaphore.Failed)
                    {
                        Log.Verbose("Worker Releasing Semphore");
                        semaphore.Release();
                    }
                    semaphore.Dispose();
                }
            }
            // The box is shown after the finally block, so the semaphore is already released and
            // the connection disposed while the dialog waits for the user.
            if (messageForMessageBox != null)
            {
                MessageBox.Show(messageForMessageBox);
            }
        }
    }
}
