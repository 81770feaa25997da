/*
 * Holds one settable name string, set by the constructor and changeable afterwards.
 */
namespace SelsaRen.Backup.Shared
{
    public class DataFile
    {
        #region Properties

        public string Name { get; set; }

        #endregion

        public DataFile(string name)
        {
            Name = name;
        }
    }
}
