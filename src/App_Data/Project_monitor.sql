-- Project Monitor database (PostgreSQL 15). Names unquoted (folded to lower case), except "limit".
-- The plain part can be loaded again: tables are created only when missing, the seed rows only once.
-- The CREATE PROCEDURE ... GO blocks at the end are for the SQL Server stand-in (stubs/SqlServer).
CREATE SCHEMA IF NOT EXISTS dbo;
-- [dbo].[ufsFormat](date, 'dd Mmm yyyy') -> '05 Dec 2026'; the code only asks for that format.
CREATE OR REPLACE FUNCTION dbo.ufsFormat(d timestamp, fmt varchar) RETURNS varchar LANGUAGE sql STABLE
AS $$SELECT to_char(d, 'DD Mon YYYY')::varchar$$;
-- SQL Server's GETDATE(), the local date and time (AddNotifications' created_date).
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql STABLE AS $$SELECT localtimestamp$$;

CREATE TABLE IF NOT EXISTS EmployeeMaster (EID serial PRIMARY KEY, ECode varchar, EName varchar, EUname varchar,
  Designation varchar, Type varchar, email varchar, Reporting_admin_eid int, user_id int);
CREATE TABLE IF NOT EXISTS AdminSignin (rowid serial PRIMARY KEY, Username varchar, user_id int);
CREATE TABLE IF NOT EXISTS tb_admin_user (id serial PRIMARY KEY, user_id int, Company_email_id varchar, password varchar);
CREATE TABLE IF NOT EXISTS AvailLeaves (RowId serial PRIMARY KEY, ECode int, fromdatevar varchar, Todatevar varchar,
  Purpose varchar, Type varchar, Dayscount int, Approve varchar DEFAULT 'Pending', user_id int);
CREATE TABLE IF NOT EXISTS AddExpenses (Rowid serial PRIMARY KEY, EmpID int, SubmittedDate timestamp,
  TA numeric(18,2), DA numeric(18,2), Lodging numeric(18,2), Others numeric(18,2), Total numeric(18,2),
  TANarration varchar, OtherNarration varchar, SentFlag int NOT NULL DEFAULT 0,
  ApproveExpenses int NOT NULL DEFAULT 0, ShowFlag int NOT NULL DEFAULT 0, user_id int);
CREATE TABLE IF NOT EXISTS AssignAdvance (AdvanceID serial PRIMARY KEY, EmpID int, AssignedDate timestamp,
  AssignAdvance numeric(18,2), TotalExpenses numeric(18,2), TillDate timestamp, Sanctioned numeric(18,2),
  Balance numeric(18,2), user_id int);
CREATE TABLE IF NOT EXISTS ExpenseMaster (Rowid serial PRIMARY KEY, Head varchar, Grade varchar, AreaType varchar,
  "limit" numeric(18,2), user_id int);
CREATE TABLE IF NOT EXISTS ClientMaster (CID serial PRIMARY KEY, CName varchar, CrCity varchar, user_id int);
CREATE TABLE IF NOT EXISTS DebtorsMaster (Rowid serial PRIMARY KEY, Invoice_No varchar, Invoice_Date timestamp,
  invoice_date_var timestamp, cid int, CrName varchar, Crstate varchar, person varchar, pono varchar,
  payment_terms varchar, Amount numeric(18,2), Invoice_Advance_Received numeric(18,2), Remarkbyadmin varchar,
  EmpName varchar, Reason varchar, DeleStatus int NOT NULL DEFAULT 0, PI_close int NOT NULL DEFAULT 0,
  close_reason varchar, convertto varchar, Emp_id int, user_id int);
CREATE TABLE IF NOT EXISTS Payment (Id serial PRIMARY KEY, Rowid int, Received_Payment numeric(18,2),
  Payment_Type varchar, Bank_Detail varchar, Payment_Date timestamp DEFAULT now(), delestatus varchar, user_id int);
CREATE TABLE IF NOT EXISTS Principal_Master (prince_id serial PRIMARY KEY, Principal_Name varchar, user_id int);
CREATE TABLE IF NOT EXISTS Monitoring_stages_id (id serial PRIMARY KEY, stages_id int, stage_name varchar,
  princ_id int, user_id int);
