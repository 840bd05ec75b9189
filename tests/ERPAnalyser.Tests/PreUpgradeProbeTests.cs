/*
 * Tests the pre-upgrade probe against the Erp database and holds the SQL helpers the health check
 * tests reuse. Sql opens a fresh connection from the Erp config entry for each statement, and
 * ClearTables issues one DELETE per table through it. RunProbe fills a new report the way Program
 * does, without writing XML.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using Brironix.ERPAnalyser.Probe;
using Brironix.ERPAnalyser.Schema;
using Xunit;

namespace Brironix.ERPAnalyser.Tests {
    /// <summary>
    /// Runs the probe against the stand-in ERP database (stubs/erp-db) named Erp in App.config.
    /// </summary>
    public class PreUpgradeProbeTests {
        /// <summary>
        /// These tables are cleared so that only rows the test inserts get counted. Only four of
        /// them receive rows.
        /// </summary>
        static readonly string[] GroupTables = {
            "InvcGrp", "CashGrp", "APInvGrp", "APChkGrp", "CashBHed", "GLJrnGrp", "PRChkGrp", "RvJrn", "ConsTgtGen"
        };

        /// <summary>
        /// Runs one statement on the Erp connection, with values passed as @p0, @p1 and so on.
        /// </summary>
        internal static void Sql(string text, params object[] values) {
            // Looks up the connection the same way Utils.RunProbeScript does: the provider name
            // and connection string both come from the Erp entry.
            var settings = ConfigurationManager.ConnectionStrings["Erp"];
            using (var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection()) {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                using (var command = connection.CreateCommand()) {
                    command.CommandText = text;
                    // Each parameter is named by its value's position, matching the @p
                    // placeholders that callers write.
                    for (var i = 0; i < values.Length; i++) {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        // A null value is sent as DBNull.Value, so passing null stores a SQL NULL.
                        parameter.Value = values[i] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes every row of the tables named.
        /// </summary>
        internal static void ClearTables(string[] tables) {
            foreach (var table in tables) {
                // Table names go into the text unquoted, behind the Erp schema prefix.
                Sql("DELETE FROM Erp." + table);
            }
        }

        /// <summary>
        /// Uses a new report on each call, so findings from earlier runs never add up.
        /// </summary>
        internal static ReportAnalysis RunProbe() {
            var report = new ReportAnalysis();
            new PreUpgradeProbe().Run(report);
            return report;
        }

        [Fact]
        public void CountsUnpostedWorkPerCompanyAndCategory() {
            ClearTables(GroupTables);
            Assert.Empty(RunProbe().Other.PreUpgrade);

            // Two invoice groups for the first company and one for the second give counts of 2 and
            // 1.
            foreach (var company in new[] { "EPIC01", "EPIC01", "EPIC02" }) {
                Sql("INSERT INTO Erp.InvcGrp (Company) VALUES (@p0)", company);
            }
            Sql("INSERT INTO Erp.GLJrnGrp (Company) VALUES (@p0)", "EPIC02");
            // Only the row with Posted false is expected to count, giving the first company 1.
            Sql("INSERT INTO Erp.CashBHed (Company, Posted) VALUES (@p0, @p1), (@p2, @p3)", "EPIC01", false, "EPIC01", true);
            // Of the first company's rows, one with status P and one with null status, only one is
            // expected to count. The second company's E row gives 1.
            Sql("INSERT INTO Erp.ConsTgtGen (Company, GenStatus) VALUES (@p0, @p1), (@p2, @p3), (@p4, @p5)",
                    "EPIC01", "P", "EPIC01", null, "EPIC02", "E");

            var expected = new[] {
                "Unposted AR Invoice Groups: EPIC01 2",
                "Unposted AR Invoice Groups: EPIC02 1",
                "Unposted Bank Reconciliation Statements: EPIC01 1",
                "Unposted GL Journal Groups: EPIC02 1",
                "Unposted Multi-Company Consolidations: EPIC01 1",
                "Unposted Multi-Company Consolidations: EPIC02 1"
            };
            var entries = RunProbe().Other.PreUpgrade.Select(pu => pu.Name + ": " + pu.Company + " " + pu.RecordCount).ToList();
            // Categories come in the script's order, the companies within one in the database's.
            Func<string, string> category = entry => entry.Split(':')[0];
            // Compares only the categories in order, since the order of companies within a
            // category is not fixed.
            Assert.Equal(expected.Select(category), entries.Select(category));
            // Sorting ordinally makes the full comparison independent of company order; the
            // expected list is already in that order.
            Assert.Equal(expected, entries.OrderBy(entry => entry, StringComparer.Ordinal));
        }
    }
}
