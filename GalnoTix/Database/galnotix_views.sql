-- Views of the company database (galnotix_db.s3db); run after galnotix_db.sql.
-- Each view gives every column the name its entity class maps, including the names SQLite gives the
-- repeated columns of "SELECT a.*, b.*" (id:1, name:2 ...), written here as aliases.

CREATE VIEW vw_ac_account_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, gm.name AS ac_group_master_1, ar.name AS area_1
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_customer_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_Name, a.Bank_IFSC,
  a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark, a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac,
  a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment, a.Qualification, a.Designation, a.Department,
  a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No, a.Pan_No, a.Email,
  gm.name AS ac_group_master_1, ar.name AS area_1, a.insert_date, a.modify_date
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'customer';

CREATE VIEW vw_supplier_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.Opening_Balance, a.CRDR,
  a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_Name, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN,
  a.Gst_State_Code, a.Photo, a.Remark, a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth,
  a.Date_of_Join, a.Monthly_Basic_Payment, a.Qualification, a.Designation, a.Department, a.Contact_Person,
  a.creater_user_id, a.cust_supp_type, a.Adharcard_No, a.Pan_No, a.Email, gm.name AS ac_group_master_1,
  ar.name AS area_1, a.insert_date, a.modify_date
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'supplier';

CREATE VIEW vw_bank_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_Name, a.Bank_IFSC,
  a.GSTIN, a.Gst_State_Code, a.Photo, a.Remark, a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac,
  a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment, a.Qualification, a.Designation, a.Department,
  a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Email, gm.name AS ac_group_master_1, ar.name AS area_1,
  a.insert_date, a.modify_date
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'bank';

CREATE VIEW vw_bank_loan_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.insert_date,
  a.modify_date, gm.name AS ac_group_master_1, ar.name AS area_1
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'bankloan';

CREATE VIEW vw_employee_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, gm.name AS ac_group_master_1, ar.name AS area_1
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'employee';

CREATE VIEW vw_unsecured_loan_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, gm.name AS ac_group_master_1, ar.name AS area_1
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE a.Is_cust_supp_other = 'loan';

CREATE VIEW vw_expense_master AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, gm.name AS ac_group_master_1, ar.name AS area_1
FROM ac_master_tbl a LEFT JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
WHERE gm.nature_of_group = 2;

CREATE VIEW vw_item_master AS
SELECT i.id, i.Uid, i.Item_Code, i.Brand_Name, i.Name, i.Item_Description, i.Item_Type, ty.name AS Item_Type_1,
  i.Company_Name, co.name AS Company_Name_1, i.Packing_Size, i.Unit, i.Base_Unit, i.Base_Unit_Qty, i.MRP,
  i.Disc_in_Per, i.Vat_in_Per, i.HSN_ACS, i.CGST_in_per, i.SGST_in_per, i.IGST_in_per, i.Is_Tax_Exclude, i.Cess_in_per,
  i.Exp_in_Per, i.Exempted, i.Maintain_Stock, i.Reorder_Level_Stock, i.Credit_Sale_Rate, i.Cash_Sale_Rate,
  i.Wolesale_Credit_Sale_Rate, i.Wolesale_Cash_Sale_Rate, i.Colour, i.ItemSize, i.ModelNo, i.ac_type,
  i.creater_user_id, i.Pur_Rate
FROM item_master_tbl i LEFT JOIN item_type_master_tbl ty ON ty.id = i.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = i.Company_Name;

CREATE VIEW vw_stock_master AS
SELECT s.id, s.temp_id, s.item_master_id, s.qty, s.rate, s.godown, g.name AS godown_1, s.place, p.name AS place_1,
  s.batch_no, s.mfg_date, s.expiry_date, s.serial_no, s.imei_no, s.warranty_date, s.creater_user_id, s.insert_date,
  s.modify_date
FROM stock_master_tbl s LEFT JOIN godown_master_tbl g ON g.id = s.godown
  LEFT JOIN place_master_tbl p ON p.id = s.place;

CREATE VIEW vw_group_master AS
SELECT gm.id, gm.name, gm.ac_under, au.name AS ac_under_1
FROM ac_group_master_tbl gm LEFT JOIN ac_under_tbl au ON au.id = gm.ac_under;

CREATE VIEW vw_billing_config AS
SELECT b.id, b.name, b.type, b.abbr, b.bill_start_from_no, b.current_billing, b.status, b.insert_date, b.modify_date,
  b.current_wholesale_billing, b.current_cash_sales_billing, b.current_wcash_sales_billing,
  CASE b.type WHEN 0 THEN 'All' WHEN 1 THEN 'Sales' WHEN 2 THEN 'Whole Sales' WHEN 3 THEN 'Cash Sales' WHEN 4 THEN 'Whole Sales Cash' END AS VoucherType,
  b.year
FROM cs_billing_configration_tbl b;

CREATE VIEW vw_purchase_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.purchase_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.base_rate,
  t.Pur_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per,
  t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per,
  t.Cess_in_Amt, t.HSN_ACS, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.id AS "id:1", t.Uid AS "Uid:1",
  t.purchase_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.PO_master_id, t.PO_tran_id, t.QC_master_id, t.QC_tran_id, t.DC_master_id, t.DC_tran_id,
  t.stock_tran_id
FROM purchase_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_PO_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.PO_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP, t.Amount,
  t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.HSN_ACS, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.PO_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty
FROM PO_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_QC_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.QC_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP, t.Amount,
  t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.HSN_ACS, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.QC_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty
FROM QC_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_DC_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.DC_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP, t.Amount,
  t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total,
  t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.DC_master_id, t.Item_Code AS "Item_Code:1",
  t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1", t.Item_Description AS "Item_Description:1",
  t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1",
  t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1",
  t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1",
  t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1",
  t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.remaining_qty, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per,
  t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.PO_master_id, t.PO_tran_id, t.stock_tran_id
FROM DC_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_PR_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.PR_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP, t.Amount,
  t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total,
  t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.PR_master_id, t.Item_Code AS "Item_Code:1",
  t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1", t.Item_Description AS "Item_Description:1",
  t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1",
  t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1",
  t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1",
  t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1",
  t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.remaining_qty, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per,
  t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt
FROM PR_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_sales_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.sales_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate,
  t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.sales_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1",
  t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1",
  t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id, t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id,
  t.SDC_tran_id
FROM sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_SO_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.SO_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.SO_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per,
  t.Cess_in_Amt
FROM SO_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_SQC_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.SQC_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.SQC_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per,
  t.Cess_in_Amt
FROM SQC_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_SDC_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.SDC_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.SDC_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per,
  t.Cess_in_Amt, t.SO_master_id, t.SO_tran_id