CREATE TABLE IF NOT EXISTS Add_Customer_PO_Details (PO_id serial PRIMARY KEY, prince_id int, Cust_id int,
  Address varchar, Date timestamp, Date_Of_Place_Order varchar, unit_Details varchar, Qty varchar,
  Payment_Terms varchar, Advance_Payment varchar, Delivery_Date varchar, Balance_Payment varchar, PBG_CG varchar,
  Remark varchar, Cust_PO_No varchar, Drawings_EC varchar, EC_Activity varchar, Comimssionin_Activity varchar,
  Pre_Commissioning_Act varchar, Balance_Payment2 varchar, Manual_Drawings varchar, CForm_Date varchar,
  CForm_Recieved varchar, OA_PI varchar, Installation_Act varchar, OA varchar, unit_Receipt_Date varchar,
  IBR_Folder_Calculation varchar, Status int, close_reason varchar, user_id int);
CREATE TABLE IF NOT EXISTS PName_codes (id serial PRIMARY KEY, PCode varchar, PName varchar, user_id int);
CREATE TABLE IF NOT EXISTS Project_master (PrID serial PRIMARY KEY, PName varchar, CID int, start_date timestamp,
  PDC_date timestamp, user_id int);
CREATE TABLE IF NOT EXISTS ProjectMain_stages (Mainstage_ID serial PRIMARY KEY, prid int, Mainstage_name varchar,
  mainstage_manager_id int, per_days_percentages numeric(10,2), start_date timestamp, PDC_date timestamp,
  Extanded_days int NOT NULL DEFAULT 0, user_id int);
CREATE TABLE IF NOT EXISTS Project_Sub_stages (substage_id serial PRIMARY KEY, Mainstage_ID int, prid int,
  sub_stage_desc varchar, EMPid int, start_date timestamp, PDC_date timestamp, substage_percentages numeric(10,2),
  Extanded_days int NOT NULL DEFAULT 0, user_id int);
CREATE TABLE IF NOT EXISTS Project_sub_sub_stage (subsubstage_id serial PRIMARY KEY, substage_id int,
  Mainstage_ID int, sub_Sub_stage_desc varchar, EMPid int, start_date timestamp, PDC_date timestamp,
  Extanded_days int NOT NULL DEFAULT 0, user_id int);
-- start_time / end_time: 'HH:MM' text
CREATE TABLE IF NOT EXISTS Work_progress (work_progress_id serial PRIMARY KEY, Prid int, Mainstage_ID int,
  substage_id int, subsubstage_id int, EID int, progress_desc varchar, progress_percentages numeric(10,2),
  add_date timestamp DEFAULT now(), start_time varchar, end_time varchar, daily_expenses_cost numeric(18,2),
  daily_expenses_description varchar, user_id int);
-- dates of the requests: 'dd-MM-yyyy' text
CREATE TABLE IF NOT EXISTS request_data_for_date (req_id serial PRIMARY KEY, main_stage_id int, sub_stage_id int,
  manager_id int, sub_stage_emp_id int, exist_comp_date varchar, proposed_comp_date varchar, reason varchar,
  request_date varchar, status int NOT NULL DEFAULT 0, not_approved_status int NOT NULL DEFAULT 0,
  not_approved_reason varchar, user_id int);
CREATE TABLE IF NOT EXISTS request_data_for_date_sub_sub_stage (req_id serial PRIMARY KEY, main_stage_id int,
  sub_stage_id int, sub_sub_stage_emp_id int, manager_id int, sub_stage_emp_id int, exist_comp_date varchar,
  proposed_comp_date varchar, reason varchar, request_date varchar, status int NOT NULL DEFAULT 0,
  not_approved_status int NOT NULL DEFAULT 0, not_approved_reason varchar, user_id int);
CREATE TABLE IF NOT EXISTS request_for_percentages_change (req_per_id serial PRIMARY KEY, sub_stage_id int,
  task_id int NOT NULL DEFAULT 0, total_per int, reason_for_delay varchar, request_date varchar,
  status int NOT NULL DEFAULT 0, not_approved_status int NOT NULL DEFAULT 0, not_approved_reason varchar, user_id int);
-- one row per notified employee; action 1 add / 2 update / 3 delete; page_name e.g. 'Paymentupdate'
CREATE TABLE IF NOT EXISTS STf_Notifications (id serial PRIMARY KEY, record_id int, user_id int, status int,
  eid int, description varchar, action int, page_name varchar, created_date timestamp DEFAULT now());
