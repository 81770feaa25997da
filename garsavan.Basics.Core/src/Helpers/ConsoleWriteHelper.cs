/*
 * Writes colored, time-stamped messages to the console and reads typed answers from the keyboard,
 * optionally remembering the last answer for each prompt in an XML file. The public Write methods
 * all pass through WriteInternal, which turns a message type, or a caller's title and color, into
 * one color and title and then has WriteInternalAction print a header and the message, under the
 * shared lock when WriteThreadSafe is set. The Ask methods choose color and title the same way,
 * print the prompt followed by any cached answer through WritePromptWithDefault, and let
 * ReadLineWithDefault edit that text key by key; accepted answers go back into the prompt cache
 * and to disk. The static constructor sets the cache path and loads the cache before any member is
 * used, and every setting is static, so a change affects all callers in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace garsavan.Basics.Core.Helpers
{
    public static class ConsoleWriteHelper
    {
        /// <summary>
        /// Each value picks a fixed color and title in WriteInternal and in the prompt methods; the
        /// three Custom values take theirs from the Custom1 to Custom3 Color and Title properties
        /// at the moment of the call.
        /// </summary>
        public enum MsgType
        {
            Debug,
            Input,
            Info,
            Success,
            Warning,
            Error,
            Custom1,
            Custom2,
            Custom3,
        }

        /// <summary>
        /// When true, each header-plus-message write and each prompt output runs inside lock(Lock),
        /// so their console writes are not interleaved with other writes that take the lock; the
        /// key reading in ReadLineWithDefault happens outside the lock.
        /// </summary>
        public static bool WriteThreadSafe { get; set; } = true;
        public static ConsoleColor Custom1Color { get; set; } = ConsoleColor.White;
        public static ConsoleColor Custom2Color { get; set; } = ConsoleColor.White;
        public static ConsoleColor Custom3Color { get; set; } = ConsoleColor.White;
        /// <summary>
        /// Color used for MsgType.Input by both the Write and the Ask paths; UseDefaultSettings
        /// does not restore it.
        /// </summary>
        public static ConsoleColor InputColor { get; set; } = ConsoleColor.White;
        public static string Custom1Title { get; set; } = "Info";
        public static string Custom2Title { get; set; } = "Info";
        public static string Custom3Title { get; set; } = "Info";
        /// <summary>
        /// When true, the Ask methods show the last accepted answer for the same prompt text as
        /// editable prefilled text and store each accepted answer, rewriting cache.xml on every
        /// store; the cache file is loaded at startup whatever this flag is.
        /// </summary>
        public static bool CacheInputResults { get; set; } = false;
        /// <summary>
        /// Format passed to DateTime.Now.ToString for the header; null or whitespace drops the time
        /// stamp, leaving only the bracketed title, or no header at all when the title is blank
        /// too.
        /// </summary>
        public static string DateTimeFormat { get; set; } = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Replaces the new line characters in the written messages with custom parameter [$Parameter:LineBreak] and add the title (with the custom time format) as message opener.
        /// </summary>
        public static bool CompactMode { get; set; } = false;

        /// <summary>
        /// Changes the message opener color (custom time format with title) depending on the msg type. Otherwise, the color then stays the default console color.
        /// </summary>
        public static bool UseSameColorForTitle { get; set; } = false;

        /// <summary>
        /// Set once in the static constructor to cache.xml inside a folder named after
        /// AppDomain.CurrentDomain.FriendlyName and then this class, under the roaming
        /// application-data folder.
        /// </summary>
        private static readonly string _cacheFilePath;
        /// <summary>
        /// Maps the prompt text, after the trailing space has been added, to the last accepted raw
        /// answer; a repeated prompt overwrites its entry, and the dictionary is not guarded by
        /// Lock.
        /// </summary>
        private static readonly Dictionary<string, string> _promptCache = new Dictionary<string, string>();
        /// <summary>
        /// Shared by every locked write; assigned in the static constructor.
        /// </summary>
        private static readonly object Lock;

        /// <summary>
        /// Runs once before the first use of any member; an exception thrown here, for example when
        /// the folder cannot be created, becomes a TypeInitializationException and leaves the class
        /// unusable.
        /// </summary>
        static ConsoleWriteHelper()
        {
            Lock = new object();
            var roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var exeName = AppDomain.CurrentDomain.FriendlyName;
            var cacheDir = Path.Combine(roaming, exeName, nameof(ConsoleWriteHelper));
            // CreateDirectory does nothing when the folder already exists, so repeated starts are
            // fine.
            Directory.CreateDirectory(cacheDir);
            _cacheFilePath = Path.Combine(cacheDir, "cache.xml");

            // Must come after _cacheFilePath is assigned, because the loader reads that path.
            LoadCacheFromDisk();
        }

        /// <summary>
        /// Reads each Entry element under the root into the cache; a later entry with the same
        /// prompt replaces an earlier one, and any exception, such as malformed XML or a missing
        /// root element, is swallowed so the cache just stays as it was.
        /// </summary>
        private static void LoadCacheFromDisk()
        {
            if (!File.Exists(_cacheFilePath))
            {
                return;
            }

            try
            {
                var doc = XDocument.Load(_cacheFilePath);
                foreach (var elem in doc.Root.Elements("Entry"))
                {
                    var prompt = (string)elem.Attribute("prompt");
                    var value = (string)elem.Attribute("value");
                    // The prompt must be non-empty, but an empty value string is kept.
                    if (!string.IsNullOrEmpty(prompt) && value != null)
                    {
                        _promptCache[prompt] = value;
                    }
                }
            }
            catch
            {
                // ignore malformed cache file
            }
        }

        /// <summary>
        /// Rewrites the whole file from the dictionary as a Cache root holding one Entry per pair,
        /// the same shape LoadCacheFromDisk reads; a failed save is swallowed, so the answer then
        /// lives only in memory until the process ends.
        /// </summary>
        private static void SaveCacheToDisk()
        {
            try
            {
                var doc = new XDocument(
                    new XElement("Cache",
                        from kv in _promptCache
                        select new XElement("Entry",
                            new XAttribute("prompt", kv.Key),
                            new XAttribute("value", kv.Value)
                        )
                    )
                );
                doc.Save(_cacheFilePath);
            }
            catch
            {
                // ignore I/O errors
            }
        }

        /// <summary>
        /// A one-argument call such as Write("x") binds to the title overload below, not to this
        /// one.
        /// </summary>
        public static void Write(string msg, MsgType? msgType)
        {
            MsgType? t = msgType;
            // Same as msgType ?? MsgType.Info: a null type is written as Info.
            WriteInternal(t.HasValue ? (MsgType?)t.GetValueOrDefault() : MsgType.Info, msg, null, null);
        }

        /// <summary>
        /// No message type is used, so the caller's title and color appear as given; a null title
        /// becomes empty, which leaves only the time stamp in the header, and a null color becomes
        /// White in WriteInternal.
        /// </summary>
        public static void Write(string msg, string title = null, ConsoleColor? colorMessage = null)
        {
            WriteInternal(null, msg, title ?? "", colorMessage);
        }

        /// <summary>
        /// The text is the exception message, a "Details:" line and ex.ToString(), which adds type
        /// and stack trace; in compact mode these line breaks turn into " | " separators.
        /// </summary>
        public static void Write(Exception ex, string title = null, ConsoleColor? colorMessage = null)
        {
            WriteInternal(null,
                          $"{ex.Message}\r\n" +
                          $"Details:\r\n" +
                          $"{ex}",
                          title ?? "",
                          colorMessage);
        }

        /// <summary>
        /// Same layout as the exception overload above, but the caller's text replaces ex.Message
        /// on the first line.
        /// </summary>
        public static void Write(string msg, Exception ex, string title = null, ConsoleColor? colorMessage = null)
        {
            WriteInternal(null,
                          $"{msg}\r\n" +
                          $"Details:\r\n" +
                          $"{ex}",
                          title ?? "",
                          colorMessage);
        }

        /// <summary>
        /// These shorthands fix the message type, so title and color come from the switch in
        /// WriteInternal and cannot be overridden.
        /// </summary>
        public static void WriteDebug(string msg) => WriteInternal(MsgType.Debug, msg, null, null);

        public static void WriteInfo(string msg) => WriteInternal(MsgType.Info, msg, null, null);

        public static void WriteSuccess(string msg) => WriteInternal(MsgType.Success, msg, null, null);

        public static void WriteWarning(string msg) => WriteInternal(MsgType.Warning, msg, null, null);

        public static void WriteError(string msg) => WriteInternal(MsgType.Error, msg, null, null);

        /// <summary>
        /// Same text layout as Write(Exception), but with the Error type's red color and title.
        /// </summary>
        public static void WriteError(Exception ex) => WriteInternal(MsgType.Error,
                                                                     $"{ex.Message}\r\n" +
                                                                     $"Details:\r\n" +
                                                                     $"{ex}",
                                                                     null,
                                                                     null);

        public static void WriteError(string msg, Exception ex) => WriteInternal(MsgType.Error,
                                                                                 $"{msg}\r\n" +
                                                                                 $"Details:\r\n" +
                                                                                 $"{ex}",
                                                                                 null,
                                                                                 null);

        /// <summary>
        /// The color and title are read from the Custom properties each time, so changing them
        /// affects later calls only.
        /// </summary>
        public static void WriteCustom1(string msg) => WriteInternal(MsgType.Custom1, msg, null, null);

        public static void WriteCustom2(string msg) => WriteInternal(MsgType.Custom2, msg, null, null);

        public static void WriteCustom3(string msg) => WriteInternal(MsgType.Custom3, msg, null, null);

        /// <summary>
        /// WriteThreadSafe is read before the reset, so the lock is taken only if it was on at that
        /// moment.
        /// </summary>
        public static void UseDefaultSettings()
        {
            if (WriteThreadSafe)
            {
                lock (Lock)
                {
                    UseDefaultSettingsInternal();
                }
            }
            else
            {
                UseDefaultSettingsInternal();
            }
        }


        /// <summary>
        /// Adds a trailing space unless the prompt already ends with one; a null prompt becomes a
        /// single space. That normalized text is also the cache key, so "Name:" and "Name: " share
        /// one entry.
        /// </summary>
        public static string AskForString(string prompt, MsgType? msgType = MsgType.Input)
        {
            prompt = (prompt?.EndsWith(" ") == true) ? prompt : prompt + " ";

            // Determine color and title based on msgType
            ConsoleColor messageColor;
            string title;
            // Same mapping as in WriteInternal, except that a null or unknown type gives White
            // with no title instead of throwing.
            if (msgType.HasValue)
            {
                switch (msgType.Value)
                {
                    case MsgType.Debug:
                        messageColor = ConsoleColor.Gray;
                        title = "Debug";
                        break;
                    case MsgType.Input:
                        messageColor = InputColor;
                        title = "Input";
                        break;
                    case MsgType.Info:
                        messageColor = ConsoleColor.White;
                        title = "Info";
                        break;
                    case MsgType.Success:
                        messageColor = ConsoleColor.Green;
                        title = "Success";
                        break;
                    case MsgType.Warning:
                        messageColor = ConsoleColor.DarkYellow;
                        title = "Warning";
                        break;
                    case MsgType.Error:
                        messageColor = ConsoleColor.Red;
                        title = "Error";
                        break;
                    case MsgType.Custom1:
                        messageColor = Custom1Color;
                        title = Custom1Title;
                        break;
                    case MsgType.Custom2:
                        messageColor = Custom2Color;
                        title = Custom2Title;
                        break;
                    case MsgType.Custom3:
                        messageColor = Custom3Color;
                        title = Custom3Title;
                        break;
                    default:
                        messageColor = ConsoleColor.White;
                        title = "";
                        break;
                }
            }
            else
            {
                messageColor = ConsoleColor.White;
                title = "";
            }

            // Check for cached value
            string defaultValue = null;
            // The lookup only happens when caching is on, so a loaded cache stays unused while the
            // flag is false.
            if (CacheInputResults && _promptCache.TryGetValue(prompt, out var cachedValue))
            {
                defaultValue = cachedValue;
            }

            // The lock covers only the header and prompt output; ReadLineWithDefault runs after it
            // is released.
            if (WriteThreadSafe)
            {
                lock (Lock)
                {
                    WritePromptWithDefault(messageColor, title, prompt, defaultValue);
                }
            }
            else
            {
                WritePromptWithDefault(messageColor, title, prompt, defaultValue);
            }

            // The returned text includes the prefilled default unless it was edited; if the user
            // deletes all of it, the empty result falls back to the default, so with default "42",
            // two Backspaces and Enter still yield "42".
            string user_entered_text = ReadLineWithDefault(defaultValue);

            // If user pressed enter without editing, use the default value
            string finalValue = string.IsNullOrEmpty(user_entered_text) && defaultValue != null
                ? defaultValue
                : user_entered_text;

            // An empty answer is stored as well; as a default it then prints and prefills nothing.
            if (CacheInputResults && finalValue != null)
            {
                _promptCache[prompt] = finalValue;
                SaveCacheToDisk();
            }

            // ReadLineWithDefault has already ended the input line on Enter, so this adds a blank
            // line before later output.
            Console.WriteLine();
            return finalValue;
        }

        /// <summary>
        /// Repeats until int.TryParse accepts the text: " 12 " returns 12, while "abc" or
        /// "3000000000" prints an error and asks again with a fresh header. The raw text, spaces
        /// included, is what gets cached.
        /// </summary>
        public static int AskForInt32(string prompt, MsgType? msgType = MsgType.Input)
        {
            prompt = (prompt?.EndsWith(" ") == true) ? prompt : prompt + " ";
            while (true)
            {
                // This path has no fallback to the default when the text was cleared, so deleting
                // the prefilled digits and pressing Enter gives "" and a parse error.
                var user_text = RawReadForPrompt(prompt, msgType);

                if (int.TryParse(user_text, out int result))
                {
                    if (CacheInputResults)
                    {
                        _promptCache[prompt] = user_text;
                        SaveCacheToDisk();
                    }

                    Console.WriteLine();
                    return result;
                }

                // WriteError goes through WriteInternal, so it follows WriteThreadSafe and
                // CompactMode like any other message.
                WriteError($"\"{user_text}\" ist keine gültige ganze Zahl (Int32). Bitte erneut eingeben.");
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Same loop as AskForInt32 but limited to -32768 through 32767, so "40000" is rejected and
        /// asked again.
        /// </summary>
        public static short AskForInt16(string prompt, MsgType? msgType = MsgType.Input)
        {
            prompt = (prompt?.EndsWith(" ") == true) ? prompt : prompt + " ";
            while (true)
            {
                var user_text = RawReadForPrompt(prompt, msgType);

                if (short.TryParse(user_text, out short result))
                {
                    if (CacheInputResults)
                    {
                        _promptCache[prompt] = user_text;
                        SaveCacheToDisk();
                    }

                    Console.WriteLine();
                    return result;
                }

                WriteError($"\"{user_text}\" ist keine gültige ganze Zahl (Int16). Bitte erneut eingeben.");
                Console.WriteLine();
            }
        }

        /// <summary>
        /// The trimmed input is matched case-insensitively, so "YES" returns true and " 0 " returns
        /// false; anything else, including an empty line, prints the accepted words and asks again.
        /// The trimmed text is what gets cached.
        /// </summary>
        public static bool AskForBool(string prompt, MsgType? msgType = MsgType.Input)
        {
            prompt = (prompt?.EndsWith(" ") == true) ? prompt : prompt + " ";

            // The sets are built on each call; no word appears in both, so checking the true set
            // first does not change any result.
            var trueValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ja", "true","t", "x",  "-1", "1", "yes","y", "+", "wahr"
        };
            var falseValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "nein", "false","f", "n", "no", "0", "-", "falsch"
        };

            while (true)
            {
                var user_text_raw = RawReadForPrompt(prompt, msgType);
                var user_text = user_text_raw.Trim();

                if (trueValues.Contains(user_text))
                {
                    if (CacheInputResults)
                    {
                        _promptCache[prompt] = user_text;
                        SaveCacheToDisk();
                    }

                    Console.WriteLine();
                    return true;
                }
                if (falseValues.Contains(user_text))
                {
                    if (CacheInputResults)
                    {
                        _promptCache[prompt] = user_text;
                        SaveCacheToDisk();
                    }

                    Console.WriteLine();
                    return false;
                }

                // The union of both sets puts every accepted word into the error text.
                WriteError($"\"{user_text}\" ist kein gültiger Wahrheitswert. Zulässige Werte: {string.Join(", ", trueValues.Union(falseValues))}");
                Console.WriteLine();
            }
        }
        /// <summary>
        /// Shares the first half of AskForString and returns the edited line as typed; it does not
        /// add the trailing space itself, so callers pass the prompt already normalized, keeping
        /// cache keys consistent.
        /// </summary>
        private static string RawReadForPrompt(string prompt, MsgType? msgType)
        {
            ConsoleColor messageColor;
            string title;
            if (msgType.HasValue)
            {
                switch (msgType.Value)
                {
                    case MsgType.Debug:
                        messageColor = ConsoleColor.Gray;
                        title = "Debug";
                        break;
                    case MsgType.Input:
                        messageColor = InputColor;
                        title = "Input";
                        break;
                    case MsgType.Info:
                        messageColor = ConsoleColor.White;
                        title = "Info";
                        break;
                    case MsgType.Success:
                        messageColor = ConsoleColor.Green;
                        title = "Success";
                        break;
                    case MsgType.Warning:
                        messageColor = ConsoleColor.DarkYellow;
                        title = "Warning";
                        break;
                    case MsgType.Error:
                        messageColor = ConsoleColor.Red;
                        title = "Error";
                        break;
                    case MsgType.Custom1:
                        messageColor = Custom1Color;
                        title = Custom1Title;
                        break;
                    case MsgType.Custom2:
                        messageColor = Custom2Color;
                        title = Custom2Title;
                        break;
                    case MsgType.Custom3:
                        messageColor = Custom3Color;
                        title = Custom3Title;
                        break;
                    default:
                        messageColor = ConsoleColor.White;
                        title = "";
                        break;
                }
            }
            else
            {
                messageColor = ConsoleColor.White;
                title = "";
            }

            // Check for cached value
            string defaultValue = null;
            if (CacheInputResults && _promptCache.TryGetValue(prompt, out var cachedValue))
            {
                defaultValue = cachedValue;
            }

            if (WriteThreadSafe)
            {
                lock (Lock)
                {
                    WritePromptWithDefault(messageColor, title, prompt, defaultValue);
                }
            }
            else
            {
                WritePromptWithDefault(messageColor, title, prompt, defaultValue);
            }

            // Use custom input that supports prefilled default
            return ReadLineWithDefault(defaultValue);
        }

        // Custom input function with an editable prefilled default
        private static string ReadLineWithDefault(string defaultValue)
        {
            // The row is fixed when editing starts, and every reposition below uses this row with
            // column promptLength + cursorPos.
            int cursorTop = Console.CursorTop;
            // Works out where the prompt ends from the cursor, which WritePromptWithDefault leaves
            // after the default text: prompt "Age: " at column 0 plus default "42" leaves the
            // cursor at 7, so promptLength is 5 and editing starts at position 2.
            int promptLength = Console.CursorLeft - (defaultValue?.Length ?? 0);
            var input = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(defaultValue))
                input.Append(defaultValue);
            int cursorPos = input.Length;

            while (true)
            {
                // intercept: true stops the console from echoing the key; every visible change is
                // drawn by the code below.
                var key = Console.ReadKey(intercept: true);

                // Enter ends the input line and returns the whole buffer.
                if (key.Key == ConsoleKey.Enter)
                {
                    Console.WriteLine();
                    return input.ToString();
                }
                else if (key.Key == ConsoleKey.Backspace)
                {
                    // Nothing happens at position 0. Otherwise the character before the cursor is
                    // removed, the tail is redrawn with one extra space to blank the freed last
                    // column, and the cursor is put back: with "abc" and the cursor at 3, a space
                    // overwrites "c" and the cursor ends at column promptLength + 2.
                    if (cursorPos > 0)
                    {
                        input.Remove(cursorPos - 1, 1);
                        cursorPos--;
                        Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                        string rest = input.Length > cursorPos ? input.ToString(cursorPos, input.Length - cursorPos) : "";
                        Console.Write(rest + " ");
                        Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                    }
                }
                else if (key.Key == ConsoleKey.LeftArrow)
                {
                    // The arrows only move the cursor, within 0 to the buffer length; the buffer
                    // does not change.
                    if (cursorPos > 0)
                    {
                        cursorPos--;
                        Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                    }
                }
                else if (key.Key == ConsoleKey.RightArrow)
                {
                    // Stops at the end of the buffer, so the cursor can never pass the last typed
                    // character.
                    if (cursorPos < input.Length)
                    {
                        cursorPos++;
                        Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                    }
                }
                else if (!char.IsControl(key.KeyChar))
                {
                    // Insert character at cursor position
                    input.Insert(cursorPos, key.KeyChar);
                    // Printable characters are inserted at the cursor and the tail is redrawn from
                    // there: with "ac" and the cursor at 1, typing "b" redraws "bc " and moves the
                    // cursor to promptLength + 2. Keys with control characters, such as Tab or
                    // Delete, are ignored.
                    Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                    string rest = input.ToString().Substring(cursorPos);
                    Console.Write(rest + " ");
                    cursorPos++;
                    Console.SetCursorPosition(promptLength + cursorPos, cursorTop);
                }
            }
        }

        // Helper to write prompt
        private static void WritePromptAndRead(ConsoleColor messageColor, string title, string promptText)
        {
            // Reuse the same coloring logic as WriteInternalAction
            if (!CompactMode)
            {
                // Same header layout as WritePromptWithDefault: DarkGray in full mode and Gray in
                // compact mode unless UseSameColorForTitle is set, then the prompt in the message
                // color; it writes no default text.
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    var ts = DateTime.Now.ToString(DateTimeFormat);
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                        Console.WriteLine($"[{ts} | {title}]");
                    }
                    else
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                        Console.WriteLine($"[{ts}]");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                    Console.WriteLine($"[{title}]");
                }
                Console.ForegroundColor = messageColor;
                Console.Write(promptText);
                Console.ResetColor();
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    var ts = DateTime.Now.ToString(DateTimeFormat);
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                        Console.Write($"[{ts} | {title}] ");
                    }
                    else
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                        Console.Write($"[{ts}] ");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                    Console.Write($"[{title}] ");
                }
                Console.ForegroundColor = messageColor;
                Console.Write(promptText);
                Console.ResetColor();
            }
        }

        // Special version for custom input to support default value
        private static void WritePromptWithDefault(ConsoleColor messageColor, string title, string promptText, string defaultValue)
        {
            // In full mode the header ends its own line and the prompt starts the next one; in
            // compact mode header and prompt share one line, with a space after the header. The
            // title is written untrimmed.
            if (!CompactMode)
            {
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    var ts = DateTime.Now.ToString(DateTimeFormat);
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                        Console.WriteLine($"[{ts} | {title}]");
                    }
                    else
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                        Console.WriteLine($"[{ts}]");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.DarkGray;
                    Console.WriteLine($"[{title}]");
                }
                Console.ForegroundColor = messageColor;
                Console.Write(promptText);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    var ts = DateTime.Now.ToString(DateTimeFormat);
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                        Console.Write($"[{ts} | {title}] ");
                    }
                    else
                    {
                        Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                        Console.Write($"[{ts}] ");
                    }
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = UseSameColorForTitle ? messageColor : ConsoleColor.Gray;
                    Console.Write($"[{title}] ");
                }
                Console.ForegroundColor = messageColor;
                Console.Write(promptText);
            }
            // Write default value after prompt, in the same color
            if (!string.IsNullOrEmpty(defaultValue))
            {
                // Writing the default right after the prompt leaves the cursor behind it, which is
                // the column ReadLineWithDefault uses to find where the prompt ends.
                Console.Write(defaultValue);
            }
            // Reset after the default so the characters that ReadLineWithDefault echoes use the
            // console's normal color.
            Console.ResetColor();
        }

        /// <summary>
        /// InputColor and CacheInputResults are not in this list, so they keep their current
        /// values.
        /// </summary>
        private static void UseDefaultSettingsInternal()
        {
            WriteThreadSafe = true;
            Custom1Color = ConsoleColor.White;
            Custom2Color = ConsoleColor.White;
            Custom3Color = ConsoleColor.White;
            Custom1Title = "Info";
            Custom2Title = "Info";
            Custom3Title = "Info";
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            CompactMode = false;
            UseSameColorForTitle = false;
        }

        /// <summary>
        /// Typed messages get a fixed color and title; untyped ones use the caller's title and
        /// color, with null color becoming White. An enum value outside the declared names throws
        /// ArgumentOutOfRangeException before anything is written.
        /// </summary>
        private static void WriteInternal(MsgType? msgTypeOrNone, string msg, string customTitle, ConsoleColor? customColor)
        {
            // Read once, so this call takes the same branch even if another thread changes the
            // flag meanwhile.
            var internalThreadSafe = WriteThreadSafe;
            ConsoleColor? colorToSet;
            string titleToShow;
            if (msgTypeOrNone.HasValue)
            {
                switch (msgTypeOrNone.Value)
                {
                    // Input uses the same color and title as in the prompt methods.
                    case MsgType.Debug:
                        colorToSet = ConsoleColor.Gray;
                        titleToShow = "Debug";
                        break;
                    case MsgType.Input:
                        colorToSet = InputColor;
                        titleToShow = "Input";
                        break;
                    case MsgType.Info:
                        colorToSet = ConsoleColor.White;
                        titleToShow = "Info";
                        break;
                    case MsgType.Success:
                        colorToSet = ConsoleColor.Green;
                        titleToShow = "Success";
                        break;
                    case MsgType.Warning:
                        colorToSet = ConsoleColor.DarkYellow;
                        titleToShow = "Warning";
                        break;
                    case MsgType.Error:
                        colorToSet = ConsoleColor.Red;
                        titleToShow = "Error";
                        break;
                    case MsgType.Custom1:
                        colorToSet = Custom1Color;
                        titleToShow = Custom1Title;
                        break;
                    case MsgType.Custom2:
                        colorToSet = Custom2Color;
                        titleToShow = Custom2Title;
                        break;
                    case MsgType.Custom3:
                        colorToSet = Custom3Color;
                        titleToShow = Custom3Title;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(msgTypeOrNone), msgTypeOrNone, null);
                }
            }
            else
            {
                colorToSet = customColor;
                titleToShow = customTitle;
            }

            if (internalThreadSafe)
            {
                lock (Lock)
                {
                    // CompactMode and UseSameColorForTitle are read here, inside the lock, at
                    // write time.
                    WriteInternalAction(msg, colorToSet ?? ConsoleColor.White, titleToShow, !CompactMode, UseSameColorForTitle);
                }
            }
            else
            {
                WriteInternalAction(msg, colorToSet ?? ConsoleColor.White, titleToShow, !CompactMode, UseSameColorForTitle);
            }
        }

        /// <summary>
        /// In full mode the header has its own line and the trimmed message is followed by a blank
        /// line from the extra "\r\n"; in compact mode header and message share one line.
        /// </summary>
        private static void WriteInternalAction(string msg, ConsoleColor color, string title, bool withLinebreaks, bool useSameColorForTitle)
        {
            if (withLinebreaks)
            {
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    Console.ForegroundColor = useSameColorForTitle ? color : ConsoleColor.DarkGray;
                    // A blank title makes the inner part null, which interpolates as nothing,
                    // giving "[time]"; otherwise it gives "[time | title]" with the title trimmed.
                    Console.WriteLine($"[{DateTime.Now.ToString(DateTimeFormat)}{(string.IsNullOrWhiteSpace(title) ? null : $" | {title.Trim()}")}]");
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = useSameColorForTitle ? color : ConsoleColor.DarkGray;
                    Console.WriteLine($"[{title.Trim()}]");
                }
                Console.ForegroundColor = color;
                Console.WriteLine($"{msg?.Trim()}\r\n");
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DateTimeFormat))
                {
                    Console.ForegroundColor = useSameColorForTitle ? color : ConsoleColor.Gray;
                    Console.Write($"[{DateTime.Now.ToString(DateTimeFormat)}{(string.IsNullOrWhiteSpace(title) ? null : $" | {title.Trim()}")}] ");
                }
                else if (!string.IsNullOrWhiteSpace(title))
                {
                    Console.ForegroundColor = useSameColorForTitle ? color : ConsoleColor.Gray;
                    Console.Write($"[{title.Trim()}] ");
                }
                Console.ForegroundColor = color;
                // Trimming first removes leading and trailing breaks, then each CR and LF becomes
                // a marker, one adjacent pair collapses to one, and markers become " | ":
                // "a\r\nb\n\nc" turns into "a | b | c", while a run of three breaks leaves two
                // separators.
                Console.WriteLine($"{msg?.Trim()?.Replace("\r", "[$Parameter:LineBreak]")?.Replace("\n", "[$Parameter:LineBreak]").Replace("[$Parameter:LineBreak][$Parameter:LineBreak]", "[$Parameter:LineBreak]")?.Replace("[$Parameter:LineBreak]", " | ")}\r\n");
            }
            // Resets the color so later console output written elsewhere is not tinted by this
            // message.
            Console.ResetColor();
        }
    }
}
