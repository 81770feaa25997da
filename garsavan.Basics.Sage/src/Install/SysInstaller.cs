/*
 * Installs add-in setup steps into a Sage Office Line database and runs only when this assembly is
 * loaded from the Sage "Shared" folder. FileDistribution copies newer files from the Sage
 * distribution path into the Shared and installer folders, one file at a time under a per-machine
 * semaphore. Execute reads every installer XML file and runs each step that has no Addin/IndexNr
 * row in iskSysInstall yet, each in its own transaction, then records it there. IsTodo makes the
 * same comparison without running anything. Class index steps write to a per-application XML file,
 * and a final pass in Execute marks or drops entries that this run did not touch.
 */
using garsavan.Basics.Core.BaseClasses;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Core.Helpers;
using garsavan.Basics.Core.Install;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Install.ClassIndex;
using garsavan.Basics.Sage.Install.Exceptions;
using garsavan.Logging;
using Sagede.Core.MultiUser;
using Sagede.OfficeLine.Engine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreSysInstaller = garsavan.Basics.Core.Install.SysInstaller;

namespace garsavan.Basics.Sage.Install
{
    public static class SysInstaller
    {
        /// <summary>
        /// Lazily filled caches behind the properties below; each is computed on first use and then
        /// reused for the life of the process.
        /// </summary>
        private static string _assemblyLocation;
        private static string _assemblyDirectory;
        private static string _sageSharedPath;
        private static bool? _isSharedPath;


