/*
 * Tests the health checks end to end against the Erp database. Each run empties every table the
 * checks read, writes a few rows through parameterised INSERTs, runs the checks and compares what
 * they find. The first test goes through PreUpgradeProbeTests.RunProbe and reads the report's
 * HealthChecks list. The second calls the HealthChecks script through Utils.RunProbeScript and
 * reads each check's pass flag. Both use the SQL helpers in PreUpgradeProbeTests, so HealthTables
 * must name every table any case writes, or rows would carry over between runs.
 */
using System;
using System.Linq;
using Brironix.ERPAnalyser.Core;
using Brironix.ERPAnalyser.Probe;
using Xunit;
using HealthReportID = Brironix.ERPAnalyser.Probe.Scripts._10.x.HealthChecksScript.HealthReportID;

// The test classes share the one stand-in database, so they must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brironix.ERPAnalyser.Tests {
    /// <summary>
    /// Runs the health checks against the stand-in ERP database (stubs/erp-db) named Erp in App.config.
    /// </summary>
    public class HealthChecksTests {
        /// <summary>
        /// Holds every table a case below inserts into. Clearing all of them before a run leaves
        /// only the rows that run wrote.
        /// </summary>
        static readonly string[] HealthTables = {
            "CheckHed", "Currency", "FAsset", "FiscalYr", "GLPeriodBal", "InvcDtl", "ProdGrup", "JobHead", "JobMtl",
            "OrderDtl", "Part", "PartCOPart", "PartBin", "PartAlloc", "PartDtl", "OrderRel", "TFOrdDtl", "PartQty",
            "PartTran", "PartWhse", "PlantTran", "TFShipDtl", "RcvDtl", "POHeader", "RcvHead", "UOMConv", "Company"
        };

        /// <summary>
        /// Inserts one row into table, with values for the columns listed, in that order.
        /// </summary>
        static void Insert(string table, string columns, params object[] values) {
            // Builds one placeholder per value, numbered from zero to match the names Sql gives
            // its parameters: three values give "@p0, @p1, @p2". Nothing checks that columns names
            // as many columns as there are values.
            var parameters = string.Join(", ", values.Select((value, i) => "@p" + i));
            // Only values travel as parameters. The table and column names go into the text, with
            // the Erp schema prefix that ClearTables also uses.
            PreUpgradeProbeTests.Sql("INSERT INTO Erp." + table + " (" + columns + ") VALUES (" + parameters + ")", values);
        }

        [Fact]
        public void ReportsTheFailedHealthChecks() {
            // With no rows at all, the first run must report no finding.
            PreUpgradeProbeTests.ClearTables(HealthTables);
            Assert.Empty(PreUpgradeProbeTests.RunProbe().Other.HealthChecks);

            // A fiscal year of 0 is expected to fail while 2026 beside it passes, so two rows of
            // one table yield a single finding.
            Insert("FiscalYr", "Company, FiscalYear", "EPIC01", 0);
            Insert("FiscalYr", "Company, FiscalYear", "EPIC01", 2026);
            // A company code with a space in it is expected to fail the Company check.
            Insert("Company", "Company", "EPIC 01");
            // Only J1 has no JobHead row, since J2 gets one below, so the PartDtl check has
            // exactly one row to fail on.
            Insert("PartDtl", "Company, JobNum", "EPIC01", "J1");
            Insert("PartDtl", "Company, JobNum", "EPIC01", "J2");
            Insert("JobHead", "Company, JobNum", "EPIC01", "J2");

            var report = PreUpgradeProbeTests.RunProbe();
            // The expected order is FiscalYr, PartDtl, Company, the same order these checks take
            // in the second test's list. It is not the order the rows went in, since the Company
            // row was inserted before the PartDtl rows.
            var expected = new[] {
                HealthReportID.FiscalYr_FiscalYear_ReportID + "|FiscalYr|" + HealthReportID.FiscalYr_FiscalYear_Desc,
                HealthReportID.PartDtl_JobNum_ReportID + "|PartDtl|" + HealthReportID.PartDtl_JobNum_Desc,
                HealthReportID.Company_ReportID + "|Company|" + HealthReportID.Company_Desc
            };
            // Equal on two sequences compares order as well as content, so reporting the same
            // findings in another order fails the test.
            Assert.Equal(expected, report.Other.HealthChecks.Select(check => check.id + "|" + check.TableName + "|" + check.Description));
            // The PartDtl finding carries its own repair, not PartCOPart's.
            Assert.StartsWith("Search partdtl", report.Other.HealthChecks[1].Description);
        }

        /// <summary>
        /// Runs each of the 26 cases twice on emptied tables. With ok false, exactly its check must
        /// fail; with ok true, none may fail. Since all checks run over the same rows, each case
        /// also shows its rows trip no other check.
        /// </summary>
        [Fact]
        public void EachCheckFailsOnItsRuleAndPassesOtherwise() {
            // For each check, rows that fail it and it alone when ok is false, and that pass every check when
            // ok is true: where the rule joins another table, by having the row's match there.
            var cases = new (string Id, Action<bool> Rows)[] {
                (HealthReportID.CheckHed_ClearedCheck_ReportID,
                    ok => Insert("CheckHed", "ClearedCheck, BankTotalAmt, ClearedDate", true, 5m, ok ? (DateTime?)DateTime.Today : null)),
                (HealthReportID.CheckHed_BankTotalAmt_ReportID, ok => Insert("CheckHed", "ClearedCheck, BankTotalAmt", false, ok ? (decimal?)5m : null)),
                (HealthReportID.FAsset_CurrencyCode_ReportID, ok => {
                    // The USD row is the base currency and EUR is not, so the asset fails only
                    // when its currency is not the base. The second company's EUR asset has no
                    // Currency rows at all and is still expected to pass.
                    Insert("Currency", "Company, BaseCurr, CurrencyCode", "EPIC01", true, "USD");
                    Insert("Currency", "Company, BaseCurr, CurrencyCode", "EPIC01", false, "EUR");
                    Insert("FAsset", "Company, CurrencyCode", "EPIC01", ok ? "USD" : "EUR");
                    Insert("FAsset", "Company, CurrencyCode", "EPIC02", "EUR");
                }),
                (HealthReportID.FiscalYr_FiscalYear_ReportID, ok => Insert("FiscalYr", "Company, FiscalYear", "EPIC01", ok ? 2026 : 0)),
                (HealthReportID.GLPeriodBal_BalanceAcct_ReportID, ok => Insert("GLPeriodBal", "Company, BalanceAcct", "EPIC01", ok ? "1000" : "")),
                (HealthReportID.InvcDtl_ProdCode_ReportID, ok => {
                    // The second company's row with an empty ProdCode passes in both runs. The PG1
                    // row fails unless a ProdGrup row with the same company and code exists.
                    Insert("InvcDtl", "Company, ProdCode", "EPIC01", "PG1");
                    Insert("InvcDtl", "Company, ProdCode", "EPIC02", "");
                    if (ok) Insert("ProdGrup", "Company, ProdCode", "EPIC01", "PG1");
                }),
                (HealthReportID.JobHead_JobClosed_ReportID, ok => Insert("JobHead", "Company, JobNum, JobClosed, WIPCleared", "EPIC01", "J1", ok, true)),
                (HealthReportID.JobMtl_IUM_ReportID, ok => Insert("JobMtl", "Company, IUM, BaseUOM", "EPIC01", "EA", ok ? "EA" : null)),
                (HealthReportID.OrderDtl_IUM_ReportID, ok => Insert("OrderDtl", "Company, IUM, SalesUM", "EPIC01", ok ? "EA" : "", "EA")),
                (HealthReportID.Part_PartNum_ReportID, ok => Insert("Part", "Company, PartNum", "EPIC01", ok ? "P 1" : "P1 ")),
                (HealthReportID.PartCOPart_PartNum_ReportID, ok => {
                    // The two rows share company, part and unit, so only the differing
                    // description, Nut against Bolt, is expected to fail.
                    Insert("Part", "Company, PartNum, IUM, PartDescription", "EPIC01", "P1", "EA", "Bolt");
                    Insert("PartCOPart", "Company, PartNum, IUM, PartDescription", "EPIC01", "P1", "EA", ok ? "Bolt" : "Nut");
                }),
                (HealthReportID.PartDtl_JobNum_ReportID, ok => {
                    // The JH row with a blank job fails. With J1 and a closed JobHead row it
                    // passes. The PO row with a blank job passes in both runs.
                    Insert("PartDtl", "Company, SourceFile, JobNum", "EPIC01", "JH", ok ? "J1" : "");
                    Insert("PartDtl", "Company, SourceFile, JobNum", "EPIC01", "PO", "");
                    if (ok) Insert("JobHead", "Company, JobNum, JobClosed", "EPIC01", "J1", true);
                }),
                (HealthReportID.PartDtl_OrderNum_ReportID, ok => {
                    Insert("PartDtl", "Company, JobNum, OrderNum, OrderLine, OrderRelNum", "EPIC01", "", 7, 1, 2);
                    Insert("OrderRel", "Company, OrderNum, OrderLine, OrderRelNum", "EPIC01", 7, 1, ok ? 2 : 1);
                }),
                (HealthReportID.PartDtl_PONum_ReportID, ok => {
                    // PO 9 fails unless a POHeader row with that number exists.
                    Insert("PartDtl", "Company, JobNum, PONum", "EPIC01", "", 9);
                    if (ok) Insert("POHeader", "Company, PONum", "EPIC01", 9);
                }),
                (HealthReportID.PartDtl_TFLineNum_ReportID, ok => {
                    // The transfer line matches TFOrdDtl on line and order line either way, and
                    // passes only when that line is open.
                    Insert("PartDtl", "Company, JobNum, TFLineNum, TFOrdLine", "EPIC01", "", "TF1", 3);
                    Insert("TFOrdDtl", "Company, TFLineNum, TFOrdLine, OpenLine", "EPIC01", "TF1", 3, ok);
                }),
                (HealthReportID.PartQty_PartNum_ReportID, ok => {
                    // A PartQty row fails unless its part exists in Part.
                    Insert("PartQty", "Company, PartNum", "EPIC01", "P1");
                    if (ok) Insert("Part", "Company, PartNum", "EPIC01", "P1");
                }),
                (HealthReportID.PartTran_TranDate_ReportID, ok => Insert("PartTran", "Company, TranDate", "EPIC01", ok ? (DateTime?)DateTime.Today : null)),
                (HealthReportID.PartWhse_KBCode_ReportID, ok => Insert("PartWhse", "Company, WarehouseCode, KBCode", "EPIC01", "MAIN", ok ? "" : null)),
                (HealthReportID.PartWhse_WarehouseCode_ReportID,
                    ok => Insert("PartWhse", "Company, WarehouseCode, KBCode, OnHandQty", "EPIC01", "", "", ok ? 1m : 0m)),
                (HealthReportID.PlantTran_TranType_ReportID, ok => {
                    // A TO transaction fails unless a TFShipDtl row matches it on pack, part,
                    // transfer line and order.
                    Insert("PlantTran", "Company, TranType, PackNum, PartNum, TFOrdLine, TFOrdNum", "EPIC01", "TO", "K1", "P1", 1, "T1");
                    if (ok) Insert("TFShipDtl", "Company, PackNum, PartNum, TFOrdLine, TFOrdNum", "EPIC01", "K1", "P1", 1, "T1");
                }),
                (HealthReportID.RcvDtl_PONum_ReportID, ok => {
                    // Head and detail share pack slip, purchase point and vendor, and differ only
                    // in POType when ok is false. The receipt date is set so the receipt date
                    // check passes.
                    Insert("RcvHead", "Company, PackSlip, PurPoint, VendorNum, POType", "EPIC01", "S1", "", 4, "STD");
                    Insert("RcvDtl", "Company, PackSlip, PurPoint, VendorNum, POType, ReceiptDate", "EPIC01", "S1", "", 4, ok ? "STD" : "DRP", DateTime.Today);
                }),
                (HealthReportID.RcvHead_PONum_ReportID, ok => {
                    // The receipt head passes only when its POType equals that of PO 9.
                    Insert("POHeader", "Company, PONum, POType", "EPIC01", 9, "STD");
                    Insert("RcvHead", "Company, PONum, POType", "EPIC01", 9, ok ? "STD" : "DRP");
                }),
                (HealthReportID.RcvDtl_ReceiptDate_ReportID, ok => {
                    // With no receipt date, a detail on slip S1 that matches the head fails. On
                    // slip S2, with no head to match, it passes.
                    Insert("RcvHead", "Company, PackSlip, PurPoint, VendorNum", "EPIC01", "S1", "", 4);
                    Insert("RcvDtl", "Company, PackSlip, PurPoint, VendorNum", "EPIC01", ok ? "S2" : "S1", "", 4);
                }),
                (HealthReportID.UOMConv_UOMCode_ReportID, ok => Insert("UOMConv", "Company, UOMCode", "EPIC01", ok ? "EA" : null)),
                (HealthReportID.Company_ReportID, ok => Insert("Company", "Company", ok ? "EPIC01" : "EPIC 01")),
                (HealthReportID.PartBin_ReportID, ok => {
                    // The trailing comma and space let more column names be appended.
                    const string Keys = "Company, BinNum, DimCode, LotNum, PartNum, WarehouseCode, ";
                    // With ok, bin B1's totals equal the sums over its two PartAlloc rows:
                    // allocated 2 + 3 = 5, picking 1 + 0 = 1, picked 0 + 2 = 2. Otherwise picked
                    // sums to 1 and only this check is expected to fail.
                    Insert("PartBin", Keys + "AllocatedQty, JobAllocatedQty, SalesAllocatedQty, JobPickingQty, SalesPickedQty",
                            "EPIC01", "B1", "", "", "P1", "MAIN", 5m, 2m, 3m, 1m, 2m);
                    // Bin B2 has zero allocated and no PartAlloc rows, and is expected to pass in
                    // both runs.
                    Insert("PartBin", Keys + "AllocatedQty", "EPIC01", "B2", "", "", "P1", "MAIN", 0m);
                    Insert("PartAlloc", Keys + "AllocatedQty, PickingQty, PickedQty", "EPIC01", "B1", "", "", "P1", "MAIN", 2m, 1m, 0m);
                    Insert("PartAlloc", Keys + "AllocatedQty, PickingQty, PickedQty", "EPIC01", "B1", "", "", "P1", "MAIN", 3m, 0m, ok ? 2m : 1m);
                })
            };
            // Guards the list itself: no check appears twice, and the count matches the 26 checks
            // the loop expects back.
            Assert.Equal(26, cases.Select(check => check.Id).Distinct().Count());

            foreach (var check in cases) {
                foreach (var ok in new[] { false, true }) {
                    // Emptied before every run, so neither the previous case nor the other value
                    // of ok leaves rows behind.
                    PreUpgradeProbeTests.ClearTables(HealthTables);
                    check.Rows(ok);
                    // Calls the script by its registered name rather than the probe, so every
                    // check comes back with its pass flag.
                    var reports = Utils.RunProbeScript<HealthData>("HealthChecks").HealthReport;
                    // Whatever rows exist, each run must return all 26 checks, numbered 1 to 26 in
                    // order.
                    Assert.Equal(Enumerable.Range(1, 26), reports.Select(report => report.CheckID));
                    // With ok true the failing list must be empty; otherwise it must hold this
                    // case's id alone.
                    Assert.Equal(ok ? new string[0] : new[] { check.Id }, reports.Where(report => !report.Pass).Select(report => report.id));
                }
            }
        }
    }
}
