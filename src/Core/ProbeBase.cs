namespace Brironix.ERPAnalyser.Core {
    /// <summary>
    /// A probe adds what it finds in the ERP database to the report.
    /// </summary>
    public abstract class ProbeBase {
        /// <summary>
        /// The name of the probe
        /// </summary>
        public abstract string ProbeName { get; }

        /// <summary>
        /// Run the probe
        /// </summary>
        public void Run(Schema.ReportAnalysis reportAnalysis) {
            RunInternal(reportAnalysis);
        }

        protected abstract void RunInternal(Schema.ReportAnalysis reportAnalysis);
    }
}