FROM SDC_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_SR_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.SR_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid, t.Item_Code,
  br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name, t.Packing_Size,
  g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no, t.serial_no,
  t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.SR_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per,
  t.Cess_in_Amt, t.stock_tran_id
FROM SR_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_wholesales_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.wholesales_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit,
  t.Wolesale_Credit_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt,
  t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1",
  t.Uid AS "Uid:1", t.wholesales_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1",
  t.Name AS "Name:1", t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1",
  t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1",
  t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1",
  t.Wolesale_Credit_Sale_Rate AS "Wolesale_Credit_Sale_Rate:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1",
  t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1",
  t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id, t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id,
  t.SDC_tran_id
FROM wholesales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_cash_sales_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.cash_sales_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Cash_Sale_Rate,
  t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.cash_sales_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Cash_Sale_Rate AS "Cash_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.SO_master_id,
  t.SO_tran_id, t.SQC_master_id, t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt,
  t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id, t.SDC_tran_id
FROM cash_sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_wcash_sales_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.wcash_sales_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit,
  t.Wolesale_Cash_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt,
  t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1",
  t.Uid AS "Uid:1", t.wcash_sales_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1",
  t.Name AS "Name:1", t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1",
  t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1",
  t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1",
  t.Wolesale_Cash_Sale_Rate AS "Wolesale_Cash_Sale_Rate:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1",
  t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1",
  t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id, t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id,
  t.SDC_tran_id
FROM wcash_sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_itemwise_debitnote_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.itemwise_debitnote_master_id ORDER BY t.id) AS TEXT) AS Sr_No,
  t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate,
  t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1",
  t.itemwise_debitnote_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt
FROM itemwise_debitnote_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_itemwise_creditnote_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.itemwise_creditnote_master_id ORDER BY t.id) AS TEXT) AS Sr_No,
  t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Credit_Sale_Rate,
  t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer,
  t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1",
  t.itemwise_creditnote_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Credit_Sale_Rate AS "Credit_Sale_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty,
  t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt
FROM itemwise_creditnote_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_unit_convert_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.unit_convert_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.unit_convert_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty, t.HSN_ACS, t.CGST_in_per,
  t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.isFrom
FROM unit_convert_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_stock_transfer_tran AS
SELECT t.id, CAST(ROW_NUMBER() OVER (PARTITION BY t.stock_transfer_master_id ORDER BY t.id) AS TEXT) AS Sr_No, t.Uid,
  t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type, co.name AS Company_Name,
  t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO, t.SysBatchNo, t.imei_no,
  t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty, u.name AS Unit, t.Pur_Rate, t.MRP,
  t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt,
  t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1", t.Uid AS "Uid:1", t.stock_transfer_master_id,
  t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1",
  t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1",
  t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1",
  t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.remaining_qty, t.HSN_ACS, t.CGST_in_per,
  t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt
FROM stock_transfer_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

CREATE VIEW vw_purchse_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate
FROM purchase_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_PO_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM PO_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_QC_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM QC_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_DC_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM DC_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_PR_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM PR_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_sales_tran_main AS
SELECT m.id AS Id, bc.name AS Type, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate,
  m.account_id AS Account_Id, a.Name, COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address,
  m.total_amount AS TotalAmount, m.net_amount AS NetAmount, m.gross_amount AS GrossAmount, m.due_date AS DueDate,
  m.isPaid,
  CASE WHEN IFNULL(m.isPaid, 0) = 0 AND julianday(m.due_date) < julianday('now', 'localtime') THEN CAST(ROUND(julianday('now', 'localtime') - julianday(m.due_date)) AS INTEGER) ELSE 0 END AS Days,
  (SELECT r.rate FROM interest_rate_tbl r WHERE r.name = 'sale') AS Interest_Per,
  (SELECT l.interest FROM ledger_tran_tbl l WHERE l.account_id = m.account_id AND l.entity_type_id = 4 AND l.tran_main_id = m.id) AS Interest
FROM sales_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type;

CREATE VIEW vw_SO_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM SO_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_SQC_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM SQC_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_SDC_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM SDC_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_SR_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, m.status, m.remaining_qty
FROM SR_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_wholesales_tran_main AS
SELECT m.id AS Id, bc.name AS Type, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate,
  m.account_id AS Account_Id, a.Name, COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address,
  m.total_amount AS TotalAmount, m.net_amount AS NetAmount, m.gross_amount AS GrossAmount, m.due_date AS DueDate,
  m.isPaid,
  CASE WHEN IFNULL(m.isPaid, 0) = 0 AND julianday(m.due_date) < julianday('now', 'localtime') THEN CAST(ROUND(julianday('now', 'localtime') - julianday(m.due_date)) AS INTEGER) ELSE 0 END AS Days,
  (SELECT r.rate FROM interest_rate_tbl r WHERE r.name = 'wholesale') AS Interest_Per,
  (SELECT l.interest FROM ledger_tran_tbl l WHERE l.account_id = m.account_id AND l.entity_type_id = 7 AND l.tran_main_id = m.id) AS Interest
FROM wholesales_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type;

CREATE VIEW vw_cash_sales_tran_main AS
SELECT m.id AS Id, bc.name AS Type, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate,
  m.account_id AS Account_Id, a.Name, COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address,
  m.total_amount AS TotalAmount, m.net_amount AS NetAmount, m.gross_amount AS GrossAmount, m.due_date AS DueDate
FROM cash_sales_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type;

CREATE VIEW vw_wcash_sales_tran_main AS
SELECT m.id AS Id, bc.name AS Type, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate,
  m.account_id AS Account_Id, a.Name, COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address,
  m.total_amount AS TotalAmount, m.net_amount AS NetAmount, m.gross_amount AS GrossAmount, m.due_date AS DueDate
FROM wcash_sales_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type;

CREATE VIEW vw_itemwise_debitnote_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount
FROM itemwise_debitnote_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_itemwise_creditnote_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name,
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount
FROM itemwise_creditnote_tran_main_tbl m LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

CREATE VIEW vw_unit_convert_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.tr_date AS TrDate, CAST(f.Name AS TEXT) AS FromItemId, fi.Name AS FromItemName,
  CAST(o.Name AS TEXT) AS ToItemId, oi.Name AS ToItemName
FROM unit_convert_tran_main_tbl m
  LEFT JOIN unit_convert_tran_tbl f ON f.id = (SELECT MIN(id) FROM unit_convert_tran_tbl WHERE unit_convert_master_id = m.id AND isFrom = 1)
  LEFT JOIN item_master_tbl fi ON fi.id = f.Name
  LEFT JOIN unit_convert_tran_tbl o ON o.id = (SELECT MIN(id) FROM unit_convert_tran_tbl WHERE unit_convert_master_id = m.id AND IFNULL(isFrom, 0) <> 1)
  LEFT JOIN item_master_tbl oi ON oi.id = o.Name;

