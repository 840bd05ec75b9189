/*
 * Describes one health check row as XML-serializable properties, each bound to an element name, so
 * XmlSerializer can map a t-HealthReport element onto it.
 */
namespace Brironix.ERPAnalyser.Probe {
    /// <summary>
    /// A single health check result returned by the health check script.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "t-HealthReport")]
    public class HealthReport {

        [System.Xml.Serialization.XmlElement(ElementName = "CheckID")]
        public int CheckID { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "id")]
        public string id { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "TableName")]
        public string TableName { get; set; }
        /// <summary>
        /// Only rows whose Pass is false are carried into the report analysis by PreUpgradeProbe,
        /// and CheckID is not copied there.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Pass")]
        public bool Pass { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "Description")]
        public string Description { get; set; }
    }
}
