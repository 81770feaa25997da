/*
 * Describes one employee record for XmlSerializer. The text, date and number fields map to XML
 * attributes. The image, tag and task members are marked XmlIgnore, so serialization neither reads
 * nor writes them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;

namespace DevExpress.Xpf.Previews.Data
{
    /// <summary>
    /// One entry of Employees.xml. Images, tags, evaluations and tasks are not in the file:
    /// EmployeesData fills them in after loading.
    /// </summary>
    public class Employee
    {
        [XmlAttribute] public string FirstName { get; set; }
        [XmlAttribute] public string LastName { get; set; }
        [XmlAttribute] public string GroupName { get; set; }
        [XmlAttribute] public string JobTitle { get; set; }
        [XmlAttribute] public string Gender { get; set; }
        /// <summary>
        /// Date attributes must be in the XML date-time format for deserialization to succeed.
        /// </summary>
        [XmlAttribute] public DateTime BirthDate { get; set; }
        [XmlAttribute] public DateTime HireDate { get; set; }
        [XmlAttribute] public string Phone { get; set; }
        [XmlAttribute] public string EmailAddress { get; set; }
        [XmlAttribute] public string AddressLine1 { get; set; }
        [XmlAttribute] public string City { get; set; }
        [XmlAttribute] public string StateProvinceName { get; set; }
        /// <summary>
        /// Parsed as an int, so the attribute must hold digits only, and leading zeros are lost
        /// when the record is written back.
        /// </summary>
        [XmlAttribute] public int PostalCode { get; set; }
        [XmlAttribute] public string CountryRegionName { get; set; }
        [XmlIgnore] public ImageSource Image { get; set; }
        [XmlIgnore] public ImageSource LargeImage { get; set; }
        /// <summary>
        /// Null after deserialization until something assigns the list.
        /// </summary>
        [XmlIgnore] public List<string> Tags { get; set; }
        [XmlIgnore] public List<Task> Evaluations { get; set; }
        [XmlIgnore] public List<Task> Tasks { get; set; }
    }
}
