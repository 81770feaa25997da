/*
 * Turns flat Employee records into a three-level tree for hierarchical views. Departments hold
 * employees, and each employee holds four titled detail groups (job, contact, address, personal)
 * with one detail object in each. CreateDataSource converts every employee, then groups them by
 * GroupName and keeps at most ten per department. The detail classes share an empty EmployeeDetail
 * base, so one list type can hold any of them. Collections handed to constructors are wrapped
 * read-only, while the IsInteractive flags stay settable and default to true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace DevExpress.Xpf.Previews.Data
{
    public static class HierarchicalEmployeesData
    {
        public static IEnumerable<HierarchicalEmployeeDepartment> CreateDataSource(List<Employee> employees)
        {
            var hierarchicalEmployees = new List<HierarchicalEmployee>();

            foreach (var employee in employees)
            {
                // Values are taken from the Employee at this point, so later reassignments on that
                // employee are not reflected; the employee's Image is used both as the node image
                // and as the personal group's gender icon.
                var hierarchicalEmployee = new HierarchicalEmployee(
                    employee.FirstName,
                    employee.LastName,
                    employee.GroupName,
                    employee.Image,
                    new List<EmployeeDetailGroup>()
                    {
                    new EmployeeDetailGroup("Job", new JobDetail(employee.GroupName, employee.JobTitle, employee.HireDate)),
                    new EmployeeDetailGroup("Contact", new ContactDetail(employee.Phone, employee.EmailAddress)),
                    new EmployeeDetailGroup("Address", new AddressDetail(employee.AddressLine1, GetCityAddressLine(employee))),
                    new EmployeeDetailGroup("Personal", new PersonalDetail(employee.Gender, employee.Image, employee.BirthDate))
                    });
                hierarchicalEmployees.Add(hierarchicalEmployee);
            }
            // Groups keep their order of first occurrence, and each keeps only its first ten
            // employees in input order, so a department of 13 shows 10. Every department renders a
            // new copy of the same user icon.
            return hierarchicalEmployees
                .GroupBy(x => x.GroupName)
                .Select(x => new HierarchicalEmployeeDepartment(x.Key, EmployeesData.GetImage("SvgImages/Icon Builder/Actions_User.svg"), x.ToList().Take(10).ToList()))
                .ToList();
        }
        private static string GetCityAddressLine(Employee employee)
        {
            // Parts are joined with ", ", skipping a null state and a zero postal code: City "A",
            // no state, postal code 5 and country "C" give "A, 5, C". An empty state string is not
            // skipped and yields an empty part.
            return employee.City + ", " + (employee.StateProvinceName == null ? "" : employee.StateProvinceName + ", ") + (employee.PostalCode == 0 ? "" : employee.PostalCode + ", ") + employee.CountryRegionName;
        }
    }

    /// <summary>
    /// The top tree level: a named department with an image and a read-only view of its employees.
    /// </summary>
    public class HierarchicalEmployeeDepartment
    {
        public string Name { get; private set; }
        public object Image { get; private set; }
        public bool IsInteractive { get; set; }
        public ReadOnlyCollection<HierarchicalEmployee> Employees { get; private set; }
        public HierarchicalEmployeeDepartment(string name, object image, IList<HierarchicalEmployee> employees, bool isInteractive = true)
        {
            Name = name;
            Image = image;
            IsInteractive = isInteractive;
            // The list is wrapped, not copied, so nothing can be added or removed through
            // Employees, but changes to the passed list still appear.
            Employees = new ReadOnlyCollection<HierarchicalEmployee>(employees);
        }
    }

    public class HierarchicalEmployee
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string GroupName { get; private set; }
        public ImageSource Image { get; private set; }
        public bool IsInteractive { get; set; }
        public ReadOnlyCollection<EmployeeDetailGroup> EmployeeDetailGroups { get; private set; }
        public string FullName
        {
            // string.Format turns a null name into an empty string, so FirstName "A" with a null
            // LastName gives "A " with a trailing space.
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }
        public HierarchicalEmployee(string firstName, string lastName, string groupName, ImageSource image, List<EmployeeDetailGroup> employeeDetailGroups, bool isInteractive = true)
        {
            FirstName = firstName;
            LastName = lastName;
            GroupName = groupName;
            Image = image;
            IsInteractive = isInteractive;
            EmployeeDetailGroups = new ReadOnlyCollection<EmployeeDetailGroup>(employeeDetailGroups);
        }
    }


    /// <summary>
    /// The middle tree level: a titled group whose Image stays null unless one is passed in.
    /// </summary>
    public class EmployeeDetailGroup
    {
        public string GroupTitle { get; private set; }
        public object Image { get; private set; }
        public bool IsInteractive { get; set; }

        public List<EmployeeDetail> EmployeeDetails { get; private set; }

        public EmployeeDetailGroup(string groupTitle, EmployeeDetail detail, bool isInteractive = true, ImageSource image = null)
        {
            GroupTitle = groupTitle;
            IsInteractive = isInteractive;
            Image = image;
            // The list starts with the single given detail but stays an ordinary List, so more
            // details can be added to a group after construction.
            EmployeeDetails = new List<EmployeeDetail>() { detail };
        }
    }

    /// <summary>
    /// An empty base type that lets EmployeeDetails hold job, contact, address and personal details
    /// in one list; the concrete type determines which fields are available.
    /// </summary>
    public class EmployeeDetail
    {
    }

    public class JobDetail : EmployeeDetail
    {
        public string GroupName { get; private set; }
        public string Title { get; private set; }
        public DateTime HireDate { get; private set; }
        public JobDetail(string groupName, string title, DateTime hireDate)
        {
            GroupName = groupName;
            Title = title;
            HireDate = hireDate;
        }
    }

    public class ContactDetail : EmployeeDetail
    {
        public string Phone { get; private set; }
        public string Email { get; private set; }
        public ContactDetail(string phone, string email)
        {
            Phone = phone;
            Email = email;
        }
    }

    public class AddressDetail : EmployeeDetail
    {
        public string AddressLine1 { get; private set; }
        /// <summary>
        /// CreateDataSource fills this with the combined city line built by GetCityAddressLine.
        /// </summary>
        public string AddressLine2 { get; private set; }
        public AddressDetail(string addressLine1, string addressLine2)
        {
            AddressLine1 = addressLine1;
            AddressLine2 = addressLine2;
        }
    }

    public class PersonalDetail : EmployeeDetail
    {
        public string Gender { get; private set; }
        public DateTime BirthDate { get; private set; }
        public ImageSource GenderIcon { get; private set; }
        public PersonalDetail(string gender, ImageSource GenderIcon, DateTime birthDate)
        {
            Gender = gender;
            // The parameter has the same name as the property, so "this." is needed to assign the
            // property instead of assigning the parameter to itself.
            this.GenderIcon = GenderIcon;
            BirthDate = birthDate;
        }
    }
}