CREATE TABLE IF NOT EXISTS Enquiry_end_status_master (status_id serial PRIMARY KEY, status_desc varchar,
  status_value int, user_id int);

-- every sub stage with its dates as dd-mm-yyyy and the days left to its PDC (negative when past)
CREATE OR REPLACE VIEW Stage_days_remaining AS
SELECT ps.substage_id, ps.user_id, ps.EMPid, p.PName, pm.Mainstage_name, ps.sub_stage_desc, e.EName,
  to_char(ps.start_date, 'DD-MM-YYYY') AS start_date, to_char(ps.PDC_date, 'DD-MM-YYYY') AS pdc_date,
  (ps.PDC_date::date - current_date) AS totaldays, ps.PDC_date AS pdc, ps.Mainstage_ID
FROM Project_Sub_stages ps INNER JOIN ProjectMain_stages pm ON pm.Mainstage_ID = ps.Mainstage_ID
  INNER JOIN Project_master p ON p.PrID = pm.prid LEFT JOIN EmployeeMaster e ON e.EID = ps.EMPid;

-- an invoice's received total (the payment page's balance is Amount - Invoice_Advance_Received) is the sum of
-- its payments not deleted, recomputed whenever a payment is added, updated or deleted
CREATE OR REPLACE FUNCTION payment_received_total() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  UPDATE DebtorsMaster d SET Invoice_Advance_Received = (SELECT COALESCE(sum(p.Received_Payment), 0) FROM Payment p
    WHERE p.Rowid = d.Rowid AND p.delestatus IS DISTINCT FROM 'Y')
  WHERE d.Rowid IN (NEW.Rowid, OLD.Rowid);
  RETURN NULL;
END$$;
CREATE OR REPLACE TRIGGER payment_received_total AFTER INSERT OR UPDATE OR DELETE ON Payment
  FOR EACH ROW EXECUTE FUNCTION payment_received_total();

-- a person's AdminSignin rowid is his EmployeeMaster EID (AddExpenses and ApproveLeaves read the sign-in row id as the EID)
INSERT INTO EmployeeMaster (EID, ECode, EName, EUname, Designation, Type, email, Reporting_admin_eid, user_id) VALUES
  (1, 'E001', 'Director One', 'director@company.example', 'Director', 'A', 'director@company.example', NULL, 1),
  (2, 'E002', 'Employee One', 'employee@company.example', 'Engineer', 'E', 'employee@company.example', 1, 1)
  ON CONFLICT DO NOTHING;
INSERT INTO AdminSignin (rowid, Username, user_id) VALUES
  (1, 'director@company.example', 1), (2, 'employee@company.example', 1) ON CONFLICT DO NOTHING;
INSERT INTO tb_admin_user (id, user_id, Company_email_id, password) VALUES
  (1, 1, 'director@company.example', 'director123'), (2, 1, 'employee@company.example', 'employee123')
  ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('employeemaster', 'eid'), (SELECT max(EID) FROM EmployeeMaster));
SELECT setval(pg_get_serial_sequence('adminsignin', 'rowid'), (SELECT max(rowid) FROM AdminSignin));
SELECT setval(pg_get_serial_sequence('tb_admin_user', 'id'), (SELECT max(id) FROM tb_admin_user));

CREATE PROCEDURE SpAddExpenses AS
INSERT INTO AddExpenses (EmpID, SubmittedDate, TA, DA, Lodging, Others, Total, TANarration, OtherNarration, user_id)
VALUES (@EmpID, @SubmittedDate, @TA, @DA, @Lodging, @Others, @Total, @TANarration, @OtherNarration, @user_id);
GO

CREATE PROCEDURE SpAssignAdvance AS
INSERT INTO AssignAdvance (EmpID, AssignAdvance, AssignedDate, Balance, user_id)
VALUES (@EmpID, @AssignAdvance, @AssignedDate::date + localtime, @AssignAdvance, @user_id);
GO

CREATE PROCEDURE SpPayment AS
INSERT INTO Payment (Rowid, Received_Payment, Payment_Type, Bank_Detail, user_id)
VALUES (@Rowid, @Received_Payment, @Payment_Type, @Bank_Detail, (SELECT user_id FROM DebtorsMaster WHERE Rowid = @Rowid));
GO

