using System.Collections.Generic;

namespace Brironix.ERPAnalyser.Schema {
    /// <summary>
    /// The report that the probes fill and the program writes as XML.
    /// </summary>
    public class ReportAnalysis {
        public Other Other { get; set; } = new Other();
    }

    public class Other {
        public List<PreUpgrade> PreUpgrade { get; set; } = new List<PreUpgrade>();
        public List<HealthCheck> HealthChecks { get; set; } = new List<HealthCheck>();
    }

    /// <summary>
    /// How many unposted records of one category a company has.
    /// </summary>
    public class PreUpgrade {
        public string Company { get; set; }
        public string Name { get; set; }
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// A failed health check.
    /// </summary>
    public class HealthCheck {
        public string id { get; set; }
        public string Description { get; set; }
        public string TableName { get; set; }
    }
}
