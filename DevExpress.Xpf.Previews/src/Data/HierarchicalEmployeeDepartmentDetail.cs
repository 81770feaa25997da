/*
 * A separate detail-group type that adds nothing to BaseEmployeeDetailGroup.
 */
namespace DevExpress.Xpf.Previews.Data {
    public class HierarchicalEmployeeDepartmentDetail : BaseEmployeeDetailGroup {
    }
}
