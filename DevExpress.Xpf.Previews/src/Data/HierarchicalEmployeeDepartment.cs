/*
 * A separate department type for the accordion previews; it adds no members.
 */
namespace DevExpress.Xpf.Previews.Data {
    public class HierarchicalEmployeeDepartment : BaseEmployeeDepartment {
    }
}
