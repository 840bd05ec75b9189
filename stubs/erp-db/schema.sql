-- Stands in for the ERP's SQL Server database: the tables and columns that the probe scripts map,
-- for MariaDB started with --sql-mode=MSSQL (see start).
CREATE DATABASE IF NOT EXISTS Erp;
USE Erp;

-- PreUpgradeScript
CREATE TABLE InvcGrp (Company varchar(50) NULL);
CREATE TABLE CashGrp (Company varchar(50) NULL);
CREATE TABLE APInvGrp (Company varchar(50) NULL);
CREATE TABLE APChkGrp (Company varchar(50) NULL);
CREATE TABLE CashBHed (Company varchar(50) NULL, Posted boolean NOT NULL);
CREATE TABLE GLJrnGrp (Company varchar(50) NULL);
CREATE TABLE PRChkGrp (Company varchar(50) NULL);
CREATE TABLE RvJrn (Company varchar(50) NULL);
CREATE TABLE ConsTgtGen (Company varchar(50) NULL, GenStatus varchar(50) NULL);

-- HealthChecksScript
CREATE TABLE CheckHed (ClearedCheck boolean NOT NULL, BankTotalAmt decimal(22,8) NULL,
    CheckAmt decimal(22,8) NOT NULL, ClearedDate datetime NULL);
CREATE TABLE Currency (Company varchar(50) NULL, BaseCurr boolean NOT NULL, SysRevID varbinary(8) NULL,
    CurrencyCode varchar(50) NULL);
CREATE TABLE FAsset (Company varchar(50) NULL, CurrencyCode varchar(50) NULL);
CREATE TABLE FiscalYr (FiscalYear int NULL, Company varchar(50) NULL);
CREATE TABLE GLPeriodBal (BalanceAcct varchar(200) NULL, Company varchar(50) NULL);
CREATE TABLE InvcDtl (ProdCode varchar(50) NULL, Company varchar(50) NULL);
CREATE TABLE ProdGrup (ProdCode varchar(50) NULL, Company varchar(50) NULL);
CREATE TABLE JobHead (JobClosed boolean NOT NULL, WIPCleared boolean NOT NULL, Company varchar(50) NULL,
    JobNum varchar(50) NULL);
CREATE TABLE JobMtl (IUM varchar(50) NULL, BaseUOM varchar(50) NULL, Company varchar(50) NULL);
CREATE TABLE OrderDtl (IUM varchar(50) NULL, SalesUM varchar(50) NULL, Company varchar(50) NULL);
CREATE TABLE Part (PartNum varchar(50) NULL, PartDescription varchar(1000) NULL, Company varchar(50) NULL,
    IUM varchar(50) NULL, SysRevID varbinary(8) NULL);
CREATE TABLE PartCOPart (PartNum varchar(50) NULL, PartDescription varchar(1000) NULL, Company varchar(50) NULL,
    IUM varchar(50) NULL, SysRevID varbinary(8) NULL);
CREATE TABLE PartBin (AllocatedQty decimal(22,8) NOT NULL, JobAllocatedQty decimal(22,8) NOT NULL,
    JobPickedQty decimal(22,8) NOT NULL, JobPickingQty decimal(22,8) NOT NULL,
    SalesAllocatedQty decimal(22,8) NOT NULL, SalesPickedQty decimal(22,8) NOT NULL,
    SalesPickingQty decimal(22,8) NOT NULL, TFOrdAllocatedQty decimal(22,8) NOT NULL,
    TFOrdPickedQty decimal(22,8) NOT NULL, TFOrdPickingQty decimal(22,8) NOT NULL,
    Company varchar(50) NULL, BinNum varchar(50) NULL, DimCode varchar(50) NULL, LotNum varchar(50) NULL,
    PartNum varchar(50) NULL, WarehouseCode varchar(50) NULL, SysRowID char(36) NOT NULL);
CREATE TABLE PartAlloc (Company varchar(50) NULL, BinNum varchar(50) NULL, DimCode varchar(50) NULL,
    LotNum varchar(50) NULL, PartNum varchar(50) NULL, WarehouseCode varchar(50) NULL,
    DemandType varchar(50) NULL, SysRowID char(36) NOT NULL, AllocatedQty decimal(22,8) NOT NULL,
    PickingQty decimal(22,8) NOT NULL, PickedQty decimal(22,8) NOT NULL);
CREATE TABLE PartDtl (Company varchar(50) NULL, OrderNum int NOT NULL, OrderLine int NOT NULL,
    OrderRelNum int NOT NULL, PONum int NOT NULL, TFLineNum varchar(50) NULL, TFOrdLine int NOT NULL,
    JobNum varchar(50) NULL, SourceFile varchar(50) NULL);
CREATE TABLE OrderRel (Company varchar(50) NULL, OrderNum int NOT NULL, OrderLine int NOT NULL,
    OrderRelNum int NOT NULL);
CREATE TABLE TFOrdDtl (Company varchar(50) NULL, TFLineNum varchar(50) NULL, TFOrdLine int NOT NULL,
    OpenLine boolean NOT NULL);
CREATE TABLE PartQty (Company varchar(50) NULL, PartNum varchar(50) NULL);
CREATE TABLE PartTran (Company varchar(50) NULL, PartNum varchar(50) NULL, Sysdate datetime NULL,
    TranDate datetime NULL, TranType varchar(50) NULL);
CREATE TABLE PartWhse (Company varchar(50) NULL, KBCode varchar(50) NULL, OnHandQty decimal(22,8) NOT NULL,
    AllocatedQty decimal(22,8) NOT NULL, WarehouseCode varchar(50) NULL);
CREATE TABLE PlantTran (Company varchar(50) NULL, TranType varchar(50) NULL, TFOrdLine int NOT NULL,
    TFOrdNum varchar(50) NULL, PackNum varchar(50) NULL, PartNum varchar(50) NULL);
CREATE TABLE TFShipDtl (Company varchar(50) NULL, TFOrdLine int NOT NULL, TFOrdNum varchar(50) NULL,
    PackNum varchar(50) NULL, PartNum varchar(50) NULL);
CREATE TABLE RcvDtl (Company varchar(50) NULL, PONum int NOT NULL, POType varchar(50) NULL,
    SysRevID varbinary(8) NULL, ReceiptDate datetime NULL, PackSlip varchar(50) NULL, PurPoint varchar(50) NULL,
    VendorNum int NOT NULL);
CREATE TABLE POHeader (Company varchar(50) NULL, POType varchar(50) NULL, PONum int NOT NULL);
CREATE TABLE RcvHead (Company varchar(50) NULL, ReceiptDate datetime NULL, PackSlip varchar(50) NULL,
    PurPoint varchar(50) NULL, VendorNum int NOT NULL, POType varchar(50) NULL, PONum int NOT NULL);
CREATE TABLE UOMConv (Company varchar(50) NULL, UOMCode varchar(50) NULL);
CREATE TABLE Company (Company varchar(50) NULL);
