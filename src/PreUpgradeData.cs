using System.Collections.Generic;

namespace Brironix.ERPAnalyser.Probe {
    /// <summary>
    /// The result of the pre-upgrade script.
    /// </summary>
    public class PreUpgradeData {
        public List<Schema.PreUpgrade> PreUpgrade { get; set; }
    }
}