CREATE VIEW vw_stock_transfer_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.tr_date AS TrDate, g.name AS FromGodown, g1.name AS ToGodown,
  CAST(l.Name AS TEXT) AS ItemId, i.Name AS ItemName
FROM stock_transfer_tran_main_tbl m
  LEFT JOIN godown_master_tbl g ON g.id = m.godown_id
  LEFT JOIN godown_master_tbl g1 ON g1.id = m.godown_id1
  LEFT JOIN stock_transfer_tran_tbl l ON l.id = (SELECT MIN(id) FROM stock_transfer_tran_tbl WHERE stock_transfer_master_id = m.id)
  LEFT JOIN item_master_tbl i ON i.id = l.Name;

CREATE VIEW vw_receipt_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount, e.status AS Status,
  e.clearing_date AS ClearingDate, b.Name AS Bank
FROM receipt_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id
  LEFT JOIN ac_master_tbl b ON b.id = e.bank_account_id;

CREATE VIEW vw_payment_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount, e.status AS Status,
  e.clearing_date AS ClearingDate, b.Name AS Bank
FROM payment_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id
  LEFT JOIN ac_master_tbl b ON b.id = e.bank_account_id;

CREATE VIEW vw_expense_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount, e.status AS Status,
  e.clearing_date AS ClearingDate, b.Name AS Bank
FROM expense_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id
  LEFT JOIN ac_master_tbl b ON b.id = e.bank_account_id;

CREATE VIEW vw_bank_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount
FROM bank_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id;

CREATE VIEW vw_creditnote_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount
FROM creditnote_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id;

CREATE VIEW vw_debitnote_entry AS
SELECT e.id AS Id, e.tr_no AS TrNo, e.ref_no AS RefNo, e.iscash AS PaymentMode, e.tr_date AS TrDate,
  e.account_id AS Account_Id, a.Name, e.narration AS Narration, e.amount AS Amount
FROM debitnote_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id;

CREATE VIEW vw_journal_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, d.ac_id AS DebitAccountId,
  da.Name AS DebitAccountName, c.ac_id AS CreditAccountId, ca.Name AS CreditAccountName, m.debit_total AS TotalAmount
FROM journal_main_tbl m
  LEFT JOIN journal_tran_tbl d ON d.id = (SELECT MIN(id) FROM journal_tran_tbl WHERE journal_master_id = m.id AND status = 1)
  LEFT JOIN ac_master_tbl da ON da.id = d.ac_id
  LEFT JOIN journal_tran_tbl c ON c.id = (SELECT MIN(id) FROM journal_tran_tbl WHERE journal_master_id = m.id AND status = 2)
  LEFT JOIN ac_master_tbl ca ON ca.id = c.ac_id;

CREATE VIEW vw_journal_tran AS
SELECT CAST(t.id AS TEXT) AS id, t.ac_id AS AccountId, a.Name, t.amount, t.status
FROM journal_tran_tbl t LEFT JOIN ac_master_tbl a ON a.id = t.ac_id;

CREATE VIEW vw_petty_cash_tran_main AS
SELECT m.id AS Id, m.tr_no AS TrNo, m.tr_date AS TrDate,
  (SELECT group_concat(perticular, ', ') FROM petty_cash_tran_tbl WHERE petty_cash_main_id = m.id) AS Perticular,
  m.total_amount AS TotalAmount
FROM petty_cash_main_tbl m;

CREATE VIEW vw_petty_cash_tran AS
SELECT CAST(t.id AS TEXT) AS id, t.perticular, t.amount, t.status, t.insert_date, t.modified_date, t.modified_by,
  t.petty_cash_main_id
FROM petty_cash_tran_tbl t;

CREATE VIEW vw_salaryslips_main AS
SELECT s.id, a.Name AS EmployeeName, s.month, s.year, s.total_earning AS Earning, s.total_deduction AS Deduction,
  s.net_salary AS NetSalary, printf('%04d-%02d-01 00:00:00', s.year, s.month) AS insertdate
FROM salaryslip_master_tbl s LEFT JOIN ac_master_tbl a ON a.id = s.employee_id;

-- stock-in rows (status 1, or 3 = purchase pulled from a DC) that still hold stock; qty = what is left after
-- the rows that draw on them (status 2 out, status 3 pulled from a DC) by self_id, qty:1 = the stored qty.
-- PropGetSet.UpdateStock draws on these oldest first.
CREATE VIEW vw_stock_tran AS
SELECT s.tran_date, s.narration, s.id, s.item_master_id, s.tran_date AS "tran_date:1", s.narration AS "narration:1",
  (s.qty - IFNULL((SELECT SUM(o.qty) FROM stock_tran_tbl o WHERE o.self_id = s.id AND o.status IN (2, 3)), 0)) AS qty,
  s.qty AS "qty:1", s.rate, s.godown, s.place, g.name AS godown_1, p.name AS place_1, s.batch_no, s.mfg_date,
  s.expiry_date, s.serial_no, s.imei_no, s.warranty_date, s.creater_user_id, s.insert_date, s.modify_date, s.entity,
  s.entity_master_id, s.self_id, s.status, g.id AS "id:1", g.name, g.des, g.creater_user_id AS "creater_user_id:1",
  g.insert_date AS "insert_date:1", g.modify_date AS "modify_date:1", p.id AS "id:2", p.name AS "name:1",
  p.des AS "des:1", p.creater_user_id AS "creater_user_id:2", p.insert_date AS "insert_date:2",
  p.modify_date AS "modify_date:2", s.ref_no, s.rate_inc, s.ac_no, s.total_amount, s.total_qty
FROM stock_tran_tbl s LEFT JOIN godown_master_tbl g ON g.id = s.godown
  LEFT JOIN place_master_tbl p ON p.id = s.place
WHERE s.status IN (1, 3) AND (s.qty - IFNULL((SELECT SUM(o.qty) FROM stock_tran_tbl o WHERE o.self_id = s.id AND o.status IN (2, 3)), 0)) > 0;

