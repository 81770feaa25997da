/*
 * Turns one command line into central repository changes, agent calls and console output. Process
 * reads /cmd and hands the parsed CommandLine to one builder. Backup, Restore and LogShipping
 * build lists of JobInfo, and Run walks each list in order: a job with a schedule is stored in the
 * repository and its agent is told to sync, and any other job is executed on its machine's agent
 * while the console waits for its status. DeployPolicy stores a renamed copy of a stored policy,
 * and Print reads alerts or asks every agent for its running jobs. All of them share the lazily
 * opened Repository, and Address uses it to resolve server switches. Builders parse every switch
 * before touching the repository, so command-line errors are reported before any connection is
 * made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Console.Properties;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Common.Cli;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.CLI
{
    /// <summary>
    /// Runs one command line: backup, restore and log shipping become jobs that the agent of their
    /// server runs now, or, with a scheduler, jobs stored in the central repository for the agent to
    /// schedule; deploypolicy stores a backup policy; print writes alerts or running scheduler jobs.
    /// </summary>
    public class ManageConsole : IDisposable
    {
        /// <summary>
        /// Exit code carried by the CliException when the repository cannot be reached, when a
        /// server switch names no registered instance, or when a job's agent does not answer a
        /// ping.
        /// </summary>
        private const int AgentErrorCode = 3;
        /// <summary>
        /// Returned by Run when any job executed at once ends in Failure or Cancel; the remaining
        /// jobs still run.
        /// </summary>
        private const int CommandFailedErrorCode = 4;

        /// <summary>
        /// Set only after a connection succeeds, so a failed attempt leaves it null and the next
        /// access tries again.
        /// </summary>
        private CentralRepository m_repository;

        /// <summary>
        /// Every line the console prints, including error messages, goes through this writer.
        /// </summary>
        private static TextWriter Out => SelsaRen.Common.Misc.Console.Out;

        /// <summary>
        /// Returns 0 when every job succeeded; a wrong command line ends in a CliException whose
        /// message is written to the console first.
        /// </summary>
        public int Process(string[] args)
        {
            try
            {
                // The value of the "cmd" switch chooses the action; the rest of the switches are
                // read by the builder for that action.
                var commandLine = new CommandLine(args);
                string command = commandLine.Value("cmd");
                // A missing /cmd becomes an empty string, so ToLowerInvariant cannot throw and the
                // unrecognized-command error is raised instead; matching ignores case, so
                // "/cmd:Backup" also selects backup.
                switch ((command ?? string.Empty).ToLowerInvariant())
                {
                    case "backup":
                        // Each builder returns its complete job list before Run starts, so a bad
                        // switch stops the command before any job reaches an agent.
                        return Run(Backup(commandLine));
                    case "restore":
                        return Run(Restore(commandLine));
                    case "tlog":
                        return Run(LogShipping(commandLine));
                    case "deploypolicy":
                        // These two report failures only by throwing, so reaching the return means
                        // success.
                        DeployPolicy(commandLine);
                        return 0;
                    case "print":
                        Print(commandLine);
                        return 0;
                }
                // Reached for an empty or unknown command; the message carries the command as
                // given, which is null when /cmd is absent.
                throw CommandLine.Error(CliStrings.UnrecognizedCommand, command);
            }
            catch (CliException exception)
            {
                // The message is printed here and the exception is rethrown unchanged, so the
                // caller still gets its exit code and stack trace.
                Out.WriteLine(exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Nothing stays open: the repository opens a context per call and each job gets its own agent
        /// client.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The central repository named by the connection file the console and agents share.
        /// </summary>
        private CentralRepository Repository
        {
            get
            {
                if (m_repository == null)
                {
                    try
                    {
                        // The connection details come from the encrypted serialized file at
                        // Utils.CrdConnectionFile, which is deserialized on every attempt until
                        // one succeeds.
                        var repository = new CentralRepository(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile));
                        // The availability check runs before caching, so a repository whose server
                        // does not answer is never kept.
                        if (!repository.IsServerAvailable)
                        {
                            throw new InvalidOperationException("The central repository's server does not answer.");
                        }
                        m_repository = repository;
                    }
                    catch (Exception exception)
                    {
                        // Every failure here (an unreadable file, a failed deserialization, a
                        // silent server) is logged with its detail and reported to the user as one
                        // message naming the connection file.
                        Logger.Exception(exception);
                        throw new CliException(AgentErrorCode, string.Format(CliStrings.DatabaseInstanceConnectionFailed, Utils.CrdConnectionFile));
                    }
                }
                return m_repository;
            }
        }

        /// <summary>
        /// The registered instance a switch names: its full address, or only its instance name as the
        /// batch files write it ("/server:SQLEXPRESS").
        /// </summary>
        private SqlInstanceAddress Address(string server)
        {
            // A match is either an address equal to the parsed one or one whose InstanceName
            // equals the switch ignoring case; "/server:SQLEXPRESS" therefore matches a registered
            // address whose InstanceName is SQLEXPRESS. When several machines register that
            // instance name, FirstOrDefault takes the first in the agents collection's order.
            var address = new SqlInstanceAddress(server);
            var registered = Repository.GetAllAgents().Keys.FirstOrDefault(a => a.Equals(address) ||
                string.Equals(a.InstanceName, server, StringComparison.OrdinalIgnoreCase));
            if (registered == null)
            {
                throw new CliException(AgentErrorCode, string.Format(CliStrings.SqlServerInstanceNotRecognized, server));
            }
            // The registered key is returned rather than the parsed address, so every job carries
            // the repository's form of the address.
            return registered;
        }

        /// <summary>
        /// As the console does: a job with a schedule is stored and its agent told to sync; any other
        /// runs now on its agent. Returns nonzero when a job failed.
        /// </summary>
        private int Run(List<JobInfo> jobs)
        {
            // Stays 0 unless an executed job fails; it never returns to 0 once set to
            // CommandFailedErrorCode.
            int result = 0;
            foreach (var job in jobs)
            {
                if (job.Schedule != null)
                {
                    // The job is stored before the sync request so the agent can find it; if the
                    // sync fails the failure is only logged and the job stays stored and is
                    // reported as scheduled.
                    Repository.AddOrUpdateJobInfo(job);
                    try
                    {
                        using (var client = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress))
                        {
                            client.Sync(SyncFlags.ScheduleInfo);
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Exception(exception);
                    }
                    // Scheduled jobs produce no result yet, so only the command and schedule
                    // descriptions are printed.
                    Out.WriteLine("{0}: {1}", job.Command.Description, job.Schedule.Description);
                    continue;
                }

                // Each client is closed after its job: Mono's net.tcp service holds a new session back
                // while an earlier one stays open. One that got no answer is left alone: Mono's Close and
                // Abort throw again on it.
                OperationStatus status;
                var agentClient = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress);
                bool answers = false;
                try
                {
                    // A ping that throws is treated like a ping that returns false.
                    answers = agentClient.Ping();
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                }
                if (!answers)
                {
                    // This stops the whole loop: jobs earlier in the list have already run and
                    // later ones are not started, so a multi-step log shipping setup can stop part
                    // way.
                    throw new CliException(AgentErrorCode, string.Format(CliStrings.SQLServerInstanceOrDalroNoAgentNotFound, job.InstanceAddress));
                }
                using (agentClient)
                {
                    // The agent returns the job's final status from this call; the client is
                    // disposed right after it, as the comment above requires.
                    status = agentClient.ExecuteCommandSync(job);
                }
                // Failure and Cancel both count as failed; any other result is printed as its enum
                // name.
                if (status.Result == JobResult.Failure || status.Result == JobResult.Cancel)
                {
                    Out.WriteLine(CliStrings.CommandNotProcessedSuccessfully, job.Command.Description, status.Message);
                    result = CommandFailedErrorCode;
                }
                else
                {
                    Out.WriteLine("{0}: {1}", job.Command.Description, status.Result);
                }
            }
            return result;
        }

        private List<JobInfo> Backup(CommandLine commandLine)
        {
            string server = commandLine.RequiredValue("server", CliStrings.BackupCommandServerSwitchIsMissing);
            var databases = commandLine.RequiredValues("databases", CliStrings.BackupCommandDatabaseSwitchIsMissing);
            bool isUrl = commandLine.Has("url");
            // /url replaces /destinations with a single destination, the URL itself, and then
            // requires /credential.
            var destinations = isUrl ? new[] { commandLine.Value("url") } : commandLine.RequiredValues("destinations", CliStrings.DestinationsIsMissing);
            string credential = commandLine.Value("credential");
            if (isUrl && credential == null)
            {
                throw CommandLine.Error(CliStrings.CredentialIsMissing);
            }
            // The batch writes the encryptor's name under /encryptiontype.
            commandLine.RequireBoth("encryptionalghoritm", "encryptiontype");
            string encryptor = commandLine.Value("encryptiontype");
            string alghoritm = commandLine.Value("encryptionalghoritm");
            string backupType = commandLine.Value("backuptype");
            string compression = commandLine.Value("compression");
            // One template holds every option shared by the databases. Omitted switches give a
            // Full backup, no mirrors, zero retain days, default compression and AES_128;
            // encryption is on only when /encryptiontype names an encryptor. Compression accepts
            // "Enabled" and "Disabled" ignoring case as On and Off, and any other value is parsed
            // as a BackupCompression name.
            var template = new BackupCommand
            {
                BackupType = backupType == null ? BackupType.Full : commandLine.EnumValue<BackupType>("backuptype", backupType),
                Destinations = destinations,
                Mirrors = commandLine.Values("mirror") ?? new string[0],
                IsUrl = isUrl,
                Credentials = credential,
                UseInit = commandLine.Has("useinit"),
                UseFormat = commandLine.Has("useformat"),
                CopyOnly = commandLine.Has("copyonly"),
                RetainDays = commandLine.IntValue("retainbackupsetdays") ?? 0,
                UseSkip = commandLine.Has("donotcheckbackupset"),
                VerifyBackup = commandLine.Has("verifybackup"),
                UseChecksum = commandLine.Has("performchecksum"),
                ContinueOnError = commandLine.Has("continueonerror"),
                Compression = compression == null ? BackupCompression.Default
                    : string.Equals(compression, "Enabled", StringComparison.OrdinalIgnoreCase) ? BackupCompression.On
                    : string.Equals(compression, "Disabled", StringComparison.OrdinalIgnoreCase) ? BackupCompression.Off
                    : commandLine.EnumValue<BackupCompression>("compression", compression),
                UseEncryprion = encryptor != null,
                EncryptorName = encryptor,
                EncryptionAlghoritm = alghoritm == null ? EncryptionAlghoritm.AES_128 : commandLine.EnumValue<EncryptionAlghoritm>("encryptionalghoritm", alghoritm)
            };
            // Schedule and notification are parsed once, so every database's job shares the same
            // instances.
            var schedule = commandLine.Schedule("scheduler");
            var notification = commandLine.Notification();
            // The first repository access in this path; it comes after all parsing, so switch
            // errors never wait on a connection.
            var address = Address(server);

            // One job per database, as the console makes them.
            var jobs = new List<JobInfo>();
            foreach (string database in databases)
            {
                // Each job gets its own copy of the template; setting Database on the template
                // itself would leave every job pointing at one command. Two databases give two
                // jobs with the same options.
                var command = BackupCommand.Copy(template);
                command.Database = new DatabaseInfo { Name = database, Address = address };
                jobs.Add(new JobInfo { InstanceAddress = address, Command = command, Schedule = schedule, Notification = notification });
            }
            return jobs;
        }

        private List<JobInfo> Restore(CommandLine commandLine)
        {
            string server = commandLine.RequiredValue("server", CliStrings.RestoreCommandServerIsMissing);
            // Restore takes a single database, unlike backup's list.
            string database = commandLine.RequiredValue("databases", CliStrings.RestoreCommandDatabaseIsMissing);
            // The batch writes the folders the console scans for the backups (every file, no
            // subfolders) under /specificbackupfiles.
            var folders = commandLine.RequiredValues("specificbackupfiles", CliStrings.RestoreCommandRestoreFromIsMissing);
            commandLine.RequireBoth("datafilesfolder", "logfilesfolder");
            string dataFolder = commandLine.Value("datafilesfolder");
            string logFolder = commandLine.Value("logfilesfolder");
            string restoreType = commandLine.Value("restoretype");
            var command = new RestoreCommand
            {
                Database = database,
                RestoreFrom = RestoreFrom.FolderScan,
                Patterns = folders.Select(f => new FoldersScanPattern { Path = f, FilenamePattern = "*" }).ToList(),
                RestoreType = restoreType == null ? PatternRestoreType.LatestFull : commandLine.EnumValue<PatternRestoreType>("restoretype", restoreType),
                KillExistingConnections = commandLine.Has("killconn"),
                OverwriteExistingDatabase = commandLine.Has("overwrite"),
                DataFolders = dataFolder == null ? null : new DataFolders { DataFolder = dataFolder, LogFolder = logFolder }
            };
            var schedule = commandLine.Schedule("scheduler");
            var notification = commandLine.Notification();
            // Resolved after parsing, as in Backup; the job and its command carry the same
            // registered address.
            command.InstanceAddress = Address(server);
            return new List<JobInfo> { new JobInfo { InstanceAddress = command.InstanceAddress, Command = command, Schedule = schedule, Notification = notification } };
        }

        /// <summary>
        /// Returns a sub-option's value; a missing or empty value is an error naming both the
        /// switch and the sub-option, for example "tlogsource" and "server".
        /// </summary>
        private static string Option(Dictionary<string, string> options, string switchName, string name)
        {
            string value;
            if (!options.TryGetValue(name, out value) || value.Length == 0)
            {
                throw CommandLine.Error(CliStrings.LogShippingCommandIsMissingDependentSwitch, switchName, name);
            }
            return value;
        }

        /// <summary>
        /// "/tlogsource:server: database: local:|netlocation: backupname: backupdescription: backupfilename: compression:"
        /// and one "/tlogdests:server: database: local: datafolders: logfilesfolders: recovery: disconn: initdest:"
        /// per destination. The source folder is where the destinations read the backups from.
        /// </summary>
        private List<JobInfo> LogShipping(CommandLine commandLine)
        {
            // Only the first /tlogsource occurrence is used; any further ones are ignored.
            var sourceWords = commandLine.Occurrences("tlogsource").FirstOrDefault();
            if (sourceWords == null)
            {
                throw CommandLine.Error(CliStrings.LogShippingBackupCommandNotSet);
            }
            // Each /tlogdests occurrence becomes its own sub-option dictionary, one per
            // destination, and at least one is required.
            var destinations = commandLine.Occurrences("tlogdests").Select(CommandLine.SubOptions).ToList();
            if (destinations.Count == 0)
            {
                throw CommandLine.Error(CliStrings.LogShippingRestoreCommandNotSet);
            }
            var source = CommandLine.SubOptions(sourceWords);
            string sourceServer = Option(source, "tlogsource", "server");
            string database;
            // The database is checked here rather than through Option so its error has its own
            // message.
            if (!source.TryGetValue("database", out database) || database.Length == 0)
            {
                throw CommandLine.Error(CliStrings.SourceDatabaseNotSetProperly);
            }
            // netlocation wins when both are given; a netlocation key with an empty value is still
            // an error through Option rather than falling back to local.
            string folder = source.ContainsKey("netlocation") ? Option(source, "tlogsource", "netlocation") : Option(source, "tlogsource", "local");
            string backupFilename = Option(source, "tlogsource", "backupfilename");
            // A single instance is assigned to the backup command, every restore command and every
            // initialization command.
            var networkResilience = new NetworkResilience(0, 0);
            var backupCommand = new LogShippingBackupCommand
            {
                Database = database,
                BackupName = source.TryGetValue("backupname", out string backupName) ? backupName : string.Empty,
                BackupDescription = source.TryGetValue("backupdescription", out string backupDescription) ? backupDescription : string.Empty,
                BackupFilename = backupFilename,
                BackupFolder = folder,
                BackupFolderIsSharedFolder = true,
                SharedFolder = folder,
                Compression = source.TryGetValue("compression", out string compression) ? commandLine.EnumValue<BackupCompression>("tlogsource", compression) : BackupCompression.Default,
                NetworkResilience = networkResilience
            };
            // One restore command per destination, in the order of the /tlogdests switches.
            // datafolders requires logfilesfolders, recovery defaults to NoRecovery, and disconn
            // is true only for "True" ignoring case.
            var restoreCommands = destinations.Select(destination => new LogShippingRestoreCommand
            {
                Database = Option(destination, "tlogdests", "database"),
                SourceDatabase = database,
                SharedFolder = folder,
                LocalFolder = Option(destination, "tlogdests", "local"),
                DataFolders = destination.ContainsKey("datafolders") ? new DataFolders { DataFolder = destination["datafolders"], LogFolder = Option(destination, "tlogdests", "logfilesfolders") } : null,
                RecoveryMode = destination.ContainsKey("recovery") ? commandLine.EnumValue<RecoveryOptions>("tlogdests", destination["recovery"]) : RecoveryOptions.NoRecovery,
                DisconectUsers = destination.ContainsKey("disconn") && string.Equals(destination["disconn"], "True", StringComparison.OrdinalIgnoreCase),
                NetworkResilience = networkResilience
            }).ToList();
            // Collected in the same order as restoreCommands, so index i pairs each command with
            // its destination's server below.
            var destinationServers = destinations.Select(destination => Option(destination, "tlogdests", "server")).ToList();
            var backupSchedule = commandLine.Schedule("backupscheduler");
            var restoreSchedule = commandLine.Schedule("restorescheduler");
            var notification = commandLine.Notification();

            // Addresses are resolved only after all sub-options are checked; each restore also
            // records the resolved source server.
            backupCommand.Server = Address(sourceServer);
            for (int i = 0; i < restoreCommands.Count; i++)
            {
                restoreCommands[i].Server = Address(destinationServers[i]);
                restoreCommands[i].SourceServer = backupCommand.Server;
            }

            var jobs = new List<JobInfo>();
            // "initdest:" first makes a full backup into the folder and restores it on each
            // destination, so the log backups have a base to roll forward from.
            if (destinations.Any(destination => destination.ContainsKey("initdest")))
            {
                var sourceDatabase = new DatabaseInfo { Name = database, Address = backupCommand.Server };
                // The backup filename template is expanded for a Full backup of the source
                // database, and the same name is used both for the backup and for every restore
                // below.
                string fullFilename = VariablesProcessor.Process(backupFilename, sourceDatabase, BackupType.Full);
                // The initialization jobs have no Schedule, so Run executes them at once and in
                // list order: the full backup first, then each restore, and only then are the log
                // shipping jobs stored.
                jobs.Add(new JobInfo
                {
                    InstanceAddress = backupCommand.Server,
                    Command = new BackupCommand
                    {
                        Database = sourceDatabase,
                        BackupType = BackupType.Full,
                        Compression = backupCommand.Compression,
                        BackupsetName = backupCommand.BackupName,
                        BackupsetDescription = backupCommand.BackupDescription,
                        Destinations = new[] { Path.Combine(folder, fullFilename) },
                        NetworkResilience = networkResilience
                    }
                });
                // Each restore copies the full backup from the shared folder into the
                // destination's local folder and restores it from there. It overwrites the
                // database and kills existing connections, and takes its standby file name from a
                // template expanded for a TransactionLog backup.
                jobs.AddRange(restoreCommands.Select(destination => new JobInfo
                {
                    InstanceAddress = destination.Server,
                    Command = new RestoreCommand
                    {
                        InstanceAddress = destination.Server,
                        Database = destination.Database,
                        KillExistingConnections = true,
                        OverwriteExistingDatabase = true,
                        RestoreFrom = RestoreFrom.Local,
                        BackupFiles = new[] { Path.Combine(destination.LocalFolder, fullFilename) },
                        RestoreType = PatternRestoreType.Database,
                        DataFolders = destination.DataFolders,
                        Recovery = destination.RecoveryMode,
                        StandByFile = Path.Combine(destination.LocalFolder, VariablesProcessor.Process("%Database%_RollbackUndo_%Date%_%Time24h%",
                            destination.Server, destination.Database, BackupType.TransactionLog)),
                        CopyToLocalFolder = Path.Combine(destination.LocalFolder, fullFilename),
                        CopyFromSharedFolder = Path.Combine(folder, fullFilename),
                        NetworkResilience = networkResilience
                    }
                }));
            }
            // The log backup and the restores take separate schedules; a missing /backupscheduler
            // or /restorescheduler leaves Schedule null, so Run executes that job at once instead
            // of storing it.
            jobs.Add(new JobInfo { InstanceAddress = backupCommand.Server, Command = backupCommand, Schedule = backupSchedule, Notification = notification });
            jobs.AddRange(restoreCommands.Select(destination => new JobInfo
            {
                InstanceAddress = destination.Server,
                Command = destination,
                Schedule = restoreSchedule,
                Notification = notification
            }));
            return jobs;
        }

        /// <summary>
        /// "/policyname: /policysource:&lt;stored policy&gt; /destinations: [/destinationtype:disk|url credential:]
        /// [/encryptor:] [/scheduler:] [/notifyevents:]": stores a copy of the source policy under the
        /// new name with these destinations.
        /// </summary>
        private void DeployPolicy(CommandLine commandLine)
        {
            string name = commandLine.RequiredValue("policyname", CliStrings.PolicyNameIsMissing);
            string sourceName = commandLine.RequiredValue("policysource", CliStrings.PolicySourceIsMissing);
            var destinations = commandLine.RequiredValues("destinations", CliStrings.DestinationsIsMissing);
            // Without /destinationtype the destination is disk. The first word is the type and the
            // rest are sub-options, so "/destinationtype:url credential:X" gives type url and
            // credential X.
            var destinationType = commandLine.Values("destinationtype") ?? new[] { "disk" };
            var typeOptions = CommandLine.SubOptions(destinationType.Skip(1).ToArray());
            bool isUrl = string.Equals(destinationType.FirstOrDefault(), "url", StringComparison.OrdinalIgnoreCase);
            // The type must be disk or url, ignoring case, and url also needs a credential
            // sub-option.
            if ((!isUrl && !string.Equals(destinationType.FirstOrDefault(), "disk", StringComparison.OrdinalIgnoreCase)) ||
                (isUrl && !typeOptions.ContainsKey("credential")))
            {
                throw CommandLine.Error(CliStrings.DeployDestinationTypeArgumentsNotCorrectlySet);
            }
            string encryptor = commandLine.Value("encryptor");
            var schedule = commandLine.Schedule("scheduler");
            var notification = commandLine.Notification();

            // The source policy is found by name ignoring case; the first match is taken.
            var source = Repository.GetPolicies().FirstOrDefault(p => string.Equals(p.Name, sourceName, StringComparison.OrdinalIgnoreCase));
            if (source == null)
            {
                throw CommandLine.Error(CliStrings.PoliciesNotFound, sourceName);
            }
            // A source policy that encrypts cannot be deployed without naming an encryptor.
            if (source.Command.UseEncryprion && encryptor == null)
            {
                throw CommandLine.Error(CliStrings.PolicyEncryptorsIsMissing);
            }
            // The copy is renamed, marked not predefined and given Id 0 before storing; the Id
            // printed below is whatever the policy holds after AddOrUpdatePolicy.
            var policy = BackupPolicy.Copy(source);
            policy.Id = 0;
            policy.Name = name;
            policy.Predefined = false;
            policy.Command.Destinations = destinations;
            policy.Command.IsUrl = isUrl;
            // Credentials are cleared for disk destinations so a url source's credential is not
            // carried over.
            policy.Command.Credentials = isUrl ? typeOptions["credential"] : null;
            // An omitted encryptor, schedule or notification keeps the source policy's value.
            policy.Command.EncryptorName = encryptor ?? policy.Command.EncryptorName;
            policy.Schedule = schedule ?? policy.Schedule;
            policy.Notification = notification ?? policy.Notification;
            Repository.AddOrUpdatePolicy(policy);
            Out.WriteLine("{0}: {1}", policy.Id, policy.Name);
        }

        /// <summary>
        /// Returns null when the key is absent. A value that fails to parse, for example
        /// "count:abc", becomes an invalid-value error for /filter, while exceptions other than
        /// format and overflow errors pass through unchanged.
        /// </summary>
        private static T? FilterOption<T>(Dictionary<string, string> filter, string key, Func<string, T> parse) where T : struct
        {
            if (!filter.ContainsKey(key))
            {
                return null;
            }
            try
            {
                return parse(filter[key]);
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                throw CommandLine.Error(CliStrings.InvalidValue, "filter", filter[key]);
            }
        }

        /// <summary>
        /// "/print:alerts|runningjobs [/filter: lastdays:N count:N startdate:yyyy-MM-dd enddate:yyyy-MM-dd server:]".
        /// </summary>
        private void Print(CommandLine commandLine)
        {
            if (!commandLine.Has("print"))
            {
                throw CommandLine.Error(CliStrings.PrintCommandMissingArgument);
            }
            // The first word after /print chooses what is printed; further words are ignored.
            string what = commandLine.Values("print").FirstOrDefault();
            if (what == null)
            {
                throw CommandLine.Error(CliStrings.IncompletePrintCommand);
            }
            var filterWords = commandLine.Values("filter");
            // A /filter switch with no words is an error, while no /filter at all means no
            // filtering.
            if (filterWords != null && filterWords.Length == 0)
            {
                throw CommandLine.Error(CliStrings.FilterSetIsMissing);
            }
            var filter = CommandLine.SubOptions(filterWords ?? new string[0]);
            int? lastDays = FilterOption(filter, "lastdays", int.Parse);
            // Without a count every matching item is printed.
            int count = FilterOption(filter, "count", int.Parse) ?? int.MaxValue;
            DateTime? startDate = FilterOption(filter, "startdate", DateTime.Parse);
            DateTime? endDate = FilterOption(filter, "enddate", DateTime.Parse);
            string server = filter.ContainsKey("server") ? filter["server"] : null;
            // Comparisons with a null nullable are false, so each of these checks applies only
            // when its values were given; "lastdays:0" fails, and "enddate" equal to "startdate"
            // fails.
            if (lastDays < 1)
            {
                throw CommandLine.Error(CliStrings.MinimumValueForLastNumberOfDaysArgumentIsOneDay);
            }
            if (count < 1)
            {
                throw CommandLine.Error(CliStrings.MinimumNumberOfElementsToPrintIsOne);
            }
            if (endDate <= startDate)
            {
                throw CommandLine.Error(CliStrings.EndDateShouldBeGreaterThanStartDate);
            }

            switch (what.ToLowerInvariant())
            {
                case "alerts":
                    // Only the day limit goes to the repository; dates and server are filtered
                    // here, then the alerts are sorted newest first before count is applied.
                    var alerts = Repository.GetAlerts(new AlertFilter { LastNDays = lastDays })
                        .Where(a => (startDate == null || a.Time >= startDate) && (endDate == null || a.Time <= endDate) &&
                            (server == null || string.Equals(a.ServerInstance, server, StringComparison.OrdinalIgnoreCase)))
                        .OrderByDescending(a => a.Time).Take(count).ToList();
                    foreach (var alert in alerts)
                    {
                        Out.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", alert.Time, alert.Result, alert.ServerInstance, alert.Database, alert.Action, alert.Message);
                    }
                    Out.WriteLine(CliStrings.TotalNumberOfAlerts, alerts.Count);
                    break;
                case "runningjobs":
                    // Each machine's agent once, as the console asks them; one that does not answer
                    // adds no jobs.
                    var running = new List<int>();
                    // Several instances on one machine share an agent, so machines are
                    // deduplicated before their agents are asked; a failing agent is only logged.
                    foreach (string machine in Repository.GetAllAgents().Keys.Select(a => a.MachineAddress).Distinct().ToList())
                    {
                        try
                        {
                            using (var client = ServiceUtils.GetAgentClient(machine))
                            {
                                running.AddRange(client.GetRunningJobs());
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger.Exception(exception);
                        }
                    }
                    // Running ids are matched against stored jobs, so a running job missing from
                    // the repository is not printed. The server filter compares the full address
                    // rather than the instance name Address accepts, and count is applied in the
                    // repository's order.
                    var jobs = Repository.GetAllJobs().Where(j => running.Contains(j.Id) &&
                        (server == null || string.Equals(j.InstanceAddress.FullAddress, server, StringComparison.OrdinalIgnoreCase)))
                        .Take(count).ToList();
                    foreach (var job in jobs)
                    {
                        Out.WriteLine("{0}\t{1}\t{2}\t{3}", job.Id, job.InstanceAddress, job.Command.Description, job.Schedule?.Description);
                    }
                    Out.WriteLine(CliStrings.RunningSchedulerJobs, jobs.Count);
                    break;
                default:
                    // A print target other than alerts or runningjobs is an invalid value for
                    // /print.
                    throw CommandLine.Error(CliStrings.InvalidValue, "print", what);
            }
        }
    }
}
