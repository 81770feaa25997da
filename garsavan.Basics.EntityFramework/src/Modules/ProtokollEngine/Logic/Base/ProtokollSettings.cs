/*
 * Holds the commit mode and the global category name used by the logging module.
 */
namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
{
    public class ProtokollSettings
    {
        public CommitMode CommitMode { get; set; }
        public string GlobalCategoryName { get; set; }
    }
}
