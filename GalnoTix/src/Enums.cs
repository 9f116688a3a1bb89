namespace GalnoTix
{
    // Ids the screens compare with stock_tran_tbl.entity, ledger_tran_tbl.entity_type_id and the
    // status columns. Values are the literal ids the code writes elsewhere: the stock entities are
    // the cases 1-14 of UCProfitReport's switch and the CreateStock/UpdateStock calls, the ledger
    // entities the first argument of each screen's InsertLedgerList/LedgerEntry calls.

    // Stock entity of the document a stock row belongs to.
    public enum EntityEnum { stock_tran_main_tbl = 1, sales_tran_main_tbl, DC_tran_main_tbl, SR_tran_main_tbl, cash_sales_tran_main_tbl, wholesales_tran_main_tbl, wholesales1_tran_main_tbl, SDC_tran_main_tbl, PR_tran_main_tbl, stock_transfer_tran_main_tbl, stock_transfer_tran_main_forprint_tbl, unit_convert_tran_main_tbl, unit_convert_tran_main_forprint_tbl, dispose_tran_main_tbl }
    public enum stock_entity { purchase = 1, sales, dc, sr, cashsales, wholecashsales, wholesales, sdc, pr, stocktransfer, stocktransferagainstnote, unitconvert, unitconvertagainstnote, stock_disposal }
    public static class ControlEntities
    {
        public enum EntryCode { Purchase = 1, Sales, DeliveryChallan, SalesReturn, CashSales, WholeSalersCashSales, WholeSales, ServiceDeliveryChallan, PurchaseReturn, StockTransferByDefault, StockRecieveByDefault, StockIssueByDefault, StockReceiptByDefault, Disposal }
    }

    // Ledger entity (ledger_entity_type_tbl id) of a posting; the stock rows of a purchase and of a
    // whole sale carry the same ids (1, 7).
    public enum PurchaseEntities { Purchase = 1 }
    public enum SaleEntities { Sale = 4, SaleReturn = 6, WholeSale = 7, CashSale = 8, WCashSale = 9 }
    public enum PurchaseRetuenEntities { PurchaseReturn = 19 }
    public enum TransactionType { Purchase = 1 }
    public enum EntityTypeEnum { Cash_Sales = 8 }
    public enum Entity_Types { Purchase_Return = 19 }
    public enum tbl_acc_entity_type { wholesale = 7 }
    public enum TranEntityEnum { receipt = 10 }
    public enum EnumPetty_cash_CR_DR { petty_cash_DR = 18 }
    public static class enums
    {
        public enum ledger_entity_type_list { TRAN_ENTITY_SALARY_SLIP = 20 }
    }

    // stock_tran_tbl.status: 1 stock in, 2 stock out.
    public enum SaleType { SaleInvoice = 1, PurchaseReturn = 2 }
    // cust_supp_type of a party: 1 unregistered, as the B2BUR and CDNUR reports filter.
    public enum CustSupp { Customer = 1 }
    // Line status: a saved line has 1, a line still being entered 0.
    public static class MyCustomStatus
    {
        public enum BillData { Save = 1 }
    }
    // journal_tran_tbl.status as UCJournalTran writes it.
    public enum Status { Debit = 1, Credit = 2 }
}
