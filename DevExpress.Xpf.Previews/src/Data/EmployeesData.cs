/*
 * Builds the sample employee data. The employee list is deserialized once from an embedded XML
 * resource, and every record is then given icons, a photo, tags, reviews and tasks. Department
 * groups are derived from that list on first request, so reading DepartmentsSource loads the
 * employees too. Both lists are cached in static fields, and the same instances are returned
 * afterwards. Icons come from SVG files in the DevExpress images assembly and are rendered by
 * GetImage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Previews.Data
{
    [XmlRoot("Employees")]
    public class EmployeesData : List<Employee>
    {
        static List<Employee> employeeSource;
        static List<EmployeeDepartment> departmentsSource;
        public static List<Employee> EmployeeSource
        {
            get
            {
                if (employeeSource != null) return employeeSource;
                XmlSerializer ser = new XmlSerializer(typeof(EmployeesData));
                Assembly curAssembly = Assembly.GetExecutingAssembly();
                employeeSource = (List<Employee>)ser.Deserialize(curAssembly.GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Employees.xml"));

                employeeSource.ForEach(x =>
                {
                    // The gender check ignores case, so "m" or "M" gets the user icon and any
                    // other value gets the customer icon; a new ImageSource is rendered for each
                    // employee.
                    x.Image = x.Gender.ToLower() == "m" ? GetImage("SvgImages/Icon Builder/Actions_User.svg") : GetImage("SvgImages/Business Objects/BO_Customer.svg");
                    // Every employee gets the same embedded picture, but GetLargeImage opens the
                    // resource and decodes it again on each call.
                    x.LargeImage = GetLargeImage();
                    // Each employee receives new list instances here, so editing one employee's
                    // tags, reviews or tasks does not affect another's.
                    x.Tags = new List<string>() { "Sales", "Managment" };
                    x.Evaluations = new List<Task>()
                    {
                        new Task(){ Name = "2011 Employee Review", CreatedOn = new DateTime(2011, 01, 01) },
                        new Task(){ Name = "2012 Employee Review", CreatedOn = new DateTime(2012, 01, 01) },
                        new Task(){ Name = "2013 Employee Review", CreatedOn = new DateTime(2013, 01, 01) },
                        new Task(){ Name = "2014 Employee Review", CreatedOn = new DateTime(2014, 01, 01) },
                        new Task(){ Name = "2015 Employee Review", CreatedOn = new DateTime(2015, 01, 01) },
                        new Task(){ Name = "2016 Employee Review", CreatedOn = new DateTime(2016, 01, 01) },
                        new Task(){ Name = "2017 Employee Review", CreatedOn = new DateTime(2017, 01, 01) }
                    };
                    x.Tasks = new List<Task>()
                    {
                        new Task(){ Name = "January Task", CreatedOn = new DateTime(2016, 01, 01) },
                        new Task(){ Name = "February Task", CreatedOn = new DateTime(2016, 02, 01) },
                        new Task(){ Name = "March Task", CreatedOn = new DateTime(2016, 03, 01) },
                        new Task(){ Name = "April Task", CreatedOn = new DateTime(2016, 04, 01) },
                        new Task(){ Name = "May Task", CreatedOn = new DateTime(2016, 05, 01) },
                        new Task(){ Name = "June Task", CreatedOn = new DateTime(2016, 06, 01) },
                        new Task(){ Name = "July Task", CreatedOn = new DateTime(2016, 07, 01) },
                    };
                });
                return employeeSource;
            }
        }
        private static ImageSource GetLargeImage()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream("DevExpress.Xpf.Previews.Data.JordanBlake.png");
            // BitmapCacheOption.OnLoad decodes the whole image while the stream is open, so the
            // bitmap does not depend on the stream afterwards.
            return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
        }
        public static List<EmployeeDepartment> DepartmentsSource
        {
            get
            {
                if (departmentsSource != null) return departmentsSource;
                // GroupBy keeps groups in order of first appearance, so departments follow the
                // employee order from the XML; CreateEmployeeDepartment gives every department the
                // same user icon.
                departmentsSource = EmployeeSource
                    .GroupBy(x => x.GroupName)
                    .Select(x => CreateEmployeeDepartment(x.Key, x.ToList()))
                    .ToList();
                return departmentsSource;
            }
        }
        private static EmployeeDepartment CreateEmployeeDepartment(string key, List<Employee> list)
        {
            return new EmployeeDepartment(key, GetImage("SvgImages/Icon Builder/Actions_User.svg"), list);
        }
        public static ImageSource GetImage(string path)
        {
            // The path is appended to a pack URI for a component of the DevExpress images
            // assembly, so it must match a resource path there, such as the SVG paths used above.
            string uri = "pack://application:,,,/DevExpress.Images.v22.1;component/" + path;
            return WpfSvgRenderer.CreateImageSource(new Uri(uri), null, null, null, null, null, true, true);
        }
    }

    public class EmployeeDepartment
    {
        public string Name { get; private set; }
        public ImageSource Image { get; private set; }
        public System.Collections.ObjectModel.ReadOnlyCollection<Employee> Employees { get; private set; }
        public EmployeeDepartment(string name, ImageSource image, IList<Employee> employees)
        {
            Name = name;
            Image = image;
            // ReadOnlyCollection wraps the given list without copying it: callers cannot add or
            // remove through Employees, but changes made to the passed list still show through.
            Employees = new System.Collections.ObjectModel.ReadOnlyCollection<Employee>(employees);
        }
        /// <summary>
        /// Returns Name so that controls displaying the object as text show the department name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    /// <summary>
    /// A name-and-date record used for both the review list and the task list.
    /// </summary>
    public class Task
    {
        public string Name { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
