/*
 * Runs two probe scripts in turn and appends their rows to the Other section of the report
 * analysis: pre-upgrade record counts by company and name, then failed health checks. Each step
 * returns without adding anything when its script result or its collection property is null, so
 * either step can come up empty without affecting the other.
 */
using System.Linq;

namespace Brironix.ERPAnalyser.Probe {
    public class PreUpgradeProbe : Core.ProbeBase {
        #region ProbeBase implementation
        /// <summary>
        /// The name of the probe
        /// </summary>
        public override string ProbeName => "Pre Upgrade Checks";

        /// <summary>
        /// Run the probe
        /// </summary>
        /// <param name="reportAnalysis">The report analysis.</param>
        protected override void RunInternal(Schema.ReportAnalysis reportAnalysis) {
            // Pre-upgrade rows are appended before health check rows, and the two steps share
            // nothing but reportAnalysis.
            DoPreUpgradeChecks(reportAnalysis);
            DoHealthChecks(reportAnalysis);
        }
        #endregion

        #region Pre-Upgrade
        void DoPreUpgradeChecks(Schema.ReportAnalysis reportAnalysis) {
            var results = Core.Utils.RunProbeScript<PreUpgradeData>("PreUpgrade");

            var preUpgrades = new System.Collections.Generic.List<Schema.PreUpgrade>();
            if (results?.PreUpgrade == null) {
                return;
            }

            foreach (var src in results.PreUpgrade) {
                preUpgrades.Add(new Schema.PreUpgrade() {
                    Company = src.Company,
                    Name = src.Name,
                    RecordCount = src.RecordCount
                });
            }

            reportAnalysis.Other.PreUpgrade.AddRange(preUpgrades);
        }
        #endregion

        #region HealthChecks
        void DoHealthChecks(Schema.ReportAnalysis reportAnalysis) {
            var results = Core.Utils.RunProbeScript<HealthData>("HealthChecks");

            // Where and Select are deferred, so filtering and mapping run only when AddRange
            // enumerates them; the null check below catches a null result or HealthReport list,
            // not an empty one.
            var healthChecks = results?.HealthReport?.Where(hr => !hr.Pass)
                    .Select(hr => new Schema.HealthCheck() {
                            id = hr.id,
                            Description = hr.Description,
                            TableName = hr.TableName
                        }
                    );
            if (healthChecks == null) {
                return;
            }

            reportAnalysis.Other.HealthChecks.AddRange(healthChecks);
        }
        #endregion
    }
}
