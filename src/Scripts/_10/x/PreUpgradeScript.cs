/*
 * Counts, per company, the rows left in nine ERP tables that are reported as unposted work, and
 * returns them as one flat list of PreUpgrade rows. Run issues one grouped LINQ to SQL query per
 * table through Db.GetTable. Each query counts rows by Company and is materialized with ToList.
 * Its results are then appended as rows labeled with the current itemName. Seven tables are
 * counted in full; the bank reconciliation table filters on Posted and the consolidation table on
 * GenStatus. The nested Tbl classes map only the columns those queries read, which is all LINQ to
 * SQL needs to translate them.
 */
using Brironix.ERPAnalyser.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Brironix.ERPAnalyser.Schema;
using System.Data.Linq.Mapping;

namespace Brironix.ERPAnalyser.Probe.Scripts._10.x
{
    /// <summary>
    /// Run must return a PreUpgradeData because of the generic base type, and Db, used by every
    /// query below, is not declared here, so it comes from the ProbeScript base class.
    /// </summary>
    [ProbeScript("PreUpgrade")]
    public class PreUpgradeScript : ProbeScript<PreUpgradeData>
    {
        /// <summary>
        /// The nine blocks run in a fixed sequence, so the list holds all invoice-group rows first
        /// and consolidation rows last; within a block, company order is whatever the database
        /// returns, since no query sorts.
        /// </summary>
        public override PreUpgradeData Run()
        {
            // Shared across every block; when all nine tables are empty it stays empty and an
            // empty list, not null, is returned.
            var list = new List<PreUpgrade>();

            // itemName is reassigned before each block and copied into every row that block adds,
            // so each row carries the label current at the time it was built.
            var itemName = "Unposted AR Invoice Groups";
            // The group-by becomes a SQL GROUP BY. For example, three rows for company A and one
            // for company B yield two PreUpgrade rows with counts 3 and 1. A company with no rows
            // in this table gets no row here at all, rather than a zero.
            foreach (var item in (from invoice in Db.GetTable<TblInvcGrp>()
                                  group invoice by invoice.Company into companyGroup
                                  select new
                                  {
                                      // The count is computed per group inside the query, so
                                      // individual table rows are never loaded into memory.
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                // Each row is filled field by field from the anonymous result: the grouping key
                // becomes Company and the group size becomes RecordCount.
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted AR Cash Receipt Groups";
            foreach (var item in (from cash in Db.GetTable<TblCashGrp>()
                                  group cash by cash.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted AP Invoice Groups";
            foreach (var item in (from invGrp in Db.GetTable<TblAPInvGrp>()
                                  group invGrp by invGrp.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted AP Payment Groups";
            foreach (var item in (from apChkGrp in Db.GetTable<TblAPChkGrp>()
                                  group apChkGrp by apChkGrp.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            // This block and the consolidation block are the only ones that filter; in the other
            // seven tables every row is counted, whatever its state.
            itemName = "Unposted Bank Reconciliation Statements";
            // Only statements whose Posted column is false are grouped; posted statements never
            // reach the count.
            foreach (var item in (from cash in Db.GetTable<TblCashBHed>()
                                  where cash.Posted == false
                                  group cash by cash.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted GL Journal Groups";
            foreach (var item in (from glJrnGrp in Db.GetTable<TblGLJrnGrp>()
                                  group glJrnGrp by glJrnGrp.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted Payroll Check Group";
            foreach (var item in (from prChkGrp in Db.GetTable<TblPRChkGrp>()
                                  group prChkGrp by prChkGrp.Company into companyGroup                                 
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted Review Journals";
            foreach (var item in (from jrnl in Db.GetTable<TblRvJrn>()                                  
                                  group jrnl by jrnl.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }

            itemName = "Unposted Multi-Company Consolidations";
            // Any status other than "P" counts, including null, which SQL's != alone would drop.
            foreach (var item in (from gen in Db.GetTable<TblConsTgtGen>()
                                  where gen.GenStatus != "P" || gen.GenStatus == null
                                  group gen by gen.Company into companyGroup
                                  select new
                                  {
                                      Count = companyGroup.Count(),
                                      Company = companyGroup.Key
                                  }).ToList())
            {
                var pu = new PreUpgrade();
                pu.Company = item.Company;
                pu.Name = itemName;
                pu.RecordCount = item.Count;

                list.Add(pu);
            }


            // The list is handed over as is, in the order the blocks appended to it.
            return new PreUpgradeData
            {
                PreUpgrade = list
            };
        }

        /// <summary>
        /// Each mapping class names a schema-qualified table and maps only Company, because the
        /// query for that table reads nothing else.
        /// </summary>
        [Table(Name = "Erp.InvcGrp")]
        public class TblInvcGrp
        {
            /// <summary>
            /// Company is the grouping key in every query; as a string it can hold null, and SQL
            /// groups all null companies together into one row whose Company is null.
            /// </summary>
            [Column]
            public string Company { get; set; }
        }

        [Table(Name = "Erp.CashGrp")]
        public class TblCashGrp
        {
            [Column]
            public string Company { get; set; }
        }

        [Table(Name = "Erp.APInvGrp")]
        public class TblAPInvGrp
        {
            [Column]
            public string Company { get; set; }
        }

        [Table(Name = "Erp.APChkGrp")]
        public class TblAPChkGrp
        {
            [Column]
            public string Company { get; set; }
        }

        /// <summary>
        /// Bank reconciliation headers, the one table here mapped with a Posted flag.
        /// </summary>
        [Table(Name = "Erp.CashBHed")]
        public class TblCashBHed
        {
            [Column]
            public string Company { get; set; }
            /// <summary>
            /// Posted is read only in the where clause, which is translated to SQL, so no
            /// TblCashBHed object is ever built from a row.
            /// </summary>
            [Column]
            public bool Posted { get; set; }
        }

        [Table(Name = "Erp.GLJrnGrp")]
        public class TblGLJrnGrp
        {
            [Column]
            public string Company { get; set; }
        }

        [Table(Name = "Erp.PRChkGrp")]
        public class TblPRChkGrp 
        {
            [Column]
            public string Company { get; set; }
        }

        [Table(Name = "Erp.RvJrn")]
        public class TblRvJrn
        {
            [Column]
            public string Company { get; set; }
        }

        /// <summary>
        /// Consolidation generation rows, filtered by status instead of a posted flag.
        /// </summary>
        [Table(Name = "Erp.ConsTgtGen")]
        public class TblConsTgtGen
        {
            [Column]
            public string Company { get; set; }
            /// <summary>
            /// GenStatus is a nullable string, which is why the query above tests for null
            /// explicitly alongside the not-equal comparison.
            /// </summary>
            [Column]
            public string GenStatus { get; set; }
        }
    }
}