-- one row per stock-in row (id = its stock_tran_tbl id) with qty = what is left of it, as in vw_stock_tran
CREATE VIEW vw_stock_current AS
SELECT s.id, i.Uid, i.Item_Code, i.Brand_Name, br.name AS BrandName, i.Name, i.Item_Description, i.Item_Type,
  ty.name AS ItemType, i.Company_Name, co.name AS CompanyName, i.Packing_Size, i.Colour, i.ItemSize, s.tran_date,
  s.narration,
  (s.qty - IFNULL((SELECT SUM(o.qty) FROM stock_tran_tbl o WHERE o.self_id = s.id AND o.status IN (2, 3)), 0)) AS qty,
  s.rate, s.rate_inc, s.godown, s.place, g.name AS godown_1, p.name AS place_1, s.batch_no, s.mfg_date, s.expiry_date,
  s.serial_no, s.imei_no, s.warranty_date, s.id AS "id:1", s.item_master_id, s.tran_date AS "tran_date:1",
  s.narration AS "narration:2", s.qty AS "qty:2", s.rate AS "rate:1", s.godown AS "godown:1", s.place AS "place:1",
  s.batch_no AS "batch_no:1", s.expiry_date AS "expiry_date:1", s.serial_no AS "serial_no:1", s.imei_no AS "imei_no:1",
  s.warranty_date AS "warranty_date:1", s.creater_user_id, s.insert_date, s.modify_date, s.entity, s.entity_master_id,
  s.self_id, s.status, s.ref_no, s.ac_no, s.tr_no, g.id AS "id:2", g.name AS "name:1", g.des,
  g.creater_user_id AS "creater_user_id:1", g.insert_date AS "insert_date:1", g.modify_date AS "modify_date:1",
  p.id AS "id:3", p.name AS "name:2", p.des AS "des:1", p.creater_user_id AS "creater_user_id:2",
  p.insert_date AS "insert_date:2",
  (s.qty - IFNULL((SELECT SUM(o.qty) FROM stock_tran_tbl o WHERE o.self_id = s.id AND o.status IN (2, 3)), 0)) * s.rate_inc AS Valuation,
  i.Reorder_Level_Stock, p.modify_date AS "modify_date:2"
FROM stock_tran_tbl s LEFT JOIN godown_master_tbl g ON g.id = s.godown
  LEFT JOIN place_master_tbl p ON p.id = s.place
  LEFT JOIN item_master_tbl i ON i.id = s.item_master_id
  LEFT JOIN company_for_item_brand_tbl br ON br.id = i.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = i.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = i.Company_Name
WHERE s.status IN (1, 3);

-- stock-in rows with their stored qty; the callers pick the opening ones (entity 0 or dated before the period)
-- and take off what was drawn before the period themselves
CREATE VIEW vw_opening_stock AS
SELECT s.id, i.Uid, i.Item_Code, i.Brand_Name, br.name AS BrandName, i.Name, i.Item_Description, i.Item_Type,
  ty.name AS ItemType, i.Company_Name, co.name AS CompanyName, i.Packing_Size, i.Colour, i.ItemSize, s.qty,
  s.qty * s.rate_inc AS Valuation, s.rate, s.godown, s.place, s.batch_no, s.expiry_date, s.serial_no, s.imei_no,
  s.warranty_date, i.Reorder_Level_Stock, s.tran_date, s.narration AS "narration:1", s.qty AS "qty:1", s.id AS "id:1",
  s.item_master_id, s.tran_date AS "tran_date:1", s.narration AS "narration:2", s.qty AS "qty:2", s.rate AS "rate:1",
  s.godown AS "godown:1", s.place AS "place:1", s.batch_no AS "batch_no:1", s.expiry_date AS "expiry_date:1",
  s.serial_no AS "serial_no:1", s.imei_no AS "imei_no:1", s.warranty_date AS "warranty_date:1", s.creater_user_id,
  s.insert_date, s.modify_date, s.entity, s.entity_master_id, s.self_id, s.status, s.rate_inc, s.ref_no, s.ac_no,
  s.tr_no, s.total_amount, s.total_qty, g.id AS "id:2", g.name AS "name:1", g.des,
  g.creater_user_id AS "creater_user_id:1", g.insert_date AS "insert_date:1", g.modify_date AS "modify_date:1",
  p.id AS "id:3", p.name AS "name:2", p.des AS "des:1", p.creater_user_id AS "creater_user_id:2",
  p.insert_date AS "insert_date:2", p.modify_date AS "modify_date:2", g.name AS godown_1, p.name AS place_1,
  s.mfg_date
FROM stock_tran_tbl s LEFT JOIN godown_master_tbl g ON g.id = s.godown
  LEFT JOIN place_master_tbl p ON p.id = s.place
  LEFT JOIN item_master_tbl i ON i.id = s.item_master_id
  LEFT JOIN company_for_item_brand_tbl br ON br.id = i.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = i.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = i.Company_Name
WHERE s.status IN (1, 3);

-- every live stock row (in and out), as a movement list
CREATE VIEW vw_stock_report AS
SELECT s.id, s.item_master_id, i.Uid, i.Company_Name, i.Item_Type, s.godown, s.place, s.entity_master_id, s.entity,
  i.Name, s.tran_date AS EntryDate,
  CASE s.entity WHEN 0 THEN 'Opening Stock' WHEN 1 THEN 'Purchase' WHEN 2 THEN 'Credit Sale' WHEN 3 THEN 'Purchase DC' WHEN 4 THEN 'Sales Return' WHEN 5 THEN 'Cash Sale' WHEN 6 THEN 'Whole Sale Cash' WHEN 7 THEN 'Whole Sale Credit' WHEN 8 THEN 'Sale Delivary Challan' WHEN 9 THEN 'Purchase Return' WHEN 10 THEN 'Stock Transfer Out' WHEN 11 THEN 'Stock Transfer In' WHEN 12 THEN 'Unit Convert Out' WHEN 13 THEN 'Unit Convert In' WHEN 14 THEN 'Disposed' END AS EntryType,
  s.tr_no, s.ref_no, s.qty, s.batch_no, s.serial_no, s.imei_no, s.mfg_date, s.expiry_date, s.warranty_date,
  s.rate AS Base_Rate, s.rate_inc AS Rate, a.Name AS PartyName, s.status
FROM stock_tran_tbl s LEFT JOIN item_master_tbl i ON i.id = s.item_master_id
  LEFT JOIN ac_master_tbl a ON a.id = s.ac_no
WHERE s.status <> 0;

-- each sale's stock-out row (credit, cash, whole sale, whole sale cash, delivery challan) beside the stock-in row
-- it drew on (self_id); amounts = qty x base rate (rate, else rate_inc)
CREATE VIEW vw_profit_report AS
SELECT o.id, i.Uid, i.Company_Name, i.Item_Type, o.godown, o.place, i.Name, g.name AS "name:1", o.item_master_id,
  o.tran_date AS EntryDate,
  CASE o.entity WHEN 0 THEN 'Opening Stock' WHEN 1 THEN 'Purchase' WHEN 2 THEN 'Credit Sale' WHEN 3 THEN 'Purchase DC' WHEN 4 THEN 'Sales Return' WHEN 5 THEN 'Cash Sale' WHEN 6 THEN 'Whole Sale Cash' WHEN 7 THEN 'Whole Sale Credit' WHEN 8 THEN 'Sale Delivary Challan' WHEN 9 THEN 'Purchase Return' WHEN 10 THEN 'Stock Transfer Out' WHEN 11 THEN 'Stock Transfer In' WHEN 12 THEN 'Unit Convert Out' WHEN 13 THEN 'Unit Convert In' WHEN 14 THEN 'Disposed' END AS EntryType,
  o.tr_no, o.ref_no, o.qty, o.batch_no, o.serial_no, o.imei_no, o.expiry_date, o.warranty_date, o.rate AS Base_Rate,
  o.rate_inc AS Rate, o.qty * COALESCE(o.rate, o.rate_inc) AS sales_amount, a.Name AS PartyName, o.status,
  o.entity_master_id, o.entity, s.id AS pid, s.rate AS Base_Rate1, s.rate_inc AS Rate1,
  o.qty * COALESCE(s.rate, s.rate_inc) AS pur_amount, s.entity_master_id AS entity_master_id1, s.entity AS entity1
