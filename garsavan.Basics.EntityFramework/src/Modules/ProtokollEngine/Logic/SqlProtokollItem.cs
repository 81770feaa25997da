using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base;

namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic
{
    /// <summary>
    /// Protocol entry written to the isdProtokollStore table; entries are deletable unless set otherwise.
    /// </summary>
    public class SqlProtokollItem : ProtokollItem
    {
        public bool IsDeletable { get; set; } = true;

        public SqlProtokollItem(string categoryName, ProtkollState state, string message) : base(categoryName, state, message)
        {
        }
    }
}
