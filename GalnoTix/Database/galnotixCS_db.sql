-- Company list (galnotixCS_db.s3db): one table per entity that KDECSDBContext maps, then the menu
-- rows (named as the menu headers in MainWindow.xaml and the home page's access checks) and the
-- FTP setting row. The view vw_menu is in galnotix_views.sql.

CREATE TABLE company_cs_tbl (
    company_id INTEGER PRIMARY KEY,
    company_name VARCHAR(100),
    company_name_for_db VARCHAR(100),
    company_owner VARCHAR(100),
    licen_type INTEGER,
    machine_code VARCHAR(100),
    serial_key VARCHAR(100),
    manually_date DATETIME,
    insert_date DATETIME,
    agent_code VARCHAR(50),
    status INTEGER,
    usertype INTEGER,
    template VARCHAR(100),
    period_days INTEGER,
    total_hits INTEGER
);

CREATE TABLE company_limit_tbl (
    id INTEGER PRIMARY KEY
);

CREATE TABLE item_master_field_setting_tbl (
    id INTEGER PRIMARY KEY,
    controller_type VARCHAR(10),
    field_name VARCHAR(40),
    name VARCHAR(40),
    is_visible INTEGER,
    allow_null INTEGER,
    sequence INTEGER,
    source_table VARCHAR(50),
    data_type VARCHAR(10),
    creater_user_id INTEGER,
    insert_date DATETIME,
    modify_date DATETIME
);

CREATE TABLE login_cs_tbl (
    login_cs_id INTEGER PRIMARY KEY,
    user_name_cs VARCHAR(50),
    pwd VARCHAR(50),
    company_belong_user INTEGER,
    type_cs INTEGER,
    mobileno VARCHAR(15),
    insert_date DATETIME,
    modify_date DATETIME
);

CREATE TABLE user_master_cs_tbl (
    id INTEGER PRIMARY KEY,
    user_name VARCHAR(50),
    pwd VARCHAR(50),
    belong_company INTEGER,
    status INTEGER,
    insert_date DATETIME
);

CREATE TABLE login_menu_tbl (
    id INTEGER PRIMARY KEY,
    menu_id INTEGER,
    status INTEGER,
    company_id INTEGER,
    login_cs_id INTEGER
);

CREATE TABLE menu_master_tbl (
    id INTEGER PRIMARY KEY,
    menu_id VARCHAR(50),
    menu_name VARCHAR(100),
    parent_menu INTEGER,
    staus INTEGER
);

CREATE TABLE ftp_setting_tbl (
    id INTEGER PRIMARY KEY,
    from_email VARCHAR(100),
    password VARCHAR(100),
    port INTEGER,
    host VARCHAR(200),
    auto_send INTEGER
);

-- Seed rows

INSERT INTO menu_master_tbl (id, menu_id, menu_name, parent_menu, staus) VALUES
    (1, 'M1', 'Home', 0, 1),
    (2, 'M2', 'Master', 0, 1),
    (3, 'M3', 'Account Master', 2, 1),
    (4, 'M4', 'General Master', 2, 1),
    (5, 'M5', 'Item Master', 2, 1),
    (6, 'M6', 'Asset Master', 2, 1),
    (7, 'M7', 'Group Master', 2, 1),
    (8, 'M8', 'Voucher Type Master', 2, 1),
    (9, 'M9', 'Barcode Print', 2, 1),
    (10, 'M10', 'Transaction', 0, 1),
    (11, 'M11', 'Purchase', 10, 1),
    (12, 'M12', 'Purchase Order', 10, 1),
    (13, 'M13', 'Purchase QC', 10, 1),
    (14, 'M14', 'Purchase Delivery Challan', 10, 1),
    (15, 'M15', 'Purchase Return', 10, 1),
    (16, 'M16', 'Sales', 10, 1),
    (17, 'M17', 'Sales Order', 10, 1),
    (18, 'M18', 'Sales QC', 10, 1),
    (19, 'M19', 'Sales Delivery Challan', 10, 1),
    (20, 'M20', 'Sales Return', 10, 1),
    (21, 'M21', 'Whole Sales', 10, 1),
    (22, 'M22', 'Cash Sales', 10, 1),
    (23, 'M23', 'Whole Sales Cash', 10, 1),
    (24, 'M24', 'Receipt', 10, 1),
    (25, 'M25', 'Payment', 10, 1),
    (26, 'M26', 'Expense', 10, 1),
    (27, 'M27', 'Bank / Cash Entry', 10, 1),
    (28, 'M28', 'Credit Note', 10, 1),
    (29, 'M29', 'Debit Note', 10, 1),
    (30, 'M30', 'Itemwise Debit Note', 10, 1),
    (31, 'M31', 'Itemwise Credit Note', 10, 1),
    (32, 'M32', 'Journal Entry', 10, 1),
    (33, 'M33', 'Unit Convert', 10, 1),
    (34, 'M34', 'Stock Transfer', 10, 1),
    (35, 'M35', 'Petty Cash', 10, 1),
    (36, 'M36', 'Salary Slip', 10, 1),
    (37, 'M37', 'Reports', 0, 1),
    (38, 'M38', 'Ledger Report', 37, 1),
    (39, 'M39', 'Account Report', 37, 1),
    (40, 'M40', 'Opening Stock Report', 37, 1),
    (41, 'M41', 'Stock Detail Report', 37, 1),
    (42, 'M42', 'Current Stock Report', 37, 1),
    (43, 'M43', 'Profit Report', 37, 1),
    (44, 'M44', 'Expiry Report', 37, 1),
    (45, 'M45', 'Sales Report', 37, 1),
    (46, 'M46', 'Purchase Report', 37, 1),
    (47, 'M47', 'Petty Cash Report', 37, 1),
    (48, 'M48', 'Disposed Report', 37, 1),
    (49, 'M49', 'Bank Reconciliation Report', 37, 1),
    (50, 'M50', 'Reorder Level Report', 37, 1),
    (51, 'M51', 'Price List Report', 37, 1),
    (52, 'M52', 'Outstanding Report', 37, 1),
    (53, 'M53', 'Monthly Sales Purchase Report', 37, 1),
    (54, 'M54', 'GST Reports', 37, 1),
    (55, 'M55', 'Daily Reports', 37, 1),
    (56, 'M56', 'Final Reports', 37, 1),
    (57, 'M57', 'Setting', 0, 1),
    (58, 'M58', 'Print Setting', 57, 1),
    (59, 'M59', 'Admin Setting', 57, 1),
    (60, 'M60', 'Utility', 0, 1),
    (61, 'M61', 'Tally Transfer', 60, 1),
    (62, 'M62', 'FTP Setting', 60, 1),
    (63, 'M63', 'Backup / Restore', 60, 1),
    (64, 'M64', 'Company Info', 60, 1),
    (65, 'M65', 'Help', 60, 1),
    (66, 'M66', 'Licence', 60, 1),
    (67, 'M67', 'Contact', 60, 1),
    (68, 'M68', 'Users', 0, 1),
    (69, 'M69', 'User Creation', 68, 1),
    (70, 'M70', 'User Rights', 68, 1),
    (71, 'M71', 'Logout', 0, 1),
    (72, 'M72', 'Exit', 0, 1),
    (73, 'M73', 'Backup/Restore', 0, 1),
    (74, 'M74', 'Bank Cash Entry', 0, 1),
    (75, 'M75', 'Credit Note Entry', 0, 1),
    (76, 'M76', 'Debit Note Entry', 0, 1),
    (77, 'M77', 'Expense Master', 0, 1),
    (78, 'M78', 'Expiry/Warranty Report', 0, 1),
    (79, 'M79', 'Final Report', 0, 1),
    (80, 'M80', 'Payment Voucher', 0, 1),
    (81, 'M81', 'Receipt Voucher', 0, 1),
    (82, 'M82', 'Stock Report', 0, 1),
    (83, 'M83', 'Tally Export', 0, 1);

INSERT INTO ftp_setting_tbl (id, from_email, password, port, host, auto_send) VALUES
    (1, '', '', 21, '', 0);
