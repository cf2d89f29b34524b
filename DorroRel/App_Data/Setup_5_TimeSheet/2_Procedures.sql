-- Activity types and project categories (Repository.TimeSheet.Activities and Projects). An update
-- with no name matches no row, so it reports 0 rows, as an insert without one does.
CREATE OR REPLACE PROCEDURE TimeSheet.Activity_Types_Grid_1()
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Category, t.Updated_On, t.Updated_By
    FROM TimeSheet.Activity_Types t
    ORDER BY t.Activity_Category, t.Activity_Type_Name;
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Activity_Types_Sel(IN ActivityTypeID smallint)
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Category, t.Updated_On, t.Updated_By
    FROM TimeSheet.Activity_Types t
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Activity_Types_Ins(OUT ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityCategory varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO TimeSheet.Activity_Types (Activity_Type_Name, Activity_Category, Updated_On, Updated_By)
    VALUES (NULLIF(ActivityTypeName, ''), ActivityCategory, UpdatedOn, UpdatedBy);
    SET ActivityTypeID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Activity_Types_Upd(IN ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityCategory varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE TimeSheet.Activity_Types t
    SET t.Activity_Type_Name = ActivityTypeName, t.Activity_Category = ActivityCategory,
        t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Activity_Type_ID = ActivityTypeID AND ActivityTypeName <> '';
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Project_Categories_Grid_1()
BEGIN
    SELECT c.Category_ID, c.Category_Name, c.Updated_On, c.Updated_By
    FROM TimeSheet.Project_Categories c
    ORDER BY c.Category_Name;
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Project_Categories_Sel(IN CategoryID smallint)
BEGIN
    SELECT c.Category_ID, c.Category_Name, c.Updated_On, c.Updated_By
    FROM TimeSheet.Project_Categories c
    WHERE c.Category_ID = CategoryID;
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Project_Categories_Ins(OUT CategoryID smallint, IN CategoryName varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO TimeSheet.Project_Categories (Category_Name, Updated_On, Updated_By)
    VALUES (NULLIF(CategoryName, ''), UpdatedOn, UpdatedBy);
    SET CategoryID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE TimeSheet.Project_Categories_Upd(IN CategoryID smallint, IN CategoryName varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE TimeSheet.Project_Categories c
    SET c.Category_Name = CategoryName, c.Updated_On = UpdatedOn, c.Updated_By = UpdatedBy
    WHERE c.Category_ID = CategoryID AND CategoryName <> '';
END
GO
-- The projects search: a NULL criterion does not filter. Title, Customer, ProjectManager and
-- ContactDetails are LIKE patterns; the customer is the organisation's name or the person's
-- "First Last" name. ScheduledAfter and ScheduledBefore bound the schedule: it starts on or after
-- the one and ends on or before the other. IDs lists project IDs separated by commas.
CREATE OR REPLACE PROCEDURE TimeSheet.Projects_Search(IN Title varchar(256), IN Customer varchar(256), IN ScheduledAfter datetime, IN ScheduledBefore datetime, IN IDs varchar(1024), IN ProjectManager varchar(128), IN ContactDetails varchar(512), IN CategoryID smallint, IN Status tinyint unsigned)
BEGIN
    SELECT p.Project_ID, p.Project_Title, p.Organization_ID, p.Person_ID,
        COALESCE(o.Org_Name, CONCAT(pe.First_Name, ' ', pe.Last_Name)) AS Customer_Name, p.End_Customer,
        p.Category_ID, p.Project_Status, p.Scheduled_Start, p.Scheduled_End, p.Started_On, p.Ended_On,
        p.Project_Manager, p.Contact_Details, p.Updated_On, p.Updated_By
    FROM TimeSheet.Projects p
        LEFT JOIN CRM.Organizations o ON o.Organization_ID = p.Organization_ID
        LEFT JOIN CRM.Persons pe ON pe.Person_ID = p.Person_ID
    WHERE (Title IS NULL OR p.Project_Title LIKE Title)
        AND (Customer IS NULL OR o.Org_Name LIKE Customer OR CONCAT(pe.First_Name, ' ', pe.Last_Name) LIKE Customer)
        AND (ScheduledAfter IS NULL OR p.Scheduled_Start >= ScheduledAfter)
        AND (ScheduledBefore IS NULL OR p.Scheduled_End <= ScheduledBefore)
        AND (IDs IS NULL OR FIND_IN_SET(p.Project_ID, IDs) > 0)
        AND (ProjectManager IS NULL OR p.Project_Manager LIKE ProjectManager)
        AND (ContactDetails IS NULL OR p.Contact_Details LIKE ContactDetails)
        AND (CategoryID IS NULL OR p.Category_ID = CategoryID)
        AND (Status IS NULL OR p.Project_Status = Status)
    ORDER BY p.Scheduled_Start DESC, p.Project_ID DESC;
END
GO