        /// <summary>
        /// Physical location of this assembly's file, used as the base for every other path here.
        /// </summary>
        private static string AssemblyLocation => _assemblyLocation ?? (_assemblyLocation = typeof(garsavan.Basics.Sage.Install.SysInstaller).Assembly.Location);
        /// <summary>
        /// Trailing separators are trimmed so the string can be compared directly with
        /// SageSharedPath in IsSharedPath.
        /// </summary>
        private static string AssemblyDirectory => _assemblyDirectory ?? (_assemblyDirectory = (new FileInfo(AssemblyLocation)).DirectoryName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        /// <summary>
        /// Folder holding the installer XML files. It is built with a literal backslash, so it
        /// assumes Windows paths.
        /// </summary>
        private static string InstallerPath => AssemblyDirectory + @"\garsavanInstaller";
        /// <summary>
        /// Full path of the "Shared" folder under the Sage root, normalised by GetFullPath and
        /// stripped of trailing separators like AssemblyDirectory.
        /// </summary>
        private static string SageSharedPath => _sageSharedPath ?? (_sageSharedPath = Path.GetFullPath(Path.Combine(SageHelper.SageRootPath(), "Shared")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

        /// <summary>
        /// True when the assembly directory equals the Sage Shared folder, compared
        /// case-insensitively with the current culture. IsTodo, FileDistribution and Execute all
        /// return false straight away when this is false.
        /// </summary>
        private static bool IsSharedPath => (_isSharedPath ?? (_isSharedPath = String.Compare(AssemblyDirectory, SageSharedPath, StringComparison.CurrentCultureIgnoreCase) == 0)).To<bool>();


        /// <summary>
        /// One XML file per application token, placed next to the assembly, for example "App" +
        /// token name + ".xml". The class index steps and the final pass of Execute read and
        /// rewrite it.
        /// </summary>
        private static string AppTokenFile(Mandant mandant)
        {
            return Path.Combine(AssemblyDirectory, "App"+mandant.ParentSession.ApplicationToken.Name+".xml");
        }

        /// <summary>
        /// Returns true as soon as one Install step in any installer XML file has no matching
        /// Addin/IndexNr row in iskSysInstall. It returns false when none is missing or when not
        /// running from the Shared folder.
        /// </summary>
        public static bool IsTodo(Mandant mandant, SqlConnection conn)
        {
            try
            {
                Log.Verbose("Start SysInstaller.IsTodo");

                // Outside the Shared folder nothing can be installed, so there is never anything
                // to do.
                if (!IsSharedPath)
                {
                    Log.Verbose("SysInstaller.IsTodo: Nicht im Shared-Ordner -> Ausstieg mit Rückgabe=false");
                    return false;
                }

                Log.Verbose("SysInstaller.IsTodo: Dateiliste erstellen");

                // Files are checked newest first by creation time, so a recently delivered
                // installer is found early. The order does not change the result, only how soon it
                // returns.
                var di = new DirectoryInfo(InstallerPath);
                var files = di.GetFiles("*.xml").OrderByDescending(x => x.CreationTime).Select(x => x.FullName).ToList();

                Log.Verbose("SysInstaller.IsTodo: iskSysInstall einlesen");
                // All steps already done are loaded once into memory, and every check below is a
                // DataTable.Select on this copy rather than a query per step.
                var ds = new DataSet();
                var da = new SqlDataAdapter("select Addin, IndexNr from iskSysInstall", conn);
                da.Fill(ds);

                foreach(var xmlfile in files)
                {
                    Log.Verbose("SysInstaller.IsTodo: Prüfe Datei " + xmlfile);

                    var install = new DataSet();

                    install.ReadXml(xmlfile);

                    var dt = install.Tables["Installer"];
                    // Installer rows carry the add-in file name that, together with the step
                    // index, forms the key in iskSysInstall.
                    foreach (var dr in dt.Select("", "File DESC"))
                    {
                        var installer_id = (int)dr["Installer_Id"];
                        var installerfile = (string)dr["File"];

                        var dt2 = install.Tables["Install"];
                        // Install rows are child rows of one installer, linked by the Installer_Id
                        // column that ReadXml creates for nested elements.
                        foreach (var dr2 in dt2.Select(string.Format("Installer_Id={0}", installer_id)))
                        {
                            var installindex = (string)dr2["Index"];

                            // The Index text is placed without quotes into the filter expression,
                            // so it must be numeric text that is compared against IndexNr.
                            var drs = ds.Tables[0].Select("Addin='" + installerfile + "' and IndexNr=" + installindex);
                            if (!drs.Any())
                            {
                                Log.Verbose("SysInstaller.IsTodo: Installationsschritt noch nicht ausgeführt: Addin='" + installerfile + "', IndexNr=" + installindex + " -> Ausstieg mit Rückgabe=true");
                                // One missing step is enough, so the remaining files are not read.
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying the ErrorHelper message,
                // so callers cannot catch by the original exception type.
                throw new Exception(ErrorHelper.Message(ex));
            }
        }

        /// <summary>
        /// Acquires a multi-user semaphore named after this machine and the file name, so two
        /// sessions on the same machine do not copy the same file at once. Sessions on different
        /// machines get different names and do not block each other.
        /// </summary>
        private static Result<Semaphore> SageLock(Mandant mandant, string filename)
        {
            // RemoveSpecialCharacters is given "_-" so that underscores and hyphens stay in the
            // name, including the underscore joining machine name and file name.
            var semaphorename = (Environment.MachineName + @"_" + filename).RemoveSpecialCharacters(@"_-");
            Log.Verbose("FileDistribution calling AquireSemaphore mit " + semaphorename+" (Dateiname: '"+filename+"')");
            ISemaphoreService service = mandant.MultiUserServiceMain;
            // The lock is requested in Wait mode. A result marked Failed is turned into an error
            // Result rather than an exception, and FileDistribution then retries it later.
            var sem = service.AquireSemaphore(semaphorename, "", SemaphoreLockMode.Wait);
            if (!sem.Failed) return new Result<Semaphore>(sem);
            var rving = $"Datei {filename} ist für Rechner {Environment.MachineName} bereits geblockt";
            Log.Verbose("FileDistribution: "+rving);
            return new Result<Semaphore>(new Error(rving));
        }

        /// <summary>
        /// Releases and disposes the semaphore only when SageLock succeeded and returned one, so it
        /// can be called in a finally block after both outcomes.
        /// </summary>
        private static void SageRelease(Result<Semaphore> r)
        {
            if (!r.Success || r.Data == null) return;
            Log.Verbose("FileDistribution: Release Semphore");
            r.Data.Release();
            r.Data.Dispose();
        }

        /// <summary>
        /// Copies every file in sourceDir that is newer than its copy in targetDir, taking the
        /// per-file lock for each copy. A file whose lock keeps failing is retried until 60 seconds
        /// have passed since its first failure and is then skipped with a warning.
        /// </summary>
        private static void FileDistribution(Mandant mandant, string sourceDir, string targetDir)
        {
            // A missing source folder only logs a warning, so the rest of the installation can go
            // on.
            if (!Directory.Exists(sourceDir))
            {
                /*
                 * Nur warnen und nicht ausstiegen, da laut Vertrieb, mit der nächsten Minors das Verzeichnis die garsavan-App aus der Auslieferung nimmt.
                 */
                Log.Warning($"Verzeichnis {sourceDir} existiert nicht. Keine Verteilung!");
                return;
            }
            // A missing target folder also only warns. The files are not copied and the folder is
            // not created.
            if (!Directory.Exists(targetDir))
            {
                Log.Warning($"Verzeichnis {targetDir} existiert nicht. Keine Verteilung!");
                return;
            }
            // Maps each pending source path to the time its lock first failed. Null means no
            // failure has happened yet for that file.
            var listSourceFiles = Directory.GetFiles(sourceDir).ToDictionary(x => x, x => (DateTime?)null);
            var rnd = new Random();
            // The loop retries straight away without sleeping, and ends only when every file has
            // been copied, has been attempted, or has been skipped after its 60-second window.
            while (listSourceFiles.Any())
            {
                // Picks the file to try at random so that sessions working in parallel tend to
                // start on different files. With 3 files left, Next(2) gives 0 or 1. With one
                // left, Next(0) gives 0.
                var ix = new Random().Next(listSourceFiles.Count - 1);
                Result<Semaphore> resSemaphore = null;
                try
                {
                    var pathSourceCompileFile = listSourceFiles.ElementAt(ix).Key;
                    var compileFile = Path.GetFileName(pathSourceCompileFile);
                    resSemaphore = SageLock(mandant, compileFile);
                    if (resSemaphore.Success)
                    {
                        // The entry is removed after the call whatever CopyIfNewer returns, so a
                        // failed copy is not retried in this run.
                        CopyIfNewer(pathSourceCompileFile, Path.Combine(targetDir, compileFile));
                        listSourceFiles.Remove(pathSourceCompileFile);
                    }
                    else
                    {
                        if (listSourceFiles[pathSourceCompileFile] != null)
                        {
                            // Example: the first failure at time T stores T. Later failures before
                            // T+60s keep the file in the list, and the first failure at or after
                            // T+60s removes it.
                            if (listSourceFiles[pathSourceCompileFile].Value.AddSeconds(60) <= DateTime.Now)
                            {
                                Log.Warning($"Die Datei {pathSourceCompileFile} konnte in 60 Sekunden nicht gesperrt werden und wird in der Verteilung übersprungen");
                                listSourceFiles.Remove(pathSourceCompileFile);
                                // continue still runs the finally block, so the failed lock result
                                // goes through SageRelease, which does nothing for it.
                                continue;
                            }
                        }
                        else
                        {
                            listSourceFiles[pathSourceCompileFile] = DateTime.Now;
                        }
                    }
                }
                finally
                {
                    // Runs after every attempt, so a lock taken for one file is released before
                    // the next file is picked.
                    SageRelease(resSemaphore);
                }
            }
        }

        /// <summary>
        /// Public entry for file distribution. It returns false when not running from the Shared
        /// folder or when Sage reports no distribution path, and true once both folders have been
        /// processed.
        /// </summary>
        public static bool FileDistribution(Mandant mandant, SqlConnection conn)
        {
            try
            {
                var pathSource = SageHelper.SageDistributionPath();
                if (!IsSharedPath || string.IsNullOrWhiteSpace(pathSource)) return false;
                // Shared files are distributed before the installer XML files. Installer
                // definitions therefore only reach InstallerPath after the files in the Shared
                // folder have been updated.
                FileDistribution(mandant, Path.Combine(pathSource, "garsavan", "Shared"), SageSharedPath);
                FileDistribution(mandant, Path.Combine(pathSource, "garsavan", "garsavanInstaller"), InstallerPath);
            }
            catch (Exception ex)
            {
                throw new Exception(ErrorHelper.Message(ex));
            }
            return true;
        }

        /// <summary>
        /// Runs every step not yet recorded in iskSysInstall, file by file, installer by installer
        /// and step by step. Each step runs in its own transaction together with its bookkeeping
        /// row. A failed Required check or a failed step stops the whole run with an exception, and
        /// steps committed before it stay committed.
        /// </summary>
        public static bool Execute(Mandant mandant, SqlConnection conn)
        {
            try
            {
                if (!IsSharedPath) return false;
                // Start time of this run. It is passed to every class index step and later
                // compared, formatted as yyyyMMddHHmmss, with the TimeStamp of each class index
                // entry.
                var begin = DateTime.Now;
                var xmlfiles = Directory.GetFiles(InstallerPath, "*.xml").ToList();
                // Files are processed in the order of their full paths under the default string
                // comparer, so file naming controls which installer runs first.
                xmlfiles.Sort();

                var ds = new DataSet();
                var da = new SqlDataAdapter("select Addin, IndexNr from iskSysInstall", conn);
                da.Fill(ds);

                foreach (var xmlfile in xmlfiles)
                {
                    var install = new DataSet();

                    install.ReadXml(xmlfile);

                    var dtInstall = install.Tables["Install"];
                    // Adds an integer copy of the step index so that steps sort by number. As
                    // strings "10" would come before "9", while as IntIndex 9 runs before 10.
                    // Hidden keeps this column out of any XML written from this DataSet.
                    dtInstall.Columns.Add("IntIndex", typeof(int));
                    dtInstall.Columns["IntIndex"].ColumnMapping = MappingType.Hidden;
                    foreach (DataRow drInstall in dtInstall.Rows)
                    {
                        drInstall["IntIndex"] = Convert.ToInt32(drInstall["Index"]);
                    }
                    var dtInst = install.Tables["Installer"];
                    // Installers within a file run in ascending order of their add-in file name.
                    foreach (var dr in dtInst.Select("", "File ASC"))
                    {
                        var installer_id = (int)dr["Installer_Id"];
                        var installerfile = (string)dr["File"];

                        // The Required table is optional. When it exists, every listed Addin/Index
                        // must already be done before any step of this installer may run.
                        if (install.Tables.IndexOf("Required") != -1)
                        {
                            var dt3 = install.Tables["Required"];
                            foreach (var dr3 in dt3.Select(string.Format("Installer_Id={0}", installer_id)))
                            {
                                var file = (string) dr3["File"];
                                var indexNr = (string) dr3["Index"];

                                // Checked against the in-memory list, which also holds steps
                                // finished earlier in this same run. A requirement met by an
                                // earlier installer in this call therefore passes.
                                var drsMandatory = ds
                                    .Tables[0].Select("Addin='" + file + "' and IndexNr=" + indexNr);
                                // Throws before anything of this installer has run, so its steps
                                // are left for a later call.
                                if (!drsMandatory.Any()) throw new EExceptionRequired(installerfile, file, indexNr);
                            }
                        }

                        var dt2 = install.Tables["Install"];
                        foreach (var dr2 in dt2.Select(string.Format("Installer_Id={0}",installer_id), "IntIndex ASC"))
                        {
                            var install_id = (int)dr2["Install_Id"];
                            var installindex = (string)dr2["Index"];
                            var task = (string)dr2["Task"];
                            var mode = (string)dr2["Mode"];

                            // Steps already recorded, in the database or earlier in this run, are
                            // skipped, which makes repeated calls of Execute idempotent for them.
                            var drs = ds.Tables[0].Select("Addin='" + installerfile + "' and IndexNr=" + installindex);
                            if (!drs.Any())
                            {
                                // Installer durchführen
                                var tran = conn.BeginTransaction();
                                try
                                {
                                    // Task and mode are compared in upper case. A task or mode not
                                    // listed here runs nothing and is still recorded as done
                                    // below.
                                    switch (task.ToUpper())
                                    {
                                        case "COMMAND":
                                            switch (mode.ToUpper())
                                            {
                                                case "SQL":
                                                    // Execute rows belong to a step through Install_Id,
                                                    // just as Install rows belong to an installer
                                                    // through Installer_Id.
                                                    ExecuteSqlCommand(installerfile, installindex, conn, tran, install.Tables["Execute"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                                case "DLL":
                                                    ExecuteDllCommand(installerfile, installindex, mandant, install.Tables["Execute"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                            }
                                            break;
                                        case "CLASS":
                                            switch (mode.ToUpper())
                                            {
                                                case "ADD":
                                                    ExecuteClassAdd(installerfile, installindex, conn, tran, install.Tables["Class"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                            }
                                            break;
                                        case "USERFIELD":
                                            switch (mode.ToUpper())
                                            {
                                                case "ADD":
                                                    ExecuteFieldAdd(installerfile, installindex, conn, tran, install.Tables["Field"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                            }
                                            break;
                                        case "SECURITYPERMISSION":
                                            switch (mode.ToUpper())
                                            {
                                                case "ADD":
                                                    ExecuteSecurityPermissionsAdd(installerfile, installindex, conn, tran, install.Tables["SecurityPermission"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                            }
                                            break;
                                        case "SECURITYOPTION":
                                            switch (mode.ToUpper())
                                            {
                                                case "ADD":
                                                    ExecuteSecurityOptionsAdd(installerfile, installindex, conn, tran, install.Tables["SecurityOption"].Select(string.Format("Install_Id={0}", install_id)));
                                                    break;
                                            }
                                            break;
                                        case "CLASSINDEX":
                                            switch (mode.ToUpper())
                                            {
                                                case "ADD":
                                                        // Class index steps get the run start time so that
                                                        // their entries can be recognised as current by the
                                                        // final pass below.
                                                        ExecuteClassIndexAdd(installerfile, installindex, mandant, install.Tables["ClassIndex"].Select(string.Format("Install_Id={0}", install_id)), begin);
                                                    break;
                                                case "DEL":
                                                        ExecuteClassIndexDel(installerfile, installindex, mandant, install.Tables["ClassIndex"].Select(string.Format("Install_Id={0}", install_id)), begin);
                                                    break;
                                            }
                                            break;
                                    }
                                    //ClassIndex heben wir uns für später auf, wg. Prepare/Prepare4Del
                                    if (task.ToUpper() != "CLASSINDEX") SqlExecuteNonQuery(conn, tran, "insert into iskSysInstall (Addin, IndexNr, Beschreibung) Values (@Addin, @IndexNr, @Beschreibung)", false,
                                        new SqlParameter("@Addin", installerfile), new SqlParameter("@IndexNr", Convert.ToInt32(installindex)), new SqlParameter("@Beschreibung", installerfile));
                                    // The step is also added to the in-memory list, so later
                                    // Required checks and later duplicates of the same
                                    // Addin/IndexNr in this run see it as done.
                                    var dr3 = ds.Tables[0].NewRow();
                                    dr3["Addin"] = installerfile;
                                    dr3["IndexNr"] = installindex;
                                    ds.Tables[0].Rows.Add(dr3);
                                    // Commits the step's changes together with its iskSysInstall
                                    // row, so a step is recorded only if it succeeded.
                                    tran.Commit();
                                }
                                catch
                                {
                                    // Any failure in the step or in the bookkeeping rolls back the
                                    // transaction, and the exception then ends the whole Execute
                                    // call.
                                    tran.Rollback();
                                    throw;
                                }
                            }
                        }
                    }
                }

                //Die Klassenindex-Dateien werden erst am Ende, nachdem alle Installer durchlaufen wurden erzeugt.
                var myApp = new DataSet("AppInstaller");
                // The local name hides the method of the same name, so the class name is needed to
                // call the method.
                var AppTokenFile = SysInstaller.AppTokenFile(mandant);
                try
                {
                    myApp.ReadXml(AppTokenFile);
                }
                catch { /*das Laden kann fehlschlagen, wenn keine Sections vorhanden sind*/ }
                // When the application file has no ClassIndex table, nothing is rewritten here.
                if (myApp.Tables.Contains("ClassIndex"))
                {
                    var dtClassIndex = myApp.Tables["ClassIndex"];

                    // Ensure columns exist
                    if (!dtClassIndex.Columns.Contains("IntMode")) dtClassIndex.Columns.Add("IntMode", typeof(string));
                    // The columns are added when missing so that older files without them can be
                    // read without a missing-column error below.
                    if (!dtClassIndex.Columns.Contains("TimeStamp")) dtClassIndex.Columns.Add("TimeStamp", typeof(string));

                    // Walks backwards because RemoveAt shifts the following rows, and a forward
                    // loop would skip the row after each removal.
                    for (var i = dtClassIndex.Rows.Count - 1; i >= 0; i--)
                    {
                        var dr = dtClassIndex.Rows[i];
                        var timeStamp = dr["TimeStamp"]?.ToString();
                        var mode = dr["IntMode"]?.ToString();

                        // A row whose TimeStamp differs from this run's start was not touched in
                        // this run and is treated as stale.
                        if (!string.Equals(timeStamp, $"{begin:yyyyMMddHHmmss}"))
                        {
                            if (string.IsNullOrEmpty(mode))
                            {
                                // A stale row with no mode yet is kept and marked "DEL". A stale
                                // row that already has a mode is dropped from the file.
                                dr["IntMode"] = "DEL";
                            }
                            else
                            {
                                dtClassIndex.Rows.RemoveAt(i);
                            }
                            // Flags the file as changed. This expects a System table with at least
                            // one row to be present in the file.
                            myApp.Tables["System"].Rows[0]["geändert"] = true;
                        }
                    }
                    // Written back only inside this branch, after all stale entries have been
                    // handled.
                    myApp.WriteXml(AppTokenFile);
                }
                myApp.Dispose();
            }
            catch(Exception ex)
            {
                throw new Exception(ErrorHelper.Message(ex));
            }

            return true;
        }

        /// <summary>
        /// Copies source over target when the target is missing or has a lower file version. It
        /// returns true when the file was copied or the target was already the same version or
        /// newer, and false when the copy threw.
        /// </summary>
        private static bool CopyIfNewer(string quellDatei, string zielDatei)
        {
            VersionsInfo quellAufloesung;
            VersionsInfo zielAufloesung;
            bool blReturnValue;

            // With no target file there is nothing to compare, so the copy happens without a
            // version check.
            if (!File.Exists(zielDatei))
            {
                // Datei existiert auf dem Clientrechner nicht!
                try
                {
                    // Datei in Installationsverzeichnis kopieren
                    File.Copy(quellDatei, zielDatei, true);
                    blReturnValue = true;
                }
                catch
                {
                    blReturnValue = false;
                }
            }
            else
            {
                // Datei existiert auf dem Clientrechner!
                // Datei im Installationsverzeichnis auslesen
                quellAufloesung = VersionHelper.GetFileVersion(quellDatei);
                // The version of both files is read only when the target exists.
                zielAufloesung = VersionHelper.GetFileVersion(zielDatei);

                Log.Verbose($"SysInstaller.CopyIfNewer: Quelldatei:'{quellDatei}' Version {quellAufloesung.Major}.{quellAufloesung.Minor}.{quellAufloesung.Build}, Zieldatei:'{zielDatei}' Version {zielAufloesung.Major}.{zielAufloesung.Minor}.{zielAufloesung.Build}");

                // Datei im Programmverzeichnis auslesen
                if (zielAufloesung >= quellAufloesung)
                {
                    Log.Verbose("SysInstaller.CopyIfNewer: Skip File.Copy");
                    return true;
                }

                try
                {
                    //// Version im Installationsverzeichnis neuer als im Programmverzeichnis!
                    //// --> Datei kopieren
                    Log.Verbose("SysInstaller.CopyIfNewer: File.Copy(" + quellDatei + ", " + zielDatei + ", true)");

                    // Overwrite is true because the target exists at this point.
                    File.Copy(quellDatei, zielDatei, true);
                    blReturnValue = true;
                }
                catch
                {
                    // Ergebnis schlecht!
                    blReturnValue = false;
                }
            }
            return blReturnValue;
        }

        /// <summary>
        /// Runs the SQL text in the Method column of each Execute row inside the step's
        /// transaction, with no command timeout. The first failing statement is wrapped together
        /// with its text, and the rows after it are not run.
        /// </summary>
        private static void ExecuteSqlCommand(string installerfile, string installindex, SqlConnection conn, SqlTransaction tran, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string m = "";

                try
                {
                    m = (string)dr["Method"];
                    SqlExecuteNonQuery(conn, tran, m, true);
                }
                catch (Exception e) { throw new EExceptionSqlCommand(installerfile, installindex, m, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// For each Execute row, loads the named library from this assembly's folder, finds the
        /// class and calls the named public static method with the mandant as its only argument.
        /// </summary>
        private static void ExecuteDllCommand(string installerfile, string installindex, Mandant mandant, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string m = "";
                string c = "";
                string l = "";

                try
                {
                    m = (string)dr["Method"];
                    c = (string)dr["Class"];
                    l = (string)dr["Library"];

                    // The library path is built from AssemblyDirectory, so the DLL has to be in
                    // the same folder as this assembly.
                    var myAssembly = Assembly.LoadFrom(AssemblyDirectory + "\\" + l);
                    var myType = myAssembly.GetType(c);
                    // When no method of that name is found, the null-conditional call below skips
                    // the row silently. A type that is not found leads to an exception on this
                    // line, which is wrapped below.
                    var method = myType.GetMethod(m);
                    // The target is null, so the method must be static and take exactly one
                    // parameter that accepts a Mandant.
                    method?.Invoke(null, new object[] { mandant });

                }
                catch (Exception e) { throw new EExceptionDllCommand(installerfile, installindex, m, c, l, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// Registers each class by inserting a UserFields row into USysSetup, with Name used as
        /// both Token and Value and Table as Property. All rows go into the step's transaction.
        /// </summary>
        private static void ExecuteClassAdd(string installerfile, string installindex, SqlConnection conn, SqlTransaction tran, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string n = "";
                string t = "";

                try
                {
                    n = (string)dr["Name"];
                    t = (string)dr["Table"];

                    var sql = "insert into USysSetup (Tree,Token,Property,Value) Values ('UserFields',@Token,@Property,@Value)";
                    SqlExecuteNonQuery(conn, tran, sql, false, new SqlParameter("@Token", n), new SqlParameter("@Property", t), new SqlParameter("@Value", n));
                }
                catch (Exception e) { throw new EExceptionClass(installerfile, installindex, n, t, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// Reads each field definition from its XML row, maps combobox mode and type names to the
        /// core enums, and adds the field through the core installer inside the step's transaction.
        /// </summary>
        private static void ExecuteFieldAdd(string installerfile, string installindex, SqlConnection conn, SqlTransaction tran, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string c = "";
                string f = "";

                try
                {
                    c = dr["Class"].To<string>();
                    f = dr["Field"].To<string>();
                    var d = dr["Description"].To<string>();
                    var y = dr["Type"].To<string>();
                    int? s = dr["Size"].To<int?>();
                    // Any text other than "0" counts as true, so "1" and "-1" both make the field
                    // read-only. The same rule applies to Nullable on the next line.
                    var r = (dr["ReadOnly"].To<string>()).Equals("0") == false;
                    var n = (dr["Nullable"].To<string>()).Equals("0") == false;
                    var l = dr["DefaultValue"].To<string>();
                    var m = dr["ComboboxMode"].To<string>();
                    var o = dr["ComboboxLimitToList"].To<string>(); // wird nicht mehr übernommen
                    // Surrounding single quotes are stripped, so "'Table'" becomes "Table".
                    var x = dr["ComboboxSource"].To<string>()?.Trim('\'');

                    CoreSysInstaller.ComboboxMode MODE;
                    // Only "0", "1" and "2" are accepted. Any other value, including an empty one,
                    // stops this field with an exception.
                    switch (m)
                    {
                        case "0": MODE = CoreSysInstaller.ComboboxMode.None; break;
                        case "1": MODE = CoreSysInstaller.ComboboxMode.Normal; break;
                        case "2": MODE = CoreSysInstaller.ComboboxMode.LookupTable; break;
                        default: throw new Exception("Ungültiger ComboboxMode: " + m);
                    }

                    CoreSysInstaller.FieldType TYPE;
                    // Type names are matched without regard to case. An unknown type throws and
                    // the whole step is rolled back.
                    switch (y.ToUpper())
                    {
                        // A size of 4001 for NVARCHAR, and of 8001 for VARCHAR on the next line,
                        // is passed on as null instead of as a number.
                        case "NVARCHAR": TYPE = CoreSysInstaller.FieldType.NVarChar; if (s == 4001) s = null; break;
                        case "VARCHAR": TYPE = CoreSysInstaller.FieldType.VarChar; if (s == 8001) s = null; break;
                        case "BOOL": TYPE = CoreSysInstaller.FieldType.BOOL; break;
                        case "SMALLINT": TYPE = CoreSysInstaller.FieldType.SmallInt; break;
                        case "INT": TYPE = CoreSysInstaller.FieldType.Int; break;
                        case "MONEY": TYPE = CoreSysInstaller.FieldType.Money; break;
                        case "DATETIME": TYPE = CoreSysInstaller.FieldType.DateTime; break;
                        default: throw new Exception("Ungültiger Feldtyp: " + y);
                    }
                    CoreSysInstaller.FieldAdd(conn, tran, c, f, TYPE, d, s, r, n, l, MODE, x);
                }
                catch (Exception e) { throw new EExceptionField(installerfile, installindex, c, f, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// Creates each security permission through the stored procedure spCreateSecurityPermission
        /// in the step's transaction.
        /// </summary>
        private static void ExecuteSecurityPermissionsAdd(string installerfile, string installindex, SqlConnection conn, SqlTransaction tran, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string PermissionName = "";
                string Description = "";
                string PermissionGroup = "";
                string Type = "";

                try
                {
                    PermissionName = (string)dr["Name"];
                    Description = (string)dr["Description"];
                    PermissionGroup = (string)dr["Group"];
                    Type = (string)dr["Type"];

                    var mycommand = new SqlCommand("spCreateSecurityPermission", conn, tran);
                    mycommand.CommandType = CommandType.StoredProcedure;
                    mycommand.Parameters.AddWithValue("@PermissionName", PermissionName);
                    mycommand.Parameters.AddWithValue("@Description", Description);
                    mycommand.Parameters.AddWithValue("@PermissionGroup", PermissionGroup);
                    // Type must be numeric text in the Int16 range. Anything else throws and is
                    // wrapped with all four values of the row.
                    mycommand.Parameters.AddWithValue("@Type", Convert.ToInt16(Type));
                    // The product flags are fixed: -1 for UseForS100 and 0 for the three SBC
                    // variants, whatever the XML says.
                    mycommand.Parameters.AddWithValue("@UseForS100", (short)-1);
                    mycommand.Parameters.AddWithValue("@UseForSBCSmall", (short)0);
                    mycommand.Parameters.AddWithValue("@UseForSBCMedium", (short)0);
                    mycommand.Parameters.AddWithValue("@UseForSBCLarge", (short)0);

                    mycommand.ExecuteNonQuery();

                    mycommand.Dispose();
                }
                catch (Exception e) { throw new EExceptionSecurityPermissions(installerfile, installindex, PermissionName, Description, PermissionGroup, Type, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// Creates each security option through spCreateSecurityOption in the same way. RightsMask
        /// is converted to Int16 and the product flags are fixed like those of the permissions.
        /// </summary>
        private static void ExecuteSecurityOptionsAdd(string installerfile, string installindex, SqlConnection conn, SqlTransaction tran, DataRow[] drs)
        {
            foreach (var dr in drs)
            {
                string PermissionName = "";
                string Description = "";
                string OptionName = "";
                string RightsMask = "";

                try
                {
                    PermissionName = (string)dr["Name"];
                    Description = (string)dr["Description"];
                    OptionName = (string)dr["OptionName"];
                    RightsMask = (string)dr["RightsMask"];

                    var mycommand = new SqlCommand("spCreateSecurityOption", conn, tran);
                    mycommand.CommandType = CommandType.StoredProcedure;
                    mycommand.Parameters.AddWithValue("@PermissionName", PermissionName);
                    mycommand.Parameters.AddWithValue("@Description", Description);
                    mycommand.Parameters.AddWithValue("@OptionName", OptionName);
                    // Non-numeric or out-of-range masks throw and are reported with the row's
                    // values.
                    mycommand.Parameters.AddWithValue("@RightsMask", Convert.ToInt16(RightsMask));
                    mycommand.Parameters.AddWithValue("@UseForS100", (short)-1);
                    mycommand.Parameters.AddWithValue("@UseForSBCSmall", (short)0);
                    mycommand.Parameters.AddWithValue("@UseForSBCMedium", (short)0);
                    mycommand.Parameters.AddWithValue("@UseForSBCLarge", (short)0);

                    mycommand.ExecuteNonQuery();

                    mycommand.Dispose();
                }
                catch (Exception e) { throw new EExceptionSecurityOptions(installerfile, installindex, PermissionName, Description, OptionName, RightsMask, ErrorHelper.Message(e)); }
            }
        }

        /// <summary>
        /// Turns each ClassIndex row into an ADD entry, then loads the application file, hands the
        /// entries and the run timestamp to ClassIndexTable.Prepare and writes the file back. All
        /// rows are parsed before the file is opened, so a bad row stops the step without writing.
        /// </summary>
        private static void ExecuteClassIndexAdd(string installerfile, string installindex, Mandant mandant, DataRow[] drs, DateTime timeStamp)
        {
            var entries = new List<AppClassIndexEntry>();
            foreach (var dr in drs)
            {
                var ClassName = "";
                var Index = 0;
                var KeyDescription = "";
                try
                {
                    var Application = (string)dr["Application"];
                    ClassName = (string)dr["ClassName"];
                    // The index is read before the other columns so that the error message below
                    // can name class and index even when a later column fails.
                    Index = Convert.ToInt32(dr["Index"]);

                    var KeyName = (string)dr["KeyName"];
                    var KeyForeignTable = (string)dr["KeyForeignTable"];
                    KeyDescription = (string)dr["KeyDescription"];
                    var KeyType = Convert.ToInt32(dr["KeyType"]);
                    var KeyFormat = Convert.ToInt32(dr["KeyFormat"]);
                    var KeyShortCuts = (string)dr["KeyShortCuts"];
                    var DefaultSearchPossible = Convert.ToBoolean(dr["DefaultSearchPossible"]);

                    var ForeignTable = (string)dr["ForeignTable"];
                    var ForeignTableJoin = (string)dr["ForeignTableJoin"];
                    var ForeignTableClause = (string)dr["ForeignTableClause"];
                    var ForeignTable2 = (string)dr["ForeignTable2"];
                    var ForeignTableJoin2 = (string)dr["ForeignTableJoin2"];
                    var ForeignTableClause2 = (string)dr["ForeignTableClause2"];

                    var RowSourceColumns = (string)dr["RowSourceColumns"];
                    var RowSourceOrder = (string)dr["RowSourceOrder"];
                    var ColumnWidths = (string)dr["ColumnWidths"];
                    var ColumnFormats = (string)dr["ColumnFormats"];
                    var ColumnHeads = (string)dr["ColumnHeads"];
                    var ColumnCount = Convert.ToInt32(dr["ColumnCount"]);
                    var BoundColumn = Convert.ToInt32(dr["BoundColumn"]);
                    var LookupColumn = Convert.ToInt32(dr["LookupColumn"]);

                    var WhereClause = (string)dr["WhereClause"];

                    // The installer file and step index are stored with the entry together with
                    // the mode "ADD".
                    var entry = new AppClassIndexEntry(Application, installerfile, installindex, "ADD", ClassName, Index, KeyName, KeyForeignTable, KeyDescription, KeyType, KeyFormat, KeyShortCuts,
                        DefaultSearchPossible, ForeignTable, ForeignTableJoin, ForeignTableClause, ForeignTable2, ForeignTableJoin2, ForeignTableClause2, RowSourceColumns, RowSourceOrder,
                        ColumnWidths, ColumnFormats, ColumnHeads, ColumnCount, BoundColumn, LookupColumn, WhereClause);

                    entries.Add(entry);
                }
                catch (Exception e) { throw new EExceptionClassIndex(installerfile, installindex, ClassName, Index, KeyDescription, ErrorHelper.Message(e)); }
            }

            var myApp = new DataSet("AppInstaller");
            //die xml-Definitionen (xsd) in der App-Token-Datei werden nur geladen, wenn myApp noch leer ist. Und nur hier ist myApp zu Beginn leer (TableAdapter wird danach nicht ausgeführt)
            try
            {
                myApp.ReadXml(AppTokenFile(mandant));
            }
            catch { /*das Laden kann fehlschlagen, wenn keine Sections vorhanden sind*/ }

            // A file that failed to load or has no System table gets one row with geändert =
            // false, which the final pass in Execute later writes to.
            if (!myApp.Tables.Contains("System"))
            {
                var dt = new DataTable("System");
                dt.Columns.Add("geändert", typeof(bool));
                myApp.Tables.Add(dt);
                dt.Rows.Add(false);
            }
            ClassIndexTable.Prepare(mandant, entries, myApp, timeStamp);
            // The file is written right after each step and outside the database transaction.
            myApp.WriteXml(AppTokenFile(mandant));
        }

        /// <summary>
        /// Same flow as ExecuteClassIndexAdd, but only Application, ClassName and Index are read,
        /// every other field is left empty or zero, and the entries go to Prepare4Del with the mode
        /// "DEL".
        /// </summary>
        private static void ExecuteClassIndexDel(string installerfile, string installindex, Mandant mandant, DataRow[] drs, DateTime timeStamp)
        {
            var entries = new List<AppClassIndexEntry>();
            foreach (var dr in drs)
            {
                var ClassName = "";
                var Index = 0;
                var KeyDescription = "";
                try
                {
                    var Application = (string)dr["Application"];
                    ClassName = (string)dr["ClassName"];
                    Index = Convert.ToInt32(dr["Index"]);

                    var entry = new AppClassIndexEntry(Application, installerfile, installindex, "DEL", ClassName, Index, "", "", "", 0, 0, "",
                        false, "", "", "", "", "", "", "", "",
                        "", "", "", 0, 0, 0, "");

                    entries.Add(entry);
                }
                catch (Exception e) { throw new EExceptionClassIndex(installerfile, installindex, ClassName, Index, KeyDescription, ErrorHelper.Message(e)); }
            }

            var myApp = new DataSet("AppInstaller");
            //die xml-Definitionen (xsd) in der App-Token-Datei werden nur geladen, wenn myApp noch leer ist. Und nur hier ist myApp zu Beginn leer (TableAdapter wird danach nicht ausgeführt)
            try
            {
                myApp.ReadXml(AppTokenFile(mandant));
            }
            catch { /*das Laden kann fehlschlagen, wenn keine Sections vorhanden sind*/ }
            if (!myApp.Tables.Contains("System"))
            {
                var dt = new DataTable("System");
                dt.Columns.Add("geändert", typeof(bool));
                myApp.Tables.Add(dt);
                dt.Rows.Add(false);
            }
            // The entries go to Prepare4Del instead of Prepare, again with the run timestamp.
            ClassIndexTable.Prepare4Del(mandant, entries, myApp, timeStamp);
            myApp.WriteXml(AppTokenFile(mandant));
        }

        /// <summary>
        /// Shared helper that runs one statement on the given connection and transaction. noTimeout
        /// sets CommandTimeout to 0, which in ADO.NET means no limit. It is used for installer SQL
        /// scripts, while the bookkeeping and class inserts keep the default timeout.
        /// </summary>
        private static void SqlExecuteNonQuery(SqlConnection conn, SqlTransaction tran, string sql, bool noTimeout = false, params SqlParameter[] parameters)
        {
            var mycommand = new SqlCommand(sql, conn, tran);
            if(noTimeout)
            {
                mycommand.CommandTimeout = 0;
            }
            // With no parameters, the SQL text is run as it is.
            if (parameters != null && parameters.Length > 0)
            {
                mycommand.Parameters.AddRange(parameters);
            }
            mycommand.ExecuteNonQuery();
            mycommand.Dispose();
        }
    }
}
