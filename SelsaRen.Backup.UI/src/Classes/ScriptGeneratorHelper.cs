using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelsaRen.Backup.UI.Properties;


namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Holds the path of one SQL script file, placed in its own fresh folder under the temp path.
    /// </summary>
    public class ScriptGeneratorHelper
    {
        /// <summary>
        /// Gets the filename of the sql script.
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Gets the type of the sql script.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Gets the file info.
        /// </summary>
        public FileInfo FileInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptGeneratorHelper" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public ScriptGeneratorHelper( string type )
        {
            Type = type;

            String tempFileName;

            // Retries until a GUID folder name is unused, so two helpers never share a script
            // file.
            do
            {
                // Create a custom directory in Windows temp folder, to avoid name collision
                // (it that case the file will be persisted)
                tempFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            } while (Directory.Exists(tempFileName));

            Directory.CreateDirectory(tempFileName);

            // The file name depends only on the type, for example "BackupScript.sql" for type
            // "Backup"; the unique folder keeps it apart from other scripts.
            var temp = Path.Combine( tempFileName, String.Format( "{0}Script.sql", type ) );

            var file = new FileInfo( temp );
            // The folder was just created and is empty, so the file normally does not exist yet;
            // the delete branch only covers a file appearing in between.
            if (!file.Exists)
                Directory.CreateDirectory(file.Directory.FullName);
            else
                File.Delete(temp);

            this.FileInfo = file;
            this.Filename = temp;
        }

        /// <summary>
        /// Adds the script header.
        /// </summary>
        /// <param name="databases">The databases.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="file">The file.</param>
        public void AddScriptHeader( List<string> databases, string serverName, StreamWriter file )
        {
            // Timestamp is local time with milliseconds, for example "2024-01-31 14:05:09.123".
            file.WriteLine( string.Format( Strings.ScriptHeader, Type.ToUpper(), Application.ProductName, Application.ProductVersion, DateTimeOffset.Now.ToString( "yyyy-MM-dd HH:mm:ss.fff" ) ) );
            file.WriteLine( string.Format( Strings.ScriptHeaderServer, serverName ) );

            int i = 1;
            // With one database the index is left empty; with several each line carries 1, 2, 3
            // and so on.
            foreach( var database in databases )
            {
                // use indexes for each database
                if( databases.Count == 1 )
                    file.WriteLine( string.Format( Strings.ScriptHeaderDatabase, "", database ) );
                else
                    file.WriteLine( string.Format( Strings.ScriptHeaderDatabase, i, database ) );

                i++;
            }

            // WriteLine of a newline writes two line breaks, leaving a blank gap before the
            // commands.
            file.WriteLine( Environment.NewLine );
        }

        /// <summary>
        /// Adds the script command.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="file">The file.</param>
        /// <param name="comment">The comment.</param>
        public void AddScriptCommand( string script, StreamWriter file, string database, string comment = null )
        {
            // Without a comment the script type is used as the label.
            if( comment != null )
                file.WriteLine( string.Format( Strings.ScriptJobComment, comment, database ) );
            else
                file.WriteLine( string.Format( Strings.ScriptJobComment, Type, database ) );

            file.WriteLine( script );
            // GO ends the batch so each command runs separately in SQL Server tools.
            file.WriteLine( "GO" );
        }
    }
}
