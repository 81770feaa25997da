using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelsaRen.Backup.Console.Properties;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Cli;

namespace SelsaRen.Backup.CLI
{
    /// <summary>
    /// The switches of one command line, as the batch files of the console write them:
    /// "/name:value" or "/name", a value running on over space-separated words up to the next switch
    /// (several destinations, sub-options such as "events:Failed,Success emails:a@b").
    /// </summary>
    internal class CommandLine
    {
        public const int InvalidArgumentsErrorCode = 2;

        // A switch starts at a known name, also where an earlier console's batch wrote it without a
        // space before it ("compression:Yes/tlogdests:..."); "//" and ":/" (URLs) start none.
        private static readonly Regex s_switch = new Regex(
            @"(?<![/:])/(cmd|server|backuptype|credential|url|destinations|databases|mirror|useinit|useformat|copyonly|" +
            @"retainbackupsetdays|donotcheckbackupset|verifybackup|performchecksum|continueonerror|compression|" +
            @"encryptionalghoritm|encryptiontype|notifyevents|scheduler|restoretype|specificbackupfiles|killconn|" +
            @"overwrite|datafilesfolder|logfilesfolder|tlogsource|tlogdests|backupscheduler|restorescheduler|" +
            @"policyname|policysource|destinationtype|encryptor|print|filter)(?=[:\s]|$)", RegexOptions.IgnoreCase);

        private readonly List<KeyValuePair<string, string[]>> m_switches = new List<KeyValuePair<string, string[]>>();

