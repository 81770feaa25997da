/*
 * Base for preview views that bind to themselves, exposing shared sample data lists and an
 * OutlookViewModel to XAML bindings.
 */
using DevExpress.Xpf.Previews.Data;
using System.Collections.Generic;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews;

public class PreviewModuleBase : UserControl {
    public PreviewModuleBase() {
        // Created once per module instance and never replaced, since the setter is private.
        OutlookViewModel = new OutlookViewModel();
        // The DataContext is the control itself, so derived views bind directly to these
        // properties.
        this.DataContext = this;
    }
    public List<Country> Countries {
        // Returns the data class's list directly rather than building a new one here.
        get { return CountriesData.DataSource; }
    }
    public List<DevExpress.Xpf.Previews.Data.Employee> Employees {
        get { return EmployeesData.EmployeeSource; }
    }
    public List<EmployeeDepartment> Departments {
        get { return EmployeesData.DepartmentsSource; }
    }
    public IEnumerable<ChartPoint> ChartPoints {
        get { return ChartData.DataSource; }
    }
    public OutlookViewModel OutlookViewModel { get; private set; }
}
