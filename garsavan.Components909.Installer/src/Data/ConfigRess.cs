using System.Xml.Serialization;

namespace garsavan.Components909.Installer.Data
{
    /// <summary>
    /// Konfigurationsdaten für Ressourcen
    /// </summary>
    [XmlRoot(ElementName = "config")]
    public class ConfigRess
    {
        /// <summary>
        /// Gets or sets RessOLShared
        /// </summary>
        [XmlElement(ElementName = "OLShared")]
        public string OLShared { get; set; }

        /// <summary>
        /// Gets or sets RessOLRegister
        /// </summary>
        [XmlElement(ElementName = "OLRegister")]
        public string OLRegister { get; set; }

        /// <summary>
        /// Gets or sets RessOLService
        /// </summary>
        [XmlElement(ElementName = "OLService")]
        public string OLService { get; set; }

        /// <summary>
        /// Gets or sets RessOLConfig
        /// </summary>
        [XmlElement(ElementName = "OLConfig")]
        public string OLConfig { get; set; }

        /// <summary>
        /// Gets or sets RessOLInstaller
        /// </summary>
        [XmlElement(ElementName = "OLInstaller")]
        public string OLInstaller { get; set; }

        /// <summary>
        /// Gets or sets RessOLAddin
        /// </summary>
        [XmlElement(ElementName = "OLAddin")]
        public string OLAddin { get; set; }

        /// <summary>
        /// Gets or sets RessOLConfigUpdates
        /// </summary>
        [XmlElement(ElementName = "OLConfigUpdates")]
        public string OLConfigUpdates { get; set; }

        /// <summary>
        /// Gets or sets RessOLClientShared
        /// </summary>
        [XmlElement(ElementName = "OLClientShared")]
        public string OLClientShared { get; set; }

        /// <summary>
        /// Gets or sets RessOLClientInstaller
        /// </summary>
        [XmlElement(ElementName = "OLClientInstaller")]
        public string OLClientInstaller { get; set; }

        /// <summary>
        /// Gets or sets RessProgram
        /// </summary>
        [XmlElement(ElementName = "Program")]
        public string Program { get; set; }

        /// <summary>
        /// Gets or sets RessService
        /// </summary>
        [XmlElement(ElementName = "Service")]
        public string Service { get; set; }

        /// <summary>
        /// Gets or sets RessConfig
        /// </summary>
        [XmlElement(ElementName = "Config")]
        public string Config { get; set; }

        /// <summary>
        /// Gets or sets RessMetaData
        /// </summary>
        [XmlElement(ElementName = "MetaData")]
        public string MetaData { get; set; }

        /// <summary>
        /// Gets or sets RessDoku
        /// </summary>
        [XmlElement(ElementName = "Doku")]
        public string Doku { get; set; }

        /// <summary>
        /// Gets or sets RessSamples
        /// </summary>
        [XmlElement(ElementName = "Samples")]
        public string Samples { get; set; }

        /// <summary>
        /// Gets or sets DependentServices
        /// </summary>
        [XmlElement(ElementName = "DependentServices")]
        public DependentServices DependentServices { get; set; }

        /// <summary>
        /// Gets or sets Installationshinweise
        /// </summary>
        [XmlElement(ElementName = "Installationshinweise")]
        public Installationshinweise Installationshinweise { get; set; }

        /// <summary>
        /// Gets or sets RessDeinstallationshinweise
        /// </summary>
        [XmlElement(ElementName = "Deinstallationshinweise")]
        public string Deinstallationshinweise { get; set; }
    }
}
