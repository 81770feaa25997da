/*
 * Declares one enum for this namespace, whose only member is Csv.
 */
namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
    {
    public enum FileCreationType
        {
        Csv,
        }
    }
