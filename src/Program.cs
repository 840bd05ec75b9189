namespace Brironix.ERPAnalyser {
    /// <summary>
    /// Runs the probe against the database named Erp in the config file and writes the report as
    /// XML to standard output.
    /// </summary>
    class Program {
        static void Main() {
            var report = new Schema.ReportAnalysis();
            new Probe.PreUpgradeProbe().Run(report);
            new System.Xml.Serialization.XmlSerializer(typeof(Schema.ReportAnalysis)).Serialize(System.Console.Out, report);
        }
    }
}