FROM stock_tran_tbl o JOIN stock_tran_tbl s ON s.id = o.self_id
  LEFT JOIN item_master_tbl i ON i.id = o.item_master_id
  LEFT JOIN godown_master_tbl g ON g.id = o.godown
  LEFT JOIN ac_master_tbl a ON a.id = o.ac_no
WHERE o.status = 2 AND o.entity IN (2, 5, 6, 7, 8);

-- purchase lines with their bill header
CREATE VIEW vw_purchase_report AS
SELECT t.id, t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type,
  co.name AS Company_Name, t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO,
  t.SysBatchNo, t.imei_no, t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty,
  u.name AS Unit, t.Pur_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt,
  t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id AS "id:1",
  t.Uid AS "Uid:1", t.purchase_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1",
  t.Name AS "Name:1", t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1",
  t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1",
  t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Pur_Rate AS "Pur_Rate:1",
  t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1",
  t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1",
  t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id,
  t.status AS "status:1", t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1",
  t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1",
  t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.PO_master_id,
  t.PO_tran_id, t.QC_master_id, t.QC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt,
  t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.DC_master_id, t.DC_tran_id, t.stock_tran_id,
  m.id AS "Id:2", m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id,
  a.Name AS "Name:2", COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount,
  m.net_amount AS NetAmount, m.gross_amount AS GrossAmount, m.due_date AS DueDate
FROM purchase_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
  JOIN purchase_tran_main_tbl m ON m.id = t.purchase_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area;

-- the lines of the four kinds of sale with their bill header; entity = the stock entity code as text
-- ('2' credit sale, '5' cash sale, '7' whole sale, '6' whole sale cash); Credit_Sale_Rate carries each kind's rate;
-- "id:1" = line id * 10 + entity, so the key stays unique across the kinds (each numbers its lines from 1)
CREATE VIEW vw_sales_report AS
SELECT t.id, t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type,
  co.name AS Company_Name, t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO,
  t.SysBatchNo, t.imei_no, t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty,
  u.name AS Unit, t.Credit_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt, t.SchemePer, t.SchemeAmt,
  t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate, t.id * 10 + 2 AS "id:1",
  t.Uid AS "Uid:1", t.sales_master_id, t.Item_Code AS "Item_Code:1", t.Brand_Name AS "Brand_Name:1",
  t.Name AS "Name:1", t.Item_Description AS "Item_Description:1", t.Company_Name AS "Company_Name:1",
  t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1", t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1",
  t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1", t.Qty AS "Qty:1", t.Unit AS "Unit:1",
  t.Credit_Sale_Rate AS "Credit_Sale_Rate:1", t.MRP AS "MRP:1", t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1",
  t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1", t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1",
  t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1", t.Total AS "Total:1", t.UNO AS "UNO:1",
  t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1", t.Item_Type AS "Item_Type:1",
  t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1", t.serial_no AS "serial_no:1",
  t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1", t.location AS "location:1", t.godown AS "godown:1",
  t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id, t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt,
  t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt, t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id,
  t.SDC_tran_id, t.stock_tran_id, m.id AS "Id:2", bc.name AS Type, m.tr_no AS TrNo, m.ref_no AS RefNo,
  m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name AS "Name:2", COALESCE(ar.name, a.Area) AS Area,
  a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount, m.gross_amount AS GrossAmount,
  m.due_date AS DueDate, '2' AS entity, m.salesman
FROM sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
  JOIN sales_tran_main_tbl m ON m.id = t.sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type
UNION ALL
SELECT t.id, t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type,
  co.name AS Company_Name, t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO,
  t.SysBatchNo, t.imei_no, t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty,
  u.name AS Unit, t.Cash_Sale_Rate AS Credit_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt,
  t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate,
  t.id * 10 + 5 AS "id:1", t.Uid AS "Uid:1", t.cash_sales_master_id AS sales_master_id, t.Item_Code AS "Item_Code:1",
  t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1", t.Item_Description AS "Item_Description:1",
  t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1",
  t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1",
  t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Cash_Sale_Rate AS "Credit_Sale_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id,
  t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt,
  t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id, t.SDC_tran_id, t.stock_tran_id, m.id AS "Id:2", bc.name AS Type,
  m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name AS "Name:2",
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, '5' AS entity, m.salesman
FROM cash_sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
  JOIN cash_sales_tran_main_tbl m ON m.id = t.cash_sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type
UNION ALL
SELECT t.id, t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type,
  co.name AS Company_Name, t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO,
  t.SysBatchNo, t.imei_no, t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty,
  u.name AS Unit, t.Wolesale_Credit_Sale_Rate AS Credit_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt,
  t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate,
  t.id * 10 + 7 AS "id:1", t.Uid AS "Uid:1", t.wholesales_master_id AS sales_master_id, t.Item_Code AS "Item_Code:1",
  t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1", t.Item_Description AS "Item_Description:1",
  t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1",
  t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1",
  t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Wolesale_Credit_Sale_Rate AS "Credit_Sale_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id,
  t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt,
  t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id, t.SDC_tran_id, t.stock_tran_id, m.id AS "Id:2", bc.name AS Type,
  m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name AS "Name:2",
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, '7' AS entity, m.salesman
FROM wholesales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
  JOIN wholesales_tran_main_tbl m ON m.id = t.wholesales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type
