-- Views of the company-list database (galnotixCS_db.s3db); run after galnotixCS_db.sql.
-- each login's menu rights beside the menu they grant (id = menu_master_tbl.id: UCUserRights walks parent_menu to it)
CREATE VIEW vw_menu AS
SELECT m.id, m.parent_menu, m.menu_name, l.status, l.company_id, l.login_cs_id
FROM login_menu_tbl l JOIN menu_master_tbl m ON m.id = l.menu_id;
