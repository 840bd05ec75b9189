using System.Collections.Generic;

namespace Brironix.ERPAnalyser.Probe {
    /// <summary>
    /// The result of the health check script.
    /// </summary>
    public class HealthData {
        public List<HealthReport> HealthReport { get; set; }
    }
}
