/*
 * Names a filegroup and collects its data files; the constructor starts with an empty list, so
 * AddFile can append without a null check unless Files is replaced.
 */
using System.Collections.Generic;

namespace SelsaRen.Backup.Shared
{
    public class Filegroup
    {
        #region Constructor
        public Filegroup(string name)
        {
            Name = name;
            Files = new List<DataFile>();
        }
        #endregion

        #region Properties
        public string Name { get; set; }
        public List<DataFile> Files { get; set; }
        #endregion

        #region Methods

        public void AddFile(DataFile file)
        {
            Files.Add(file);
        }
        #endregion
    }
}