        public CommandLine(string[] args)
        {
            string line = string.Join(" ", args);
            var matches = s_switch.Matches(line).Cast<Match>().ToList();
            for (int i = 0; i < matches.Count; i++)
            {
                int start = matches[i].Index + matches[i].Length;
                int end = i + 1 < matches.Count ? matches[i + 1].Index : line.Length;
                string value = line.Substring(start, end - start).TrimStart(':');
                m_switches.Add(new KeyValuePair<string, string[]>(matches[i].Groups[1].Value.ToLowerInvariant(),
                    value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
            }
        }

        public bool Has(string name)
        {
            return Occurrences(name).Any();
        }

        /// <summary>
        /// The words of each time the switch is given, in order.
        /// </summary>
        public List<string[]> Occurrences(string name)
        {
            return m_switches.Where(s => s.Key == name).Select(s => s.Value).ToList();
        }

        /// <summary>
        /// All words of the switch; null when it is not given.
        /// </summary>
        public string[] Values(string name)
        {
            return Has(name) ? Occurrences(name).SelectMany(v => v).ToArray() : null;
        }

        /// <summary>
        /// The switch's value (its words joined again, as in "/backuptype:Transaction Log"); null when
        /// the switch is not given, MissingArgument when it is given empty.
        /// </summary>
        public string Value(string name)
        {
            var values = Values(name);
            if (values == null)
                return null;
            if (values.Length == 0)
                throw Error(CliStrings.MissingArgument, name);
            return string.Join(" ", values);
        }

        /// <summary>
        /// The value of a switch that must be given, else the message of its command.
        /// </summary>
        public string RequiredValue(string name, string missingMessage)
        {
            string value = Value(name);
            if (string.IsNullOrEmpty(value))
                throw Error(missingMessage);
            return value;
        }

        public string[] RequiredValues(string name, string missingMessage)
        {
            var values = Values(name);
            if (values == null || values.Length == 0)
                throw Error(missingMessage);
            return values;
        }

        /// <summary>
        /// Two switches that are given together or not at all.
        /// </summary>
        public void RequireBoth(string first, string second)
        {
            if (Has(first) != Has(second))
                throw Error(CliStrings.CommandIsMissingDependentSwitch, Has(first) ? first : second, Has(first) ? second : first);
        }

        public int? IntValue(string name)
        {
            string value = Value(name);
            if (value == null)
                return null;
            int result;
            if (!int.TryParse(value, out result))
                throw Error(CliStrings.InvalidValue, name, value);
            return result;
        }

        public T EnumValue<T>(string name, string value) where T : struct
        {
            // Names only (a flags value may list several: "Monday,Friday"); a number is no name.
            T result;
            string names = value.Replace(" ", "");
            if (names.Length == 0 || !char.IsLetter(names[0]) || !Enum.TryParse(names, true, out result))
                throw Error(CliStrings.InvalidValue, name, value);
            return result;
        }

        /// <summary>
        /// Sub-options "key:value" of a switch's words; a value runs on over following words that hold
        /// no ':' (a description with spaces). Keys are lower case.
        /// </summary>
        public static Dictionary<string, string> SubOptions(string[] words)
        {
            var options = new Dictionary<string, string>();
            string key = null;
            foreach (string word in words)
            {
                int colon = word.IndexOf(':');
                if (colon > 0)
                {
                    key = word.Substring(0, colon).ToLowerInvariant();
                    options[key] = word.Substring(colon + 1);
                }
                else if (key != null)
                {
                    options[key] += " " + word;
                }
            }
            return options;
        }

        public static CliException Error(string format, params object[] arguments)
        {
            return new CliException(InvalidArgumentsErrorCode, string.Format(format, arguments));
        }

        /// <summary>
        /// The notification of "/notifyevents: events:Failed,Success emails:a@b,c@d".
        /// </summary>
        public NotificationInfo Notification()
        {
            var words = Occurrences("notifyevents").FirstOrDefault();
            if (words == null)
                return null;
            var options = SubOptions(words);
            string events, emails;
            if (!options.TryGetValue("events", out events) || !options.TryGetValue("emails", out emails) ||
                events.Length == 0 || emails.Length == 0)
                throw Error(CliStrings.MissingArgument, "notifyevents");
            return new NotificationInfo(events.Split(',').Select(e => EnumValue<NotifyEvents>("notifyevents", e)).ToList(),
                emails.Split(',').ToList());
        }

        /// <summary>
        /// The schedule of a scheduler switch ("/scheduler:", "/backupscheduler:", "/restorescheduler:"):
        /// "once dd: mm: yyyy: hh: mm: ss:", or "daily|weekly|monthly every:N [wd:Days] [onday:N|on:Segment,WeekDay]
        /// once|every hh: mm ss:|hh: mm shh: smm: sss: ehh: emm: ess:". "Description:" is made by the
        /// schedule itself and is not read.
        /// </summary>
        public ScheduleInfo Schedule(string name)
        {
            var words = Occurrences(name).FirstOrDefault();
            if (words == null)
                return null;
            // "mm7" is the minute written without its colon; "wd:Monday,Fridayonce" runs into the
            // occurrence word.
            var keys = new List<KeyValuePair<string, string>>();
            foreach (string word in words.TakeWhile(w => !w.StartsWith("Description:", StringComparison.OrdinalIgnoreCase)))
            {
                var match = Regex.Match(word, @"^(?:(\w+):(.*?)(once|every)?|(mm)(\d+)|(\w+))$", RegexOptions.IgnoreCase);
                if (match.Groups[1].Success)
                {
                    keys.Add(new KeyValuePair<string, string>(match.Groups[1].Value.ToLowerInvariant(), match.Groups[2].Value));
                    if (match.Groups[3].Success)
                        keys.Add(new KeyValuePair<string, string>(match.Groups[3].Value.ToLowerInvariant(), null));
                }
                else if (match.Groups[4].Success)
                    keys.Add(new KeyValuePair<string, string>("mm", match.Groups[5].Value));
                else
                    keys.Add(new KeyValuePair<string, string>(word.ToLowerInvariant(), null));
            }
            string kind = keys.Count > 0 ? keys[0].Key : null;
            var invalid = kind == "once" ? Error(CliStrings.OneTimeSchedulerArgumentsNotCorrectlySet)
                : Error(CliStrings.InvalidValue, name, string.Join(" ", words));
            Func<string, int, int> number = (key, index) =>
            {
                var value = keys.Where(k => k.Key == key).Select(k => k.Value).ElementAtOrDefault(index);
                int result;
                if (!int.TryParse(value, out result))
                    throw invalid;
                return result;
            };
            Func<string, string> text = key => keys.Where(k => k.Key == key).Select(k => k.Value).FirstOrDefault() ?? "";
            try
            {
                if (kind == "once")
                    return new OneTimeSchedule(new DateTime(number("yyyy", 0), number("mm", 0), number("dd", 0),
                        number("hh", 0), number("mm", 1), number("ss", 0)));

                // The occurrence word "every" (no value) picks an interval between a start and an end
                // time; otherwise the job runs once a day at hh: mm ss:.
                DailyOccurance occurance = keys.Any(k => k.Key == "every" && k.Value == null)
                    ? new DailyOccurance(new Time(number("hh", 0), number("mm", 0), 0),
                        new Time(number("shh", 0), number("smm", 0), number("sss", 0)),
                        new Time(number("ehh", 0), number("emm", 0), number("ess", 0)))
                    : new DailyOccurance(new Time(number("hh", 0), number("mm", 0), number("ss", 0)));
                switch (kind)
                {
                    case "daily":
                        return new DailySchedule(number("every", 0), occurance, new Duration());
                    case "weekly":
                        return new WeeklySchedule(number("every", 0), EnumValue<WeekDay>(name, text("wd")), occurance, new Duration());
                    case "monthly":
                        if (keys.Any(k => k.Key == "onday"))
                            return new MonthlySchedule(number("onday", 0), number("every", 0), occurance, new Duration());
                        var on = text("on").Split(',');
                        return new MonthlySchedule(EnumValue<MonthlySegment>(name, on[0]), EnumValue<WeekDay>(name, on.Last()),
                            number("every", 0), occurance, new Duration());
                }
            }
            catch (ArgumentException)
            {
            }
            throw invalid;
        }
    }
}