UNION ALL
SELECT t.id, t.Uid, t.Item_Code, br.name AS Brand_Name, i.Name, t.Item_Description, ty.name AS Item_Type,
  co.name AS Company_Name, t.Packing_Size, g.name AS godown, p.name AS location, t.Colour, t.ItemSize, t.UNO,
  t.SysBatchNo, t.imei_no, t.serial_no, t.warranty_date, t.mfg_date, t.ModelNo, t.BatchNo, t.ExpDate, t.Qty,
  u.name AS Unit, t.Wolesale_Cash_Sale_Rate AS Credit_Sale_Rate, t.MRP, t.Amount, t.FreeQty, t.Disc_in_Per, t.DisAmt,
  t.SchemePer, t.SchemeAmt, t.Vat_in_Per, t.VATAmt, t.ExpPer, t.ExpAmt, t.Total, t.status, t.base_rate AS BaseRate,
  t.id * 10 + 6 AS "id:1", t.Uid AS "Uid:1", t.wcash_sales_master_id AS sales_master_id, t.Item_Code AS "Item_Code:1",
  t.Brand_Name AS "Brand_Name:1", t.Name AS "Name:1", t.Item_Description AS "Item_Description:1",
  t.Company_Name AS "Company_Name:1", t.Packing_Size AS "Packing_Size:1", t.Colour AS "Colour:1",
  t.ItemSize AS "ItemSize:1", t.ModelNo AS "ModelNo:1", t.BatchNo AS "BatchNo:1", t.ExpDate AS "ExpDate:1",
  t.Qty AS "Qty:1", t.Unit AS "Unit:1", t.Wolesale_Cash_Sale_Rate AS "Credit_Sale_Rate:1", t.MRP AS "MRP:1",
  t.Amount AS "Amount:1", t.FreeQty AS "FreeQty:1", t.Disc_in_Per AS "Disc_in_Per:1", t.DisAmt AS "DisAmt:1",
  t.Vat_in_Per AS "Vat_in_Per:1", t.VATAmt AS "VATAmt:1", t.ExpPer AS "ExpPer:1", t.ExpAmt AS "ExpAmt:1",
  t.Total AS "Total:1", t.UNO AS "UNO:1", t.SysBatchNo AS "SysBatchNo:1", t.creater_user_id, t.status AS "status:1",
  t.Item_Type AS "Item_Type:1", t.SchemePer AS "SchemePer:1", t.SchemeAmt AS "SchemeAmt:1", t.imei_no AS "imei_no:1",
  t.serial_no AS "serial_no:1", t.warranty_date AS "warranty_date:1", t.mfg_date AS "mfg_date:1",
  t.location AS "location:1", t.godown AS "godown:1", t.base_rate, t.SO_master_id, t.SO_tran_id, t.SQC_master_id,
  t.SQC_tran_id, t.HSN_ACS, t.CGST_in_per, t.CGST_in_Amt, t.SGST_in_per, t.SGST_in_Amt, t.IGST_in_per, t.IGST_in_Amt,
  t.Cess_in_per, t.Cess_in_Amt, t.SDC_master_id, t.SDC_tran_id, t.stock_tran_id, m.id AS "Id:2", bc.name AS Type,
  m.tr_no AS TrNo, m.ref_no AS RefNo, m.tr_date AS TrDate, m.account_id AS Account_Id, a.Name AS "Name:2",
  COALESCE(ar.name, a.Area) AS Area, a.Detailed_Address, m.total_amount AS TotalAmount, m.net_amount AS NetAmount,
  m.gross_amount AS GrossAmount, m.due_date AS DueDate, '6' AS entity, m.salesman
FROM wcash_sales_tran_tbl t LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN company_for_item_brand_tbl br ON br.id = t.Brand_Name
  LEFT JOIN item_type_master_tbl ty ON ty.id = t.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = t.Company_Name
  LEFT JOIN godown_master_tbl g ON g.id = t.godown
  LEFT JOIN place_master_tbl p ON p.id = t.location
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
  JOIN wcash_sales_tran_main_tbl m ON m.id = t.wcash_sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN cs_billing_configration_tbl bc ON bc.id = m.main_type;

-- one row per posting; EntryType is ledger_entity_type_tbl.type (the screens map it back by that text)
CREATE VIEW vw_ledger_tran AS
SELECT l.id, l.date AS EntryDate, e.type AS EntryType, l.tr_no AS TrNo, l.ref_no AS RefNo, l.narration AS Perticular,
  l.debit_amount AS DR, l.credit_amount AS CR, l.is_clear, l.account_id AS AccId, l.tran_main_id,
  l.narration1 AS Perticular1, l.entity_type_id
FROM ledger_tran_tbl l LEFT JOIN ledger_entity_type_tbl e ON e.id = l.entity_type_id;

-- accounts with their group and the group's head (ac_under); the screens total each account from vw_ledger_tran
CREATE VIEW vw_trailbalance_report AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, gm.id AS "id:1", gm.name AS "name:1", gm.ac_under,
  gm.nature_of_group, gm.Is_cust_supp_other AS "Is_cust_supp_other:1", gm.System_Ac AS "System_Ac:1",
  gm.insert_date AS "insert_date:1", gm.modify_date AS "modify_date:1", au.id AS "id:2", au.name AS "name:2",
  au.nature_of_group AS "nature_of_group:1", au.sequence
FROM ac_master_tbl a JOIN ac_group_master_tbl gm ON gm.id = a.ac_group_master
  JOIN ac_under_tbl au ON au.id = gm.ac_under;

-- per account: cleared debits and credits other than the opening balance, days since the last posting
CREATE VIEW vw_account_report AS
SELECT a.id, a.ac_group_master, a.ac_supp_cust_id AS Ac_Id, a.Name, a.Opening_Balance,
  SUM(l.debit_amount) AS Dr_Amount, SUM(l.credit_amount) AS Cr_Amount,
  CAST(julianday('now', 'localtime') - julianday(MAX(l.date)) AS INTEGER) AS Days, COALESCE(ar.name, a.Area) AS Area,
  a.Phone, a.Mobile, a.Detailed_Address
FROM ac_master_tbl a LEFT JOIN area_or_branch_master_tbl ar ON ar.id = a.Area
  LEFT JOIN ledger_tran_tbl l ON l.account_id = a.id AND l.is_clear = 1 AND l.entity_type_id <> 2
GROUP BY a.id;

-- receipts made by bank (iscash <> 0) still pending (status 0)
CREATE VIEW vw_bank_reconcilation AS
SELECT ROW_NUMBER() OVER (ORDER BY e.tr_date, e.id) AS "rowid", e.id AS Id, e.tr_date AS TrDate,
  'Receipt' AS EntryType, e.tr_no AS TrNo, e.ref_no AS RefNo, e.account_id AS Account_Id, a.Name,
  e.narration AS Narration, e.amount AS Amount, e.bank_account_id
FROM receipt_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id
WHERE e.iscash <> 0 AND e.status = 0;

-- payments made by bank (iscash <> 0) still pending (status 0)
CREATE VIEW vw_bank_reconcilation_payment AS
SELECT ROW_NUMBER() OVER (ORDER BY e.tr_date, e.id) AS "rowid", e.id AS Id, e.tr_date AS TrDate,
  'Payment' AS EntryType, e.tr_no AS TrNo, e.ref_no AS RefNo, e.account_id AS Account_Id, a.Name,
  e.narration AS Narration, e.amount AS Amount, e.bank_account_id
