/*
 * Returns the folder for one blob id of a Mandant, creating it if it is missing, under a base path
 * read from configuration; throws when no base path is configured.
 */
using Sagede.OfficeLine.Engine;
using System;
using System.Text;
using System.IO;

namespace garsavan.Basics.Sage.Helpers
{
    public class GarsavanBlobHelper
    {
        public static string GetBlobPath(Mandant mandant, string id)
        {
            var pfad = mandant.MainDevice.Lookup.GetString("Value", "iskGarsavanBasisConfig", "Mandant=0 and Cat=100 and Tag1='garsavanBlob'");
            if (pfad == null)
                throw new Exception("garsavanBlob wurde in iskGarsavanBasisConfig (Mandant=0, Cat=100, Tag1='garsavanBlob' nicht konfiguriert!");

            // For example, base D:\Blob, Mandant 2 and id "a1" give D:\Blob\2\a1\ with a trailing
            // backslash.
            var b = Path.Combine(pfad, mandant.Id.ToString(), id) + @"\";

            Directory.CreateDirectory(b);

            return b;
        }
    }
}
