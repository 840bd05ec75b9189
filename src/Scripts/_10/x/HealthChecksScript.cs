/*
 * Checks a database for rows that break a fixed set of consistency rules and reports, for each
 * rule, whether any such row exists. Run builds one existence query per rule against the nested
 * table mappings. It passes each pass/fail result, with a fixed report text and a table name, to
 * SeedHealthReport. SeedHealthReport numbers each report from what the instance list already
 * holds, so CheckIDs follow the order of the calls in Run. GetTableName turns a
 * PreUpgradeTableNames member back into its name, which fills each report's table field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq.Mapping;

using Brironix.ERPAnalyser.Core;
using Brironix.ERPAnalyser.Schema;

namespace Brironix.ERPAnalyser.Probe.Scripts._10.x
{
    /// <summary>
    /// Produces HealthData, the type argument given to ProbeScript, from Run, using the Db property
    /// that Run reads from. The table classes, enum and constant class nested below are public, so
    /// outside code reaches them through this class, for example HealthChecksScript.TblPart.
    /// </summary>
    [ProbeScript("HealthChecks")]
    public class HealthChecksScript : ProbeScript<HealthData>
    {
        /// <summary>
        /// This list holds every finding recorded by this script instance. SeedHealthReport is the
        /// only code that adds to it, and CheckID values are derived from what it already
        /// contains.
        /// </summary>
        private List<HealthReport> healthReports = new List<HealthReport>();

        /// <summary>
        /// Runs every check in the order HealthReportID lists them and seeds one report for each,
        /// passed when no row fails it. Each check is one Any query, so no row is loaded.
        /// </summary>
        public override HealthData Run()
        {
            // These eight tables are held in locals because several checks reuse them, either as
            // the outer table or inside a nested Any. Tables used by only one check are fetched
            // inline with Db.GetTable at that check.
            var checkHeds = Db.GetTable<TblCheckHed>();
            var parts = Db.GetTable<TblPart>();
            var partDtls = Db.GetTable<TblPartDtl>();
            var jobHeads = Db.GetTable<TblJobHead>();
            var poHeaders = Db.GetTable<TblPOHeader>();
            var partWhses = Db.GetTable<TblPartWhse>();
            var rcvDtls = Db.GetTable<TblRcvDtl>();
            var rcvHeads = Db.GetTable<TblRcvHead>();

            // A CheckHed row fails when it is flagged as cleared but has no ClearedDate. For
            // example, ClearedCheck true with ClearedDate null fails, while ClearedCheck false
            // with ClearedDate null passes.
            SeedHealthReport(HealthReportID.CheckHed_ClearedCheck_ReportID, GetTableName((int)PreUpgradeTableNames.CheckHed),
                !checkHeds.Any(check => check.ClearedCheck && check.ClearedDate == null), HealthReportID.CheckHed_ClearedCheck_Desc);

            // BankTotalAmt is mapped as decimal?, so this null test can match; a row with
            // BankTotalAmt 0 is not null and passes.
            SeedHealthReport(HealthReportID.CheckHed_BankTotalAmt_ReportID, GetTableName((int)PreUpgradeTableNames.CheckHed),
                !checkHeds.Any(check => check.BankTotalAmt == null), HealthReportID.CheckHed_BankTotalAmt_Desc);

            // Only a company with a base currency is checked.
            SeedHealthReport(HealthReportID.FAsset_CurrencyCode_ReportID, GetTableName((int)PreUpgradeTableNames.FAsset),
                !Db.GetTable<TblFAsset>().Any(asset => Db.GetTable<TblCurrency>().Any(currency => currency.Company == asset.Company
                    && currency.BaseCurr && currency.CurrencyCode != asset.CurrencyCode)),
                HealthReportID.FAsset_CurrencyCode_Desc);

            // FiscalYear is int?, so a null year does not equal 0 and passes; only a stored 0
            // fails.
            SeedHealthReport(HealthReportID.FiscalYr_FiscalYear_ReportID, GetTableName((int)PreUpgradeTableNames.FiscalYr),
                !Db.GetTable<TblFiscalYear>().Any(year => year.FiscalYear == 0), HealthReportID.FiscalYr_FiscalYear_Desc);

            // Only an empty string fails here; a null BalanceAcct does not equal "" and passes.
            // The JobMtl and OrderDtl checks below test "" and null separately.
            SeedHealthReport(HealthReportID.GLPeriodBal_BalanceAcct_ReportID, GetTableName((int)PreUpgradeTableNames.GLPeriodBal),
                !Db.GetTable<TblGLPeriodBal>().Any(balance => balance.BalanceAcct == ""), HealthReportID.GLPeriodBal_BalanceAcct_Desc);

            // An invoice line fails when it has a non-empty ProdCode and no ProdGrup row has that
            // code in the same company. For example, ProdCode "A" in company X fails when "A"
            // exists only under company Y.
            SeedHealthReport(HealthReportID.InvcDtl_ProdCode_ReportID, GetTableName((int)PreUpgradeTableNames.InvcDtl),
                !Db.GetTable<TblInvcDtl>().Any(invoice => invoice.ProdCode != ""
                    && !Db.GetTable<TblProdGrup>().Any(group => group.Company == invoice.Company && group.ProdCode == invoice.ProdCode)),
                HealthReportID.InvcDtl_ProdCode_Desc);

            // A job fails when WIPCleared is set while JobClosed is not; a closed job passes
            // whatever WIPCleared holds.
            SeedHealthReport(HealthReportID.JobHead_JobClosed_ReportID, GetTableName((int)PreUpgradeTableNames.JobHead),
                !jobHeads.Any(job => !job.JobClosed && job.WIPCleared), HealthReportID.JobHead_JobClosed_Desc);

            // A material row fails if either unit field is empty or null. Both forms are tested
            // because a comparison with "" does not match null.
            SeedHealthReport(HealthReportID.JobMtl_IUM_ReportID, GetTableName((int)PreUpgradeTableNames.JobMtl),
                !Db.GetTable<TblJobMtl>().Any(material => material.IUM == "" || material.IUM == null
                    || material.BaseUOM == "" || material.BaseUOM == null),
                HealthReportID.JobMtl_IUM_Desc);

            // This follows the same rule as the JobMtl check, applied to IUM and SalesUM on order
            // lines.
            SeedHealthReport(HealthReportID.OrderDtl_IUM_ReportID, GetTableName((int)PreUpgradeTableNames.OrderDtl),
                !Db.GetTable<TblOrderDtl>().Any(line => line.IUM == "" || line.IUM == null || line.SalesUM == "" || line.SalesUM == null),
                HealthReportID.OrderDtl_IUM_Desc);

            // The non-empty guard keeps a blank PartNum out of the test. A part number with a
            // leading or trailing space fails, for example " P100" or "P100 ".
            SeedHealthReport(HealthReportID.Part_PartNum_ReportID, GetTableName((int)PreUpgradeTableNames.Part),
                !parts.Any(part => part.PartNum != "" && (part.PartNum.StartsWith(" ") || part.PartNum.EndsWith(" "))),
                HealthReportID.Part_PartNum_Desc);

            // A PartCOPart row fails only when a Part with the same company and PartNum exists and
            // differs in IUM or PartDescription. A PartCOPart row with no matching Part passes,
            // because the inner Any is then false.
            SeedHealthReport(HealthReportID.PartCOPart_PartNum_ReportID, GetTableName((int)PreUpgradeTableNames.PartCOPart),
                !Db.GetTable<TblPartCOPart>().Any(coPart => parts.Any(part => part.Company == coPart.Company && part.PartNum == coPart.PartNum
                    && (part.IUM != coPart.IUM || part.PartDescription != coPart.PartDescription))),
                HealthReportID.PartCOPart_PartNum_Desc);

            // A detail row is tested when it has a JobNum, or when SourceFile is "JH" with an
            // empty JobNum. It then fails if no JobHead in its company has that JobNum. So "JH"
            // with "" fails unless a job with an empty number exists. A row with an empty JobNum
            // and any other SourceFile is skipped.
            SeedHealthReport(HealthReportID.PartDtl_JobNum_ReportID, GetTableName((int)PreUpgradeTableNames.PartDtl),
                !partDtls.Any(detail => (detail.JobNum != "" || (detail.SourceFile == "JH" && detail.JobNum == ""))
                    && !jobHeads.Any(job => job.Company == detail.Company && job.JobNum == detail.JobNum)),
                HealthReportID.PartDtl_JobNum_Desc);

            SeedHealthReport(HealthReportID.PartDtl_OrderNum_ReportID, GetTableName((int)PreUpgradeTableNames.PartDtl),
                !partDtls.Any(detail => detail.OrderNum > 0 && !Db.GetTable<TblOrderRel>().Any(release => release.Company == detail.Company
                    && release.OrderNum == detail.OrderNum && release.OrderLine == detail.OrderLine && release.OrderRelNum == detail.OrderRelNum)),
                HealthReportID.PartDtl_OrderNum_Desc);

            // Rows with PONum 0 or below are skipped. A positive PONum fails when no POHeader in
            // the same company carries it.
            SeedHealthReport(HealthReportID.PartDtl_PONum_ReportID, GetTableName((int)PreUpgradeTableNames.PartDtl),
                !partDtls.Any(detail => detail.PONum > 0 && !poHeaders.Any(po => po.Company == detail.Company && po.PONum == detail.PONum)),
                HealthReportID.PartDtl_PONum_Desc);

            // Any non-zero TFOrdLine is tested, negative values included. The matching TFOrdDtl
            // must also have OpenLine set, so a detail whose only match is a closed line fails
            // just as one with no match does.
            SeedHealthReport(HealthReportID.PartDtl_TFLineNum_ReportID, GetTableName((int)PreUpgradeTableNames.PartDtl),
                !partDtls.Any(detail => detail.TFOrdLine != 0 && !Db.GetTable<TblTFOrdDtl>().Any(order => order.OpenLine
                    && order.Company == detail.Company && order.TFLineNum == detail.TFLineNum && order.TFOrdLine == detail.TFOrdLine)),
                HealthReportID.PartDtl_TFLineNum_Desc);

            // A PartQty row fails when its company and PartNum pair has no Part row.
            SeedHealthReport(HealthReportID.PartQty_PartNum_ReportID, GetTableName((int)PreUpgradeTableNames.PartQty),
                !Db.GetTable<TblPartQty>().Any(quantity => !parts.Any(part => part.Company == quantity.Company && part.PartNum == quantity.PartNum)),
                HealthReportID.PartQty_PartNum_Desc);

            // Only TranDate is tested; the mapped Sysdate column plays no part in this query.
            SeedHealthReport(HealthReportID.PartTran_TranDate_ReportID, GetTableName((int)PreUpgradeTableNames.PartTran),
                !Db.GetTable<TblPartTran>().Any(transaction => transaction.TranDate == null), HealthReportID.PartTran_TranDate_Desc);

            // Only null fails; an empty KBCode passes.
            SeedHealthReport(HealthReportID.PartWhse_KBCode_ReportID, GetTableName((int)PreUpgradeTableNames.PartWhse),
                !partWhses.Any(warehouse => warehouse.KBCode == null), HealthReportID.PartWhse_KBCode_Desc);

            // All three conditions must hold for a row to fail. A row with a blank WarehouseCode
            // but OnHandQty 5, or AllocatedQty 2, passes.
            SeedHealthReport(HealthReportID.PartWhse_WarehouseCode_ReportID, GetTableName((int)PreUpgradeTableNames.PartWhse),
                !partWhses.Any(warehouse => warehouse.WarehouseCode == "" && warehouse.OnHandQty == 0 && warehouse.AllocatedQty == 0),
                HealthReportID.PartWhse_WarehouseCode_Desc);

            // Only PlantTran rows with TranType "TO" are tested. Each needs a TFShipDtl matching
            // on company, pack, part, order line and order number, and a mismatch in any one of
            // these fails the row.
            SeedHealthReport(HealthReportID.PlantTran_TranType_ReportID, GetTableName((int)PreUpgradeTableNames.PlantTran),
                !Db.GetTable<TblPlantTran>().Any(transaction => transaction.TranType == "TO"
                    && !Db.GetTable<TblTFShipDtl>().Any(ship => ship.Company == transaction.Company && ship.PackNum == transaction.PackNum
                        && ship.PartNum == transaction.PartNum && ship.TFOrdLine == transaction.TFOrdLine && ship.TFOrdNum == transaction.TFOrdNum)),
                HealthReportID.PlantTran_TranType_Desc);

            // A receipt line fails when its header, joined on company, PackSlip, PurPoint and
            // VendorNum, carries a different POType. A line with no header passes, and PONum is
            // not part of the join.
            SeedHealthReport(HealthReportID.RcvDtl_PONum_ReportID, GetTableName((int)PreUpgradeTableNames.RcvDtl),
                !rcvDtls.Any(receipt => rcvHeads.Any(head => head.Company == receipt.Company && head.PackSlip == receipt.PackSlip
                    && head.PurPoint == receipt.PurPoint && head.VendorNum == receipt.VendorNum && head.POType != receipt.POType)),
                HealthReportID.RcvDtl_PONum_Desc);

            // A receipt header fails when a POHeader with the same company and PONum has a
            // different POType. A header with no matching PO passes.
            SeedHealthReport(HealthReportID.RcvHead_PONum_ReportID, GetTableName((int)PreUpgradeTableNames.RcvHead),
                !rcvHeads.Any(head => poHeaders.Any(po => po.Company == head.Company && po.PONum == head.PONum && po.POType != head.POType)),
                HealthReportID.RcvHead_PONum_Desc);

            // A line fails only when its ReceiptDate is null and a header with the same four keys
            // exists. A line with a null date and no header passes. The header's own ReceiptDate
            // is not read by this query.
            SeedHealthReport(HealthReportID.RcvDtl_ReceiptDate_ReportID, GetTableName((int)PreUpgradeTableNames.RcvDtl),
                !rcvDtls.Any(receipt => receipt.ReceiptDate == null && rcvHeads.Any(head => head.Company == receipt.Company
                    && head.PackSlip == receipt.PackSlip && head.PurPoint == receipt.PurPoint && head.VendorNum == receipt.VendorNum)),
                HealthReportID.RcvDtl_ReceiptDate_Desc);

            // Only a null UOMCode fails; an empty code passes.
            SeedHealthReport(HealthReportID.UOMConv_UOMCode_ReportID, GetTableName((int)PreUpgradeTableNames.UOMConv),
                !Db.GetTable<TblUOMConv>().Any(conversion => conversion.UOMCode == null), HealthReportID.UOMConv_UOMCode_Desc);

            // Contains(" ") matches a space at any position, so leading, trailing and inner spaces
            // all fail the company.
            SeedHealthReport(HealthReportID.Company_ReportID, GetTableName((int)PreUpgradeTableNames.Company),
                !Db.GetTable<TblCompany>().Any(company => company.Company.Contains(" ")), HealthReportID.Company_Desc);

            // A bin's quantities must match the allocations on it; a bin with none must hold 0.
            SeedHealthReport(HealthReportID.PartBin_ReportID, GetTableName((int)PreUpgradeTableNames.PartBin),
                !(from bin in Db.GetTable<TblPartBin>()
                  let allocs = Db.GetTable<TblPartAlloc>().Where(alloc => alloc.Company == bin.Company && alloc.BinNum == bin.BinNum && alloc.DimCode == bin.DimCode
                      && alloc.LotNum == bin.LotNum && alloc.PartNum == bin.PartNum && alloc.WarehouseCode == bin.WarehouseCode)
                  let allocated = allocs.Sum(alloc => (decimal?)alloc.AllocatedQty) ?? 0
                  where bin.AllocatedQty != allocated
                      || bin.JobAllocatedQty + bin.SalesAllocatedQty + bin.TFOrdAllocatedQty != allocated
                      || bin.JobPickingQty + bin.SalesPickingQty + bin.TFOrdPickingQty != (allocs.Sum(alloc => (decimal?)alloc.PickingQty) ?? 0)
                      || bin.JobPickedQty + bin.SalesPickedQty + bin.TFOrdPickedQty != (allocs.Sum(alloc => (decimal?)alloc.PickedQty) ?? 0)
                  select bin).Any(),
                HealthReportID.PartBin_Desc);

            // The HealthReport property is given this instance's list. It holds one report per
            // SeedHealthReport call above, 26 in all, in call order.
            return new HealthData { HealthReport = healthReports };
        }

        #region [Health Checks Table Name]
        /// <summary>
        /// Each mapping class names its table under the Erp schema. A bare Column attribute maps a
        /// property to the column with the same name, so renaming a property changes the column the
        /// queries read.
        /// </summary>
        [Table(Name = "Erp.CheckHed")]
        public class TblCheckHed
        {
            [Column]
            public bool ClearedCheck { get; set; }
            [Column]
            public decimal? BankTotalAmt { get; set; }
            [Column]
            public decimal CheckAmt { get; set; }
            [Column]
            public DateTime? ClearedDate { get; set; }
        }
        /// <summary>
        /// Currency rows are read only inside the FAsset check, through Company, BaseCurr and
        /// CurrencyCode.
        /// </summary>
        [Table(Name = "Erp.Currency")]
        public class TblCurrency
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public bool BaseCurr { get; set; }
            [Column]
            public byte[] SysRevID { get; set; }
            [Column]
            public string CurrencyCode { get; set; }
        }
        [Table(Name = "Erp.FAsset")]
        public class TblFAsset
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string CurrencyCode { get; set; }
        }
        /// <summary>
        /// The class name differs from the mapped table Erp.FiscalYr. The report for this check
        /// takes its table name from the enum member FiscalYr, not from this class.
        /// </summary>
        [Table(Name = "Erp.FiscalYr")]
        public class TblFiscalYear
        {
            [Column]
            public int? FiscalYear { get; set; }
            [Column]
            public string Company { get; set; }
        }
        [Table(Name = "Erp.GLPeriodBal")]
        public class TblGLPeriodBal
        {
            [Column]
            public string BalanceAcct { get; set; }
            [Column]
            public string Company { get; set; }
        }
        [Table(Name = "Erp.InvcDtl")]
        public class TblInvcDtl
        {
            [Column]
            public string ProdCode { get; set; }
            [Column]
            public string Company { get; set; }
        }
        [Table(Name = "Erp.ProdGrup")]
        public class TblProdGrup
        {
            [Column]
            public string ProdCode { get; set; }
            [Column]
            public string Company { get; set; }
        }
        /// <summary>
        /// JobHead is used both as its own checked table and as the lookup target in the PartDtl
        /// JobNum check, through Company and JobNum.
        /// </summary>
        [Table(Name = "Erp.JobHead")]
        public class TblJobHead
        {
            [Column]
            public bool JobClosed { get; set; }
            [Column]
            public bool WIPCleared { get; set; }
            [Column]
            public string Company { get; set; }
            [Column]
            public string JobNum { get; set; }
        }
        [Table(Name = "Erp.JobMtl")]
        public class TblJobMtl
        {
            [Column]
            public string IUM { get; set; }
            [Column]
            public string BaseUOM { get; set; }
            [Column]
            public string Company { get; set; }
        }
        [Table(Name = "Erp.OrderDtl")]
        public class TblOrderDtl
        {
            [Column]
            public string IUM { get; set; }
            [Column]
            public string SalesUM { get; set; }
            [Column]
            public string Company { get; set; }
        }
        /// <summary>
        /// Part is both a checked table, through PartNum, and the lookup target for the PartCOPart
        /// and PartQty checks, through Company, PartNum, IUM and PartDescription.
        /// </summary>
        [Table(Name = "Erp.Part")]
        public class TblPart
        {
            [Column]
            public string PartNum { get; set; }
            [Column]
            public string PartDescription { get; set; }
            [Column]
            public string Company { get; set; }
            [Column]
            public string IUM { get; set; }
            [Column]
            public byte[] SysRevID { get; set; }
        }
        [Table(Name = "Erp.PartCOPart")]
        public class TblPartCOPart
        {
            [Column]
            public string PartNum { get; set; }
            [Column]
            public string PartDescription { get; set; }
            [Column]
            public string Company { get; set; }
            [Column]
            public string IUM { get; set; }
            [Column]
            public byte[] SysRevID { get; set; }
        }
        /// <summary>
        /// The nine per-demand quantity columns are grouped in threes by the PartBin check. Job,
        /// sales and transfer allocated quantities are summed and compared with the allocation
        /// total, and likewise for picking and picked.
        /// </summary>
        [Table(Name = "Erp.PartBin")]
        public class TblPartBin
        {
            [Column]
            public decimal AllocatedQty { get; set; }
            [Column]
            public decimal JobAllocatedQty { get; set; }
            [Column]
            public decimal JobPickedQty { get; set; }
            [Column]
            public decimal JobPickingQty { get; set; }
            [Column]
            public decimal SalesAllocatedQty { get; set; }
            [Column]
            public decimal SalesPickedQty { get; set; }
            [Column]
            public decimal SalesPickingQty { get; set; }
            [Column]
            public decimal TFOrdAllocatedQty { get; set; }
            [Column]
            public decimal TFOrdPickedQty { get; set; }
            [Column]
            public decimal TFOrdPickingQty { get; set; }
            [Column]
            public string Company { get; set; }
            [Column]
            public string BinNum { get; set; }
            [Column]
            public string DimCode { get; set; }
            [Column]
            public string LotNum { get; set; }
            [Column]
            public string PartNum { get; set; }
            [Column]
            public string WarehouseCode { get; set; }
            [Column]
            public Guid SysRowID { get; set; }
        }
        /// <summary>
        /// Allocation rows are summed per bin over AllocatedQty, PickingQty and PickedQty. All six
        /// key properties must keep their names for the join in the PartBin check.
        /// </summary>
        [Table(Name = "Erp.PartAlloc")]
        public class TblPartAlloc
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string BinNum { get; set; }
            [Column]
            public string DimCode { get; set; }
            [Column]
            public string LotNum { get; set; }
            [Column]
            public string PartNum { get; set; }
            [Column]
            public string WarehouseCode { get; set; }
            [Column]
            public string DemandType { get; set; }
            [Column]
            public Guid SysRowID { get; set; }
            [Column]
            public decimal AllocatedQty { get; set; }
            [Column]
            public decimal PickingQty { get; set; }
            [Column]
            public decimal PickedQty { get; set; }
        }
        /// <summary>
        /// Four checks read PartDtl, each testing one reference from it: job, order release, PO
        /// header and transfer order line.
        /// </summary>
        [Table(Name = "Erp.PartDtl")]
        public class TblPartDtl
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public int OrderNum { get; set; }
            [Column]
            public int OrderLine { get; set; }
            [Column]
            public int OrderRelNum { get; set; }
            [Column]
            public int PONum { get; set; }
            [Column]
            public string TFLineNum { get; set; }
            [Column]
            public int TFOrdLine { get; set; }
            [Column]
            public string JobNum { get; set; }
            [Column]
            public string SourceFile { get; set; }
        }
        [Table(Name = "Erp.OrderRel")]
        public class TblOrderRel
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public int OrderNum { get; set; }
            [Column]
            public int OrderLine { get; set; }
            [Column]
            public int OrderRelNum { get; set; }
        }
        [Table(Name = "Erp.TFOrdDtl")]
        public class TblTFOrdDtl
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string TFLineNum { get; set; }
            [Column]
            public int TFOrdLine { get; set; }
            [Column]
            public bool OpenLine { get; set; }
        }
        [Table(Name = "Erp.PartQty")]
        public class TblPartQty
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string PartNum { get; set; }
        }
        [Table(Name = "Erp.PartTran")]
        public class TblPartTran
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string PartNum { get; set; }
            [Column]
            public DateTime? Sysdate { get; set; }
            [Column]
            public DateTime? TranDate { get; set; }
            [Column]
            public string TranType { get; set; }
        }
        [Table(Name = "Erp.PartWhse")]
        public class TblPartWhse
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string KBCode { get; set; }
            [Column]
            public decimal OnHandQty { get; set; }
            [Column]
            public decimal AllocatedQty { get; set; }
            [Column]
            public string WarehouseCode { get; set; }
        }
        [Table(Name = "Erp.PlantTran")]
        public class TblPlantTran
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string TranType { get; set; }
            [Column]
            public int TFOrdLine { get; set; }
            [Column]
            public string TFOrdNum { get; set; }
            [Column]
            public string PackNum { get; set; }
            [Column]
            public string PartNum { get; set; }
        }
        [Table(Name = "Erp.TFShipDtl")]
        public class TblTFShipDtl
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public int TFOrdLine { get; set; }
            [Column]
            public string TFOrdNum { get; set; }
            [Column]
            public string PackNum { get; set; }
            [Column]
            public string PartNum { get; set; }
        }
        /// <summary>
        /// RcvDtl and RcvHead share the four columns Company, PackSlip, PurPoint and VendorNum. The
        /// two receipt checks that look up a header join on these.
        /// </summary>
        [Table(Name = "Erp.RcvDtl")]
        public class TblRcvDtl
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public int PONum { get; set; }
            [Column]
            public string POType { get; set; }
            [Column]
            public byte[] SysRevID { get; set; }
            [Column]
            public DateTime? ReceiptDate { get; set; }
            [Column]
            public string PackSlip { get; set; }
            [Column]
            public string PurPoint { get; set; }
            [Column]
            public int VendorNum { get; set; }
        }
        [Table(Name = "Erp.POHeader")]
        public class TblPOHeader
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string POType { get; set; }
            [Column]
            public int PONum { get; set; }
        }
        [Table(Name = "Erp.RcvHead")]
        public class TblRcvHead
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public DateTime? ReceiptDate { get; set; }
            [Column]
            public string PackSlip { get; set; }
            [Column]
            public string PurPoint { get; set; }
            [Column]
            public int VendorNum { get; set; }
            [Column]
            public string POType { get; set; }
            [Column]
            public int PONum { get; set; }
        }
        [Table(Name = "Erp.UOMConv")]
        public class TblUOMConv
        {
            [Column]
            public string Company { get; set; }
            [Column]
            public string UOMCode { get; set; }
        }
        /// <summary>
        /// Company is mapped here as a plain string, so Contains in the whitespace check applies to
        /// the raw stored ID.
        /// </summary>
        [Table(Name = "Erp.Company")]
        public class TblCompany
        {
            [Column]
            public string Company { get; set; }
        }
        #endregion

        #region "Seed Field"
        /// <summary>
        /// The member names double as the table names shown in reports, through GetTableName.
        /// Values follow declaration order from 0. Run casts members rather than writing numbers,
        /// so inserting or reordering members leaves the names it gets unchanged, although the
        /// numbers shift.
        /// </summary>
        public enum PreUpgradeTableNames
        {
            CheckHed,
            FiscalYr,
            GLPeriodBal,
            InvcDtl,
            JobHead,
            JobMtl,
            Part,
            PartCOPart,
            PartDtl,
            PartQty,
            PartTran,
            PartWhse,
            PlantTran,
            RcvDtl,
            RcvHead,
            UOMConv,
            Company,
            PartBin,
            FAsset,
            OrderDtl
        }
        /// <summary>
        /// Constants come in pairs: the ReportID text becomes the report's id and the Desc text its
        /// Description. They are passed as plain strings; nothing in this class parses or executes
        /// the statements they describe, and Run only queries.
        /// </summary>
        public static class HealthReportID
        {
            public const string CheckHed_ClearedCheck_ReportID = "Update checkhed where clearedcheck = true and cleareddate null set clearedcheck to false";
            public const string CheckHed_ClearedCheck_Desc = "Search checkhed based on Company using primary key where company is Company.company. Filter by clearedcheck = true and cleareddate null.  Update checkhed and set clearedcheck to false.";

            public const string CheckHed_BankTotalAmt_ReportID = "Update CheckHed where banktotalamt null set BankTotalAmt to CheckHed.CheckAmt";
            public const string CheckHed_BankTotalAmt_Desc = "Search CheckHed based on Company using primary key where company is Company.company.  Filter by banktotalamt null. Update CheckHed and set BankTotalAmt to CheckHed.CheckAmt.";

            public const string FAsset_CurrencyCode_ReportID = "Update fasset set CurrencyCode to currency.currencycode";
            public const string FAsset_CurrencyCode_Desc = "Search fasset based on Company using primary key where company is Company.company.  Search currency for fasset.company and currency.basecurr = true. If currency is available then update fasset and set urrencyCode to currency.currency.";

            public const string FiscalYr_FiscalYear_ReportID = "Delete fiscalyr where fiscalyear = 0";
            public const string FiscalYr_FiscalYear_Desc = "Search fiscalyr based on Company using primary key where company is Company.company.  Filter by fiscalyear = 0.";

            public const string GLPeriodBal_BalanceAcct_ReportID = "Delete glperiodbal where balanceacct = ''";
            public const string GLPeriodBal_BalanceAcct_Desc = "Search glperiodbal based on Company using primary key where company is Company.company.  Filter by balanceacct = ''.";

            public const string InvcDtl_ProdCode_ReportID = "Update InvcDtl where prodcode <> \"\" set prodcode to \"\"";
            public const string InvcDtl_ProdCode_Desc = "InvcDtl based on Company using primary key where company is Company.company.  Filter by prodcode <> \"\".  If ProdGrup is not available then update InvcDtl and set prodcode to \"\".";

            public const string JobHead_JobClosed_ReportID = "Update jobhead where jobclosed = false set wipcleared to false";
            public const string JobHead_JobClosed_Desc = "Search jobhead based on Company using primary key where company is Company.company.  Filter by jobclosed = false.  Update jobhead and set wipcleared to false.";

            public const string JobMtl_IUM_ReportID = "Update JobMtl where ium null and baseuom null";
            public const string JobMtl_IUM_Desc = "Search JobMtl based on Company using primary key where company is Company.company.  Filter by ium = \"\" or BaseUOM = \"\". update JobMtl and set baseuom to script value and ium to script value.";

            public const string OrderDtl_IUM_ReportID = "Update Orderdtl where ium = \"\" or SalesUM = \"\"";
            public const string OrderDtl_IUM_Desc = "Search Orderdtl based on Company using primary key where company is Company.company.  Filter by ium = \"\" or SalesUM = \"\".  Update Orderdtl and set ium to script value and salesum to script value.";

            public const string Part_PartNum_ReportID = "Update Part set partnum to script value";
            public const string Part_PartNum_Desc = "Search Part based on Company using primary key where company is Company.company.  Filter by partnum <> \"\". update Part and set partnum to script value.";

            public const string PartCOPart_PartNum_ReportID = "Update PartCOPart where ium <> part.ium or partdescription = part.partdescription set ium to part.ium and partdescription to part.partdescription";
            public const string PartCOPart_PartNum_Desc = "Search PartCOPart based on Part using primary key where company is Part.company and partnum is Part.partnum.  Filter by ium <> part.ium or partdescription <> part.partdescription.  Update PartCOPart and set ium to part.ium and partdescription";

            public const string PartDtl_JobNum_ReportID = "Delete partdtl if not found on JobHead where jobnum <> \"\" or (sourcefile = \"JH \" and jobnum = \"\")";
            public const string PartDtl_JobNum_Desc = "Search partdtl based on Company using primary key where company is Company.company.  Filter by jobnum <> \"\" or (sourcefile = \"JH\" and jobnum = \"\").  Search jobhead for partdtl.company and partdtl.jobnum. If not found then delete partdtl.";

            public const string PartDtl_OrderNum_ReportID = "Delete partdtl if not found on orderrel where ordernum > 0";
            public const string PartDtl_OrderNum_Desc = "Search partdtl based on Company using primary key where company is Company.company.  Filter by ordernum > 0.  Search orderrel for partdtl.company, partdtl.ordernum, partdtl.orderline and partdtl.orderrelnum. If not found then delete partdtl";

            public const string PartDtl_PONum_ReportID = "Delete partdtl if not found on POHeader where ponum > 0";
            public const string PartDtl_PONum_Desc = "Search partdtl based on Company using primary key where company is Company.company.  Filter by ponum > 0.  Search POHeader for partdtl.company and partdtl.ponum. If not found then delete partdtl.";

            public const string PartDtl_TFLineNum_ReportID = "Delete partdtl if not found on tforddtl where tfordline <> 0";
            public const string PartDtl_TFLineNum_Desc = "Search partdtl based on Company using primary key where company is Company.company.  Filter by tfordline <> 0.  Search tforddtl for partdtl.company, partdtl.tfordnum, partdtl.tfordline and tforddtl.openline = true. If not found then partdtl.";

            public const string PartQty_PartNum_ReportID = "Delete partqty if not found on part";
            public const string PartQty_PartNum_Desc = "Search partqty based on Company using primary key where company is Company.company.  Search part for partqty.company and partqty.partnum. If not found then delete partqty.";

            public const string PartTran_TranDate_ReportID = "Update parttran where trandate null set trandate to parttran.sysdate";
            public const string PartTran_TranDate_Desc = "Search parttran based on Company using primary key where company is Company.company.  Filter by trandate null.  Update parttran and set trandate to parttran.sysdate.";

            public const string PartWhse_KBCode_ReportID = "Update partwhse where KBCode null set KBCode to \"\"";
            public const string PartWhse_KBCode_Desc = "Search partwhse based on Company using primary key where company is Company.company.  Filter by KBCode null.  Update partwhse and set KBCode to \"\".";

            public const string PartWhse_WarehouseCode_ReportID = "Delete partwhse where warehousecode = \"\" and onhandqty = 0";
            public const string PartWhse_WarehouseCode_Desc = "Search partwhse based on Company using primary key where company is Company.company.  Filter by warehousecode = \"\", onhandqty = 0 and allocatedqty = 0.";

            public const string PlantTran_TranType_ReportID = "Delete planttran if not found on TFShipDtl where trantype = \"TO\"";
            public const string PlantTran_TranType_Desc = "Search planttran based on Company using primary key where company is Company.company.  Filter by trantype = \"TO\".  Search TFShipDtl for planttran.company, planttran.packnum, planttran.partnum, planttran.tfordline, planttran.tfline";

            public const string RcvDtl_PONum_ReportID = "Update rcvdtl set potype to rcvhead.potype";
            public const string RcvDtl_PONum_Desc = "Search rcvdtl based on company using primary key where company is company.company.  Update rcvdtl and set potype to script value.";

            public const string RcvHead_PONum_ReportID = "Update rcvhead set potype to poheader.ponum";
            public const string RcvHead_PONum_Desc = "Search rcvhead based on company using primary key where company is company.company. update rcvhead and set potype to script value.";

            public const string RcvDtl_ReceiptDate_ReportID = "Update rcvdtl where receiptdate is null set ReceiptDate to rcvhead.receiptdate";
            public const string RcvDtl_ReceiptDate_Desc = "Search rcvdtl based on rcvhead using primary key where company is rcvhead.company, packslip is rcvhead.packslip, purpoint is rcvhead.purpoint and vendornum is rcvhead.vendornum.  Filter by ReceiptDate null.  Update rcvdtl and set re";

            public const string UOMConv_UOMCode_ReportID = "Delete uomconv where uomcode null";
            public const string UOMConv_UOMCode_Desc = "Search uomconv based on Company using primary key where company is Company.company.  Filter by uomcode null.";

            /// <summary>
            /// This pair is the only one whose id names a condition rather than a corrective
            /// statement.
            /// </summary>
            public const string Company_ReportID = "Company ID whitespace";
            public const string Company_Desc = "Company ID contains at least one whitespace.";

            public const string PartBin_ReportID = "Update partbin set allocatedqty to script value, joballocatedqty to script value, jobpickedqty to script value, jobpickingqty to script value, salesallocatedqty to script value, salespickedqty to script value, salespicking";
            public const string PartBin_Desc = "Search partbin based on Company using primary key where company is Company.company.  Search partalloc for partbin.binnum, partbin.company, partbin.dimcode, partbin.lotnum, partbin.partnum and partbin.warehousecode.  Update partbin";

        }
        /// <summary>
        /// Builds one report from the given values and appends it to healthReports. It must be the
        /// only code that adds to the list for CheckIDs to stay sequential. Calling Run a second
        /// time on the same instance keeps appending, so the new reports start at CheckID 27.
        /// </summary>
        public void SeedHealthReport(string healthReportID, string tableName, bool pass, string description)
        {
            HealthReport report = new HealthReport();

            // The first report gets 1, and each later one gets the current maximum plus 1. For
            // example, after reports 1, 2 and 3, the next gets 4. Count is checked first because
            // Max throws on an empty list.
            report.CheckID = (healthReports.Count == 0) ? 1 : healthReports.Max(health => health.CheckID) + 1;
            report.id = healthReportID;
            report.TableName = tableName;
            report.Pass = pass;
            report.Description = description;

            healthReports.Add(report);
        }
        /// <summary>
        /// Every call in Run passes a cast PreUpgradeTableNames member, so the lookup always finds
        /// a name there.
        /// </summary>
        public string GetTableName(int tableNumber)
        {
            // tableNumber is read as the numeric value of a PreUpgradeTableNames member, so 0 gives
            // "CheckHed" and 19 gives "OrderDtl". Enum.GetName returns null for a value with no
            // member, such as 20 or -1, and the ToString call then throws NullReferenceException.
            return Enum.GetName(typeof(PreUpgradeTableNames), tableNumber).ToString();
        }
        #endregion
    }
}