CREATE PROCEDURE SpPnamecode AS
INSERT INTO PName_codes (PName, PCode) VALUES (@PName, @PCode);
GO

CREATE PROCEDURE sp_Customer_PO_Details_inasert AS
INSERT INTO Add_Customer_PO_Details (prince_id, Cust_id, Address, Date, Date_Of_Place_Order, unit_Details, Qty,
  Payment_Terms, Advance_Payment, Delivery_Date, Balance_Payment, PBG_CG, Remark, Cust_PO_No, Drawings_EC, EC_Activity,
  Comimssionin_Activity, Pre_Commissioning_Act, Balance_Payment2, Manual_Drawings, CForm_Date, CForm_Recieved, OA_PI,
  Installation_Act, OA, unit_Receipt_Date, IBR_Folder_Calculation, user_id)
VALUES (@Prince_id, @Cust_id, @Address,
  CASE WHEN @Date ~ '^\d{1,2}-\d{1,2}-\d{4}$' THEN to_date(@Date, 'DD-MM-YYYY')::timestamp
       ELSE CAST(NULLIF(@Date, '') AS timestamp) END,
  @Date_Of_Place_Order, @unit_Details, @Qty, @payment_Terms, @Advance_Payment, @Delivery_Date, @Balance_Payment,
  @PBG_CG, @Remark, @Cust_PO_No, @Drawings_EC, @EC_Activity, @Comimssionin_Activity, @Pre_Commissioning_Act,
  @Balance_Payment2, @Manual_Drawings, @CForm_Date, @CForm_Recieved, @OA_PI, @Installation_Act, @OA,
  @unit_Receipt_Date, @IBR_Folder_Calculation, @user_id);
GO

CREATE PROCEDURE sp_Customer_PO_Details_update AS
UPDATE Add_Customer_PO_Details SET Address = @Address, Date = @Date, Date_Of_Place_Order = @Date_Of_Place_Order,
  unit_Details = @unit_Details, Qty = @Qty, Payment_Terms = @payment_Terms, Advance_Payment = @Advance_Payment,
  Delivery_Date = @Delivery_Date, Balance_Payment = @Balance_Payment, PBG_CG = @PBG_CG, Remark = @Remark,
  Cust_PO_No = @Cust_PO_No, Drawings_EC = @Drawings_EC, EC_Activity = @EC_Activity,
  Comimssionin_Activity = @Comimssionin_Activity, Pre_Commissioning_Act = @Pre_Commissioning_Act,
  Balance_Payment2 = @Balance_Payment2, Manual_Drawings = @Manual_Drawings, CForm_Date = @CForm_Date,
  CForm_Recieved = @CForm_Recieved, OA_PI = @OA_PI, Installation_Act = @Installation_Act, OA = @OA,
  unit_Receipt_Date = @unit_Receipt_Date, IBR_Folder_Calculation = @IBR_Folder_Calculation
WHERE PO_id = @PO_id AND user_id = @user_id;
GO

CREATE PROCEDURE sp_select_principal AS
SELECT p.prince_id, p.Principal_Name, m.id, m.stages_id, m.stage_name
FROM Monitoring_stages_id m INNER JOIN Principal_Master p ON p.prince_id = m.princ_id
WHERE m.princ_id = @Prince_id AND m.user_id = @user_id ORDER BY m.stages_id;
GO

CREATE PROCEDURE sp_bind_dropdown_enquiry_end_status AS
SELECT status_id, status_desc FROM Enquiry_end_status_master
WHERE user_id = @user_id AND status_value = @status_Value ORDER BY status_desc;
GO

CREATE PROCEDURE sp_update_Monitoring_stages_close_ref AS
UPDATE Add_Customer_PO_Details SET Status = 1, close_reason = @Resaon WHERE PO_id = @PO_id AND user_id = @user_id;
GO

CREATE PROCEDURE sp_insert_request_for_date_app AS
INSERT INTO request_data_for_date (exist_comp_date, proposed_comp_date, main_stage_id, sub_stage_id, manager_id,
  sub_stage_emp_id, reason, request_date, status, user_id)
VALUES (@exist_comp_date, @proposed_comp_date, @main_stage_id, @sub_stage_id, @manager_id, @sub_stage_emp_id,
  @reason, @request_date, @status, @user_id);
GO