FROM payment_entry_tbl e LEFT JOIN ac_master_tbl a ON a.id = e.account_id
WHERE e.iscash <> 0 AND e.status = 0;

-- (not mapped) every sales line of the four kinds of sale with its GST figures: entity_type '1' sales, '2' cash,
-- '3' whole sale, '4' whole sale cash; id = line id * 10 + entity_type; TaxableValue = line total less its taxes;
-- Rate = CGST + SGST + IGST % (cast to DECIMAL: the screens match it with a decimal parameter, bound as text)
CREATE VIEW vw_gst_sales_lines AS
SELECT t.id * 10 + 1 AS id, '1' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge,
  'Regular' AS InvoiceType, a.E_Com_GSTIN,
  CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id, a.cust_supp_type,
  IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty, t.Total, i.Name AS Description, u.name AS UQC
FROM sales_tran_tbl t JOIN sales_tran_main_tbl m ON m.id = t.sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
UNION ALL
SELECT t.id * 10 + 2 AS id, '2' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge,
  'Regular' AS InvoiceType, a.E_Com_GSTIN,
  CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id, a.cust_supp_type,
  IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty, t.Total, i.Name AS Description, u.name AS UQC
FROM cash_sales_tran_tbl t JOIN cash_sales_tran_main_tbl m ON m.id = t.cash_sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
UNION ALL
SELECT t.id * 10 + 3 AS id, '3' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge,
  'Regular' AS InvoiceType, a.E_Com_GSTIN,
  CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id, a.cust_supp_type,
  IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty, t.Total, i.Name AS Description, u.name AS UQC
FROM wholesales_tran_tbl t JOIN wholesales_tran_main_tbl m ON m.id = t.wholesales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
UNION ALL
SELECT t.id * 10 + 4 AS id, '4' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge,
  'Regular' AS InvoiceType, a.E_Com_GSTIN,
  CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id, a.cust_supp_type,
  IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty, t.Total, i.Name AS Description, u.name AS UQC
FROM wcash_sales_tran_tbl t JOIN wcash_sales_tran_main_tbl m ON m.id = t.wcash_sales_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

-- (not mapped) every purchase line with its GST figures, as vw_gst_sales_lines
CREATE VIEW vw_gst_purchase_lines AS
SELECT t.id * 1 + 0 AS id, '0' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge,
  'Regular' AS InvoiceType, a.E_Com_GSTIN,
  CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id, a.cust_supp_type,
  IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty, t.Total, i.Name AS Description, u.name AS UQC
FROM purchase_tran_tbl t JOIN purchase_tran_main_tbl m ON m.id = t.purchase_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit;

-- sales lines for GSTR-1
CREATE VIEW vw_gst_r1_report AS
SELECT g.id, g.entity_type, g.GSTIN, g.InvoiceNumber, g.InvoiceDate, g.InvoiceValue, g.PlaceOfSupply, g.ReverseCharge,
  g.InvoiceType, g.E_Com_GSTIN, g.Rate, g.TaxableValue, g.CGSTAmount, g.SGSTAmount, g.IGSTAmount, g.CessAmount,
  g.master_id, g.cust_supp_type
FROM vw_gst_sales_lines g;

-- sales lines for B2C small (the screen picks the parties and values)
CREATE VIEW vw_b2bcs_report AS
SELECT g.id, 'OE' AS Type, g.InvoiceDate, g.placeid, g.PlaceOfSupply, g.master_id, g.entity_type, g.RefNo, g.Rate,
  g.InvoiceValue, g.TaxableValue, g.CGSTAmount, g.SGSTAmount, g.IGSTAmount, g.CessAmount, g.cust_supp_type, g.E_Com_GSTIN
FROM vw_gst_sales_lines g;

-- purchase lines for GSTR-2
CREATE VIEW vw_gst_r2_report AS
SELECT g.id, g.GSTIN, g.InvoiceNumber, g.InvoiceDate, g.InvoiceValue, g.PlaceOfSupply, g.ReverseCharge, g.InvoiceType,
  g.E_Com_GSTIN, g.Rate, g.TaxableValue, g.CGSTAmount, g.SGSTAmount, g.IGSTAmount, g.CessAmount, g.master_id,
  IFNULL(g.cust_supp_type, 0) AS cust_supp_type
FROM vw_gst_purchase_lines g;

-- notes to suppliers: purchase return and item-wise debit note lines (id = line id * 10 + 1 or 2); each kind numbers
-- from 1, so the screens tell the notes apart, and open each, by Reason
CREATE VIEW vw_cdn_report AS
SELECT g.id, g.GSTIN, g.InvoiceNumber, g.InvoiceDate, g.InvoiceValue, g.Reason, g.PlaceOfSupply, g.ReverseCharge,
  g.InvoiceType, g.E_Com_GSTIN, g.Rate, g.TaxableValue, g.CGSTAmount, g.SGSTAmount, g.IGSTAmount, g.CessAmount,
  g.master_id, g.cust_supp_type
FROM (
SELECT t.id * 10 + 1 AS id, '1' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge, 'D' AS InvoiceType,
  a.E_Com_GSTIN, CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id,
  IFNULL(a.cust_supp_type, 0) AS cust_supp_type, IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty,
  t.Total, i.Name AS Description, u.name AS UQC, 'Purchase Return' AS Reason
FROM PR_tran_tbl t JOIN PR_tran_main_tbl m ON m.id = t.PR_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
UNION ALL
SELECT t.id * 10 + 2 AS id, '2' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge, 'D' AS InvoiceType,
  a.E_Com_GSTIN, CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + 0) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, 0 AS CessAmount, m.id AS master_id,
  IFNULL(a.cust_supp_type, 0) AS cust_supp_type, IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty,
  t.Total, i.Name AS Description, u.name AS UQC, 'Debit Note' AS Reason
FROM itemwise_debitnote_tran_tbl t JOIN itemwise_debitnote_tran_main_tbl m ON m.id = t.itemwise_debitnote_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
) g;

-- notes to customers: sales return and item-wise credit note lines (id = line id * 10 + 1 or 2); each kind numbers
-- from 1, so the screens tell the notes apart, and open each, by Reason
CREATE VIEW vw_cdn_r1_report AS
SELECT g.id, g.GSTIN, g.InvoiceNumber, g.InvoiceDate, g.InvoiceValue, g.Reason, g.PlaceOfSupply, g.ReverseCharge,
  g.InvoiceType, g.E_Com_GSTIN, g.Rate, g.TaxableValue, g.CGSTAmount, g.SGSTAmount, g.IGSTAmount, g.CessAmount,
  g.master_id, g.cust_supp_type
