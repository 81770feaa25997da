/*
 * Replaces each character that Path.GetInvalidFileNameChars reports as invalid, and in the
 * extension method also ';', with one replacement character.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace garsavan.Basics.Core.Helpers
{
    public static class FileHelpers
    {
        public static string GetSageSafeFilename(this string filename, char replaceWith = '_')
        {
            HashSet<char> invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars()) { ';' };
            // Splitting on invalid characters and joining with the replacement: "a/b;c" becomes
            // "a_b_c".
            return string.Join(replaceWith.ToString(), filename.Split(invalidFileNameChars.ToArray()));
        }

        public static string GetSafeFilename(string filename, char replaceWith = '_')
        {
            HashSet<char> invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());
            return string.Join(replaceWith.ToString(), filename.Split(invalidFileNameChars.ToArray()));
        }
    }
}