CREATE PROCEDURE sp_insert_request_percenntages AS
INSERT INTO request_for_percentages_change (total_per, sub_stage_id, reason_for_delay, request_date, status, user_id)
VALUES (@total_per, @sub_stage_id, @reason_for_delay, @request_date, @status, @user_id);
GO

CREATE PROCEDURE select_percentages_alert_list AS
SELECT ps.substage_id, p.PName, pm.Mainstage_name, ps.sub_stage_desc, e.EName,
  to_char(ps.PDC_date, 'DD-MM-YYYY') AS pdc_date, (ps.PDC_date::date - current_date) AS days_remaining,
  COALESCE(w.done, 0) AS completed_percentages, 100 - COALESCE(w.done, 0) AS remaining_percentages
FROM Project_Sub_stages ps INNER JOIN ProjectMain_stages pm ON pm.Mainstage_ID = ps.Mainstage_ID
  INNER JOIN Project_master p ON p.PrID = pm.prid LEFT JOIN EmployeeMaster e ON e.EID = ps.EMPid
  LEFT JOIN (SELECT substage_id, sum(progress_percentages) AS done FROM Work_progress GROUP BY substage_id) w
    ON w.substage_id = ps.substage_id
WHERE ps.user_id = @user_id ORDER BY ps.PDC_date, ps.substage_id;
GO

CREATE PROCEDURE select_Days_remaining_to_complete_stage_list AS
SELECT substage_id, PName, Mainstage_name, sub_stage_desc, EName, start_date, pdc_date, totaldays
FROM Stage_days_remaining WHERE user_id = @User_id ORDER BY pdc, substage_id;
GO

CREATE PROCEDURE select_Days_remaining_to_complete_stage_list_employee AS
SELECT substage_id, PName, Mainstage_name, sub_stage_desc, EName, start_date, pdc_date, totaldays
FROM Stage_days_remaining WHERE user_id = @User_id AND EMPid = @eid ORDER BY pdc, substage_id;
GO

CREATE PROCEDURE sp_select_employee_list_report AS
SELECT EID, ECode, EName, Designation, email FROM EmployeeMaster WHERE user_id = @user_id ORDER BY EName;
GO

-- from_date / to_date: 'd/M/yyyy' or 'dd/MM/yyyy'; add_date comes back as 'DD/MM/YYYY' text
CREATE PROCEDURE sp_select_employee_wise_reoprt AS
SELECT w.work_progress_id, w.progress_desc, w.progress_percentages, to_char(w.add_date, 'DD/MM/YYYY') AS add_date,
  w.daily_expenses_cost, w.daily_expenses_description, c.CName, p.PName, pm.Mainstage_name, ps.sub_stage_desc,
  w.subsubstage_id AS p_sub_ss, pss.sub_Sub_stage_desc, w.start_time, w.end_time,
  to_char(CAST(NULLIF(w.end_time, '') AS time) - CAST(NULLIF(w.start_time, '') AS time), 'HH24:MI') AS Total_time
FROM Work_progress w LEFT JOIN Project_master p ON p.PrID = w.Prid LEFT JOIN ClientMaster c ON c.CID = p.CID
  LEFT JOIN ProjectMain_stages pm ON pm.Mainstage_ID = w.Mainstage_ID
  LEFT JOIN Project_Sub_stages ps ON ps.substage_id = w.substage_id
  LEFT JOIN Project_sub_sub_stage pss ON pss.subsubstage_id = w.subsubstage_id
WHERE w.user_id = CAST(@user_id AS int) AND w.EID = CAST(NULLIF(@emp_id, '') AS int)
  AND w.add_date >= to_date(@from_date, 'DD/MM/YYYY') AND w.add_date < to_date(@to_date, 'DD/MM/YYYY') + 1
ORDER BY w.add_date::date, w.start_time, w.work_progress_id;
GO

-- dateval: the add_date text of the report ('DD/MM/YYYY'); one row: the day's total 'HH:MM'
CREATE PROCEDURE select_employeewise_work_times AS
SELECT to_char(sum(CAST(NULLIF(end_time, '') AS time) - CAST(NULLIF(start_time, '') AS time)), 'HH24:MI') AS to_tal_ti_me
FROM Work_progress WHERE EID = @empid AND user_id = @user_id AND to_char(add_date, 'DD/MM/YYYY') = @dateval;
GO