FROM (
SELECT t.id * 10 + 1 AS id, '1' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge, 'C' AS InvoiceType,
  a.E_Com_GSTIN, CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + IFNULL(t.Cess_in_Amt, 0)) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, IFNULL(t.Cess_in_Amt, 0) AS CessAmount, m.id AS master_id,
  IFNULL(a.cust_supp_type, 0) AS cust_supp_type, IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty,
  t.Total, i.Name AS Description, u.name AS UQC, 'Sales Return' AS Reason
FROM SR_tran_tbl t JOIN SR_tran_main_tbl m ON m.id = t.SR_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
UNION ALL
SELECT t.id * 10 + 2 AS id, '2' AS entity_type, a.GSTIN, m.tr_no AS InvoiceNumber, m.tr_date AS InvoiceDate,
  m.gross_amount AS InvoiceValue, st.id || '-' || st.name AS PlaceOfSupply, 'N' AS ReverseCharge, 'C' AS InvoiceType,
  a.E_Com_GSTIN, CAST(IFNULL(t.CGST_in_per, 0) + IFNULL(t.SGST_in_per, 0) + IFNULL(t.IGST_in_per, 0) AS DECIMAL) AS Rate,
  IFNULL(t.Total, 0) - (IFNULL(t.CGST_in_Amt, 0) + IFNULL(t.SGST_in_Amt, 0) + IFNULL(t.IGST_in_Amt, 0) + 0) AS TaxableValue,
  IFNULL(t.CGST_in_Amt, 0) AS CGSTAmount, IFNULL(t.SGST_in_Amt, 0) AS SGSTAmount,
  IFNULL(t.IGST_in_Amt, 0) AS IGSTAmount, 0 AS CessAmount, m.id AS master_id,
  IFNULL(a.cust_supp_type, 0) AS cust_supp_type, IFNULL(st.id, 0) AS placeid, m.ref_no AS RefNo, t.HSN_ACS, t.Qty,
  t.Total, i.Name AS Description, u.name AS UQC, 'Credit Note' AS Reason
FROM itemwise_creditnote_tran_tbl t JOIN itemwise_creditnote_tran_main_tbl m ON m.id = t.itemwise_creditnote_master_id
  LEFT JOIN ac_master_tbl a ON a.id = m.account_id
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code
  LEFT JOIN item_master_tbl i ON i.id = t.Name
  LEFT JOIN unit_1_tbl u ON u.id = t.Unit
) g;

-- purchase lines summed per HSN code and bill date
CREATE VIEW vw_HSNSUM_reports AS
SELECT MIN(id) AS id, InvoiceDate, HSN_ACS, MIN(Description) AS Description, MIN(UQC) AS UQC, SUM(Qty) AS TotalQty,
  SUM(Total) AS Total, SUM(TaxableValue) AS TaxableValue, SUM(CGSTAmount) AS CGSTAmount, SUM(SGSTAmount) AS SGSTAmount,
  SUM(IGSTAmount) AS IGSTAmount, SUM(CessAmount) AS CessAmount
FROM vw_gst_purchase_lines GROUP BY HSN_ACS, InvoiceDate;

-- sales lines of the four kinds summed per HSN code and bill date
CREATE VIEW vw_HSNSUM_R1_reports AS
SELECT MIN(id) AS id, InvoiceDate, HSN_ACS, MIN(Description) AS Description, MIN(UQC) AS UQC, SUM(Qty) AS TotalQty,
  SUM(Total) AS Total, SUM(TaxableValue) AS TaxableValue, SUM(CGSTAmount) AS CGSTAmount, SUM(SGSTAmount) AS SGSTAmount,
  SUM(IGSTAmount) AS IGSTAmount, SUM(CessAmount) AS CessAmount
FROM vw_gst_sales_lines GROUP BY HSN_ACS, InvoiceDate;

-- accounts for the Tally ledger export: type = party type (GST registration type), states = GST state name;
-- is_active, is_permanent, Patti_Party_id, city_village are read by UCTallyTransfer.LedgersAndDaybook (every account is active, none permanent)
CREATE VIEW vw_Tally_Account AS
SELECT a.id, a.ac_supp_cust_id, a.Name, a.Is_cust_supp_other, a.ac_group_master, a.Area, a.CRDR, a.Opening_Balance,
  a.Current_Balance, a.Detailed_Address, a.Phone, a.Mobile, a.Tax_Reg_No, a.Salesman, a.Bank_ac_no, a.Bank_Name,
  a.Bank_account_type AS bank_account_type, a.Bank_IFSC, a.GSTIN, a.E_Com_GSTIN, a.Gst_State_Code, a.Photo, a.Remark,
  a.Credit_Limit_Amount, a.Credit_Limit_Days, a.System_Ac, a.Date_of_Birth, a.Date_of_Join, a.Monthly_Basic_Payment,
  a.Qualification, a.Designation, a.Department, a.Contact_Person, a.creater_user_id, a.cust_supp_type, a.Adharcard_No,
  a.Pan_No, a.Email, a.insert_date, a.modify_date, ct.name AS type, st.name AS states, 1 AS is_active,
  0 AS is_permanent, NULL AS Patti_Party_id, NULL AS city_village
FROM ac_master_tbl a LEFT JOIN cust_supp_type_tbl ct ON ct.id = a.cust_supp_type
  LEFT JOIN gst_state_code_master_tbl st ON st.id = a.Gst_State_Code;

-- items for the Tally stock export: unit, stock group (item type) and company names
CREATE VIEW vw_Tally_Stock AS
SELECT i.id, i.Uid, i.Item_Code, i.Brand_Name, i.Name, i.Item_Description, i.Item_Type, i.Company_Name, i.Packing_Size,
  i.Unit, i.Base_Unit, i.Base_Unit_Qty, i.MRP, i.Disc_in_Per, i.Vat_in_Per, i.HSN_ACS, i.CGST_in_per, i.SGST_in_per,
  i.IGST_in_per, i.Is_Tax_Exclude, i.Cess_in_per, i.Exp_in_Per, i.Exempted, i.Maintain_Stock, i.Reorder_Level_Stock,
  i.Credit_Sale_Rate, i.Cash_Sale_Rate, i.Wolesale_Credit_Sale_Rate, i.Wolesale_Cash_Sale_Rate, i.Colour, i.ItemSize,
  i.ModelNo, i.ac_type, i.creater_user_id, i.Pur_Rate, u.name AS unit_name, ty.name AS type, co.name AS company
FROM item_master_tbl i LEFT JOIN unit_1_tbl u ON u.id = i.Unit
  LEFT JOIN item_type_master_tbl ty ON ty.id = i.Item_Type
  LEFT JOIN item_of_company_tbl co ON co.id = i.Company_Name;

