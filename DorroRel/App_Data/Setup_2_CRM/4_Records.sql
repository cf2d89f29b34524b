-- CRM records: persons' activities, the custom field values of persons (text, integer, flag) and
-- of organisations (integer, formatted text), with their procedures, and the procedures of
-- organisation sites and person contacts. Each parameter carries the name the repositories pass
-- (less its leading sign); columns are written with their table's alias.
CREATE TABLE IF NOT EXISTS CRM.Pers_Activities (
    Activity_ID             bigint NOT NULL AUTO_INCREMENT,
    Person_ID               int NOT NULL,
    Activity_Status_ID      tinyint unsigned NOT NULL DEFAULT 0,
    Activity_Status_Comment varchar(256) NULL,
    Activity_Type_ID        smallint NOT NULL,
    Title                   varchar(1024) NOT NULL,
    Details                 text NULL,
    Scheduled_For           datetime NULL,
    Reminder_On             datetime NULL,
    Started_On              datetime NULL,
    Completed_On            datetime NULL,
    Requested_By            varchar(128) NULL,
    Completed_By            varchar(128) NULL,
    Billable                boolean NOT NULL DEFAULT FALSE,
    Invoice_IDs             varchar(256) NULL,
    Duration_In_Minutes     int NULL,
    Updated_On              datetime NOT NULL,
    Updated_By              varchar(128) NULL,
    PRIMARY KEY (Activity_ID),
    CONSTRAINT FK_Pers_Activities_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Pers_Activities_Type FOREIGN KEY (Activity_Type_ID) REFERENCES CRM.Pers_Activity_Types (Activity_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_String_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Person_ID           int NOT NULL,
    Field_ID            smallint NOT NULL,
    Field_Value         varchar(1024) NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    CONSTRAINT FK_Pers_String_Fields_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Pers_String_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Pers_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Integer_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Person_ID           int NOT NULL,
    Field_ID            smallint NOT NULL,
    Field_Value         int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    CONSTRAINT FK_Pers_Integer_Fields_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Pers_Integer_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Pers_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Integer_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Field_ID            smallint NOT NULL,
    Field_Value         int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    CONSTRAINT FK_Orgs_Integer_Fields_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Orgs_Integer_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Orgs_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Hugetext_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Field_ID            smallint NOT NULL,
    Field_Value         mediumtext NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    CONSTRAINT FK_Orgs_Hugetext_Fields_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Orgs_Hugetext_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Orgs_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO

-- Organisation sites.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Sites_Ins(OUT SiteID int, IN OrganizationID int, IN ContactStatusID tinyint unsigned, IN SiteName varchar(128), IN Country varchar(3), IN Region varchar(128), IN StateProvince varchar(128), IN City varchar(64), IN StreetAddress1 varchar(128), IN StreetAddress2 varchar(128), IN StreetAddress3 varchar(128), IN Department varchar(128), IN Directions varchar(128), IN ZIPPostCode varchar(32), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Orgs_Sites (Organization_ID, Contact_Status_ID, Site_Name, Country, Region, State_Province, City,
        Street_Address_1, Street_Address_2, Street_Address_3, Department, Directions, ZIP_Post_Code, Updated_On, Updated_By)
    VALUES (OrganizationID, ContactStatusID, SiteName, Country, Region, StateProvince, City,
        StreetAddress1, StreetAddress2, StreetAddress3, Department, Directions, ZIPPostCode, UpdatedOn, UpdatedBy);
    SET SiteID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Sites_Upd(IN SiteID int, IN OrganizationID int, IN ContactStatusID tinyint unsigned, IN SiteName varchar(128), IN Country varchar(3), IN Region varchar(128), IN StateProvince varchar(128), IN City varchar(64), IN StreetAddress1 varchar(128), IN StreetAddress2 varchar(128), IN StreetAddress3 varchar(128), IN Department varchar(128), IN Directions varchar(128), IN ZIPPostCode varchar(32), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Orgs_Sites st
    SET st.Organization_ID = OrganizationID, st.Contact_Status_ID = ContactStatusID, st.Site_Name = SiteName,
        st.Country = Country, st.Region = Region, st.State_Province = StateProvince, st.City = City,
        st.Street_Address_1 = StreetAddress1, st.Street_Address_2 = StreetAddress2, st.Street_Address_3 = StreetAddress3,
        st.Department = Department, st.Directions = Directions, st.ZIP_Post_Code = ZIPPostCode,
        st.Updated_On = UpdatedOn, st.Updated_By = UpdatedBy
    WHERE st.Site_ID = SiteID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Sites_Sel(IN SiteID int)
BEGIN
    SELECT st.Site_ID, st.Organization_ID, st.Contact_Status_ID, st.Site_Name, st.Country, st.Region, st.State_Province, st.City,
        st.Street_Address_1, st.Street_Address_2, st.Street_Address_3, st.Department, st.Directions, st.ZIP_Post_Code, st.Updated_On, st.Updated_By
    FROM CRM.Orgs_Sites st
    WHERE st.Site_ID = SiteID;
END
GO
-- Every site of the organisation.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Sites_Grid_1(IN OrganizationID int)
BEGIN
    SELECT st.Site_ID, st.Organization_ID, st.Contact_Status_ID, st.Site_Name, st.Country, st.Region, st.State_Province, st.City,
        st.Street_Address_1, st.Street_Address_2, st.Street_Address_3, st.Department, st.Directions, st.ZIP_Post_Code, st.Updated_On, st.Updated_By
    FROM CRM.Orgs_Sites st
    WHERE st.Organization_ID = OrganizationID
    ORDER BY st.Country, st.City, st.Site_Name, st.Site_ID;
END
GO
-- The organisation's sites other than its home (headquarters) and billing ones.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Sites_Grid_2(IN OrganizationID int)
BEGIN
    SELECT st.Site_ID, st.Organization_ID, st.Contact_Status_ID, st.Site_Name, st.Country, st.Region, st.State_Province, st.City,
        st.Street_Address_1, st.Street_Address_2, st.Street_Address_3, st.Department, st.Directions, st.ZIP_Post_Code, st.Updated_On, st.Updated_By
    FROM CRM.Orgs_Sites st
        INNER JOIN CRM.Organizations o ON o.Organization_ID = st.Organization_ID
    WHERE st.Organization_ID = OrganizationID
      AND st.Site_ID <> IFNULL(o.Site_ID_Headquarter, 0) AND st.Site_ID <> IFNULL(o.Site_ID_Billing, 0)
    ORDER BY st.Country, st.City, st.Site_Name, st.Site_ID;
END
GO

-- Person activities.
CREATE OR REPLACE PROCEDURE CRM.Pers_Activities_Ins(OUT ActivityID bigint, IN PersonID int, IN ActivityStatusID tinyint unsigned, IN ActivityStatusComment varchar(256), IN ActivityTypeID smallint, IN Title varchar(1024), IN Details text, IN ScheduledFor datetime, IN ReminderOn datetime, IN StartedOn datetime, IN CompletedOn datetime, IN RequestedBy varchar(128), IN CompletedBy varchar(128), IN Billable boolean, IN InvoiceIDs varchar(256), IN DurationInMinutes int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_Activities (Person_ID, Activity_Status_ID, Activity_Status_Comment, Activity_Type_ID, Title, Details,
        Scheduled_For, Reminder_On, Started_On, Completed_On, Requested_By, Completed_By, Billable, Invoice_IDs, Duration_In_Minutes, Updated_On, Updated_By)
    VALUES (PersonID, ActivityStatusID, ActivityStatusComment, ActivityTypeID, Title, Details,
        ScheduledFor, ReminderOn, StartedOn, CompletedOn, RequestedBy, CompletedBy, Billable, InvoiceIDs, DurationInMinutes, UpdatedOn, UpdatedBy);
    SET ActivityID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activities_Upd(IN ActivityID bigint, IN PersonID int, IN ActivityStatusID tinyint unsigned, IN ActivityStatusComment varchar(256), IN ActivityTypeID smallint, IN Title varchar(1024), IN Details text, IN ScheduledFor datetime, IN ReminderOn datetime, IN StartedOn datetime, IN CompletedOn datetime, IN RequestedBy varchar(128), IN CompletedBy varchar(128), IN Billable boolean, IN InvoiceIDs varchar(256), IN DurationInMinutes int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Pers_Activities a
    SET a.Person_ID = PersonID, a.Activity_Status_ID = ActivityStatusID, a.Activity_Status_Comment = ActivityStatusComment,
        a.Activity_Type_ID = ActivityTypeID, a.Title = Title, a.Details = Details, a.Scheduled_For = ScheduledFor,
        a.Reminder_On = ReminderOn, a.Started_On = StartedOn, a.Completed_On = CompletedOn, a.Requested_By = RequestedBy,
        a.Completed_By = CompletedBy, a.Billable = Billable, a.Invoice_IDs = InvoiceIDs, a.Duration_In_Minutes = DurationInMinutes,
        a.Updated_On = UpdatedOn, a.Updated_By = UpdatedBy
    WHERE a.Activity_ID = ActivityID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activities_Sel(IN ActivityID bigint)
BEGIN
    SELECT a.Activity_ID, a.Person_ID, a.Activity_Status_ID, a.Activity_Status_Comment, a.Activity_Type_ID, a.Title, a.Details,
        a.Scheduled_For, a.Reminder_On, a.Started_On, a.Completed_On, a.Requested_By, a.Completed_By, a.Billable, a.Invoice_IDs,
        a.Duration_In_Minutes, a.Updated_On, a.Updated_By
    FROM CRM.Pers_Activities a
    WHERE a.Activity_ID = ActivityID;
END
GO
-- The person's activities, the latest scheduled first.
CREATE OR REPLACE PROCEDURE CRM.Pers_Activities_Grid_1(IN PersonID int)
BEGIN
    SELECT a.Activity_ID, a.Person_ID, a.Activity_Status_ID, a.Activity_Status_Comment, a.Activity_Type_ID, a.Title, a.Details,
        a.Scheduled_For, a.Reminder_On, a.Started_On, a.Completed_On, a.Requested_By, a.Completed_By, a.Billable, a.Invoice_IDs,
        a.Duration_In_Minutes, a.Updated_On, a.Updated_By
    FROM CRM.Pers_Activities a
    WHERE a.Person_ID = PersonID
    ORDER BY a.Scheduled_For DESC, a.Activity_ID DESC;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activities_Del(IN ActivityID bigint)
BEGIN
    DELETE a FROM CRM.Pers_Activities a WHERE a.Activity_ID = ActivityID;
END
GO

-- Person contacts.
CREATE OR REPLACE PROCEDURE CRM.Pers_Contacts_Ins(OUT ContactID bigint, IN PersonID int, IN SiteID int, IN Contact varchar(256), IN Comments varchar(256), IN ContactTypeID tinyint unsigned, IN ContactStatusID tinyint unsigned, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_Contacts (Person_ID, Site_ID, Contact_Type_ID, Contact_Status_ID, Contact, Comments, Updated_On, Updated_By)
    VALUES (PersonID, SiteID, ContactTypeID, ContactStatusID, Contact, Comments, UpdatedOn, UpdatedBy);
    SET ContactID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Contacts_Upd(IN ContactID bigint, IN PersonID int, IN SiteID int, IN Contact varchar(256), IN Comments varchar(256), IN ContactTypeID tinyint unsigned, IN ContactStatusID tinyint unsigned, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Pers_Contacts c
    SET c.Person_ID = PersonID, c.Site_ID = SiteID, c.Contact_Type_ID = ContactTypeID, c.Contact_Status_ID = ContactStatusID,
        c.Contact = Contact, c.Comments = Comments, c.Updated_On = UpdatedOn, c.Updated_By = UpdatedBy
    WHERE c.Contact_ID = ContactID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Contacts_Sel(IN ContactID bigint)
BEGIN
    SELECT c.Contact_ID, c.Person_ID, c.Site_ID, c.Contact_Type_ID, c.Contact_Status_ID, c.Contact, c.Comments, c.Updated_On, c.Updated_By
    FROM CRM.Pers_Contacts c
    WHERE c.Contact_ID = ContactID;
END
GO
-- The person's contacts by type, in the order they were added.
CREATE OR REPLACE PROCEDURE CRM.Pers_Contacts_Grid_1(IN PersonID int)
BEGIN
    SELECT c.Contact_ID, c.Person_ID, c.Site_ID, c.Contact_Type_ID, c.Contact_Status_ID, c.Contact, c.Comments, c.Updated_On, c.Updated_By
    FROM CRM.Pers_Contacts c
    WHERE c.Person_ID = PersonID
    ORDER BY c.Contact_Type_ID, c.Contact_ID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Contacts_Del(IN ContactID bigint)
BEGIN
    DELETE c FROM CRM.Pers_Contacts c WHERE c.Contact_ID = ContactID;
END
GO

-- Person integer values.
CREATE OR REPLACE PROCEDURE CRM.Pers_Integer_Fields_Ins(OUT RecordID bigint, IN PersonID int, IN FieldID smallint, IN FieldValue int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_Integer_Fields (Person_ID, Field_ID, Field_Value, Updated_On, Updated_By)
    VALUES (PersonID, FieldID, FieldValue, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Integer_Fields_Upd(IN RecordID bigint, IN FieldID smallint, IN FieldValue int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Pers_Integer_Fields v
    SET v.Field_ID = FieldID, v.Field_Value = FieldValue, v.Updated_On = UpdatedOn, v.Updated_By = UpdatedBy
    WHERE v.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Integer_Fields_Sel(IN RecordID bigint)
BEGIN
    SELECT v.Record_ID, v.Person_ID, v.Field_ID, f.Field_Category, f.Field_Name, v.Field_Value, v.Updated_On, v.Updated_By
    FROM CRM.Pers_Integer_Fields v
        INNER JOIN CRM.Pers_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Integer_Fields_Grid_1(IN PersonID int)
BEGIN
    SELECT v.Record_ID, v.Person_ID, v.Field_ID, f.Field_Category, f.Field_Name, v.Field_Value, v.Updated_On, v.Updated_By
    FROM CRM.Pers_Integer_Fields v
        INNER JOIN CRM.Pers_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Person_ID = PersonID
    ORDER BY f.Field_Category, f.Field_Name, v.Record_ID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Integer_Fields_Del(IN RecordID bigint)
BEGIN
    DELETE v FROM CRM.Pers_Integer_Fields v WHERE v.Record_ID = RecordID;
END
GO

-- Person text values.
CREATE OR REPLACE PROCEDURE CRM.Pers_String_Fields_Ins(OUT RecordID bigint, IN PersonID int, IN FieldID smallint, IN FieldValue varchar(1024), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_String_Fields (Person_ID, Field_ID, Field_Value, Updated_On, Updated_By)
    VALUES (PersonID, FieldID, FieldValue, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_String_Fields_Upd(IN RecordID bigint, IN FieldID smallint, IN FieldValue varchar(1024), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Pers_String_Fields v
    SET v.Field_ID = FieldID, v.Field_Value = FieldValue, v.Updated_On = UpdatedOn, v.Updated_By = UpdatedBy
    WHERE v.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_String_Fields_Grid_1(IN PersonID int)
BEGIN
    SELECT v.Record_ID, v.Person_ID, v.Field_ID, f.Field_Category, f.Field_Name, v.Field_Value, v.Updated_On, v.Updated_By
    FROM CRM.Pers_String_Fields v
        INNER JOIN CRM.Pers_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Person_ID = PersonID
    ORDER BY f.Field_Category, f.Field_Name, v.Record_ID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_String_Fields_Del(IN RecordID bigint)
BEGIN
    DELETE v FROM CRM.Pers_String_Fields v WHERE v.Record_ID = RecordID;
END
GO

-- Person flags: a flag is set by its row; the comments are those of its field name.
CREATE OR REPLACE PROCEDURE CRM.Pers_Flag_Fields_Ins(OUT RecordID bigint, IN PersonID int, IN FieldID smallint, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_Flag_Fields (Person_ID, Field_ID, Updated_On, Updated_By)
    VALUES (PersonID, FieldID, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Flag_Fields_Grid_1(IN PersonID int)
BEGIN
    SELECT v.Record_ID, v.Person_ID, v.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, v.Updated_On, v.Updated_By
    FROM CRM.Pers_Flag_Fields v
        INNER JOIN CRM.Pers_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Person_ID = PersonID
    ORDER BY f.Field_Category, f.Field_Name;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Flag_Fields_Del(IN RecordID bigint)
BEGIN
    DELETE v FROM CRM.Pers_Flag_Fields v WHERE v.Record_ID = RecordID;
END
GO

-- Organisation integer values.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Integer_Fields_Ins(OUT RecordID bigint, IN OrganizationID int, IN FieldID smallint, IN FieldValue int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Orgs_Integer_Fields (Organization_ID, Field_ID, Field_Value, Updated_On, Updated_By)
    VALUES (OrganizationID, FieldID, FieldValue, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Integer_Fields_Upd(IN RecordID bigint, IN FieldID smallint, IN FieldValue int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Orgs_Integer_Fields v
    SET v.Field_ID = FieldID, v.Field_Value = FieldValue, v.Updated_On = UpdatedOn, v.Updated_By = UpdatedBy
    WHERE v.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Integer_Fields_Grid_1(IN OrganizationID int)
BEGIN
    SELECT v.Record_ID, v.Organization_ID, v.Field_ID, f.Field_Category, f.Field_Name, v.Field_Value, v.Updated_On, v.Updated_By
    FROM CRM.Orgs_Integer_Fields v
        INNER JOIN CRM.Orgs_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Organization_ID = OrganizationID
    ORDER BY f.Field_Category, f.Field_Name, v.Record_ID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Integer_Fields_Del(IN RecordID bigint)
BEGIN
    DELETE v FROM CRM.Orgs_Integer_Fields v WHERE v.Record_ID = RecordID;
END
GO

-- Organisation formatted text values (HTML).
CREATE OR REPLACE PROCEDURE CRM.Orgs_Hugetext_Fields_Ins(OUT RecordID bigint, IN OrganizationID int, IN FieldID smallint, IN FieldValue mediumtext, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Orgs_Hugetext_Fields (Organization_ID, Field_ID, Field_Value, Updated_On, Updated_By)
    VALUES (OrganizationID, FieldID, FieldValue, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Hugetext_Fields_Upd(IN RecordID bigint, IN FieldID smallint, IN FieldValue mediumtext, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Orgs_Hugetext_Fields v
    SET v.Field_ID = FieldID, v.Field_Value = FieldValue, v.Updated_On = UpdatedOn, v.Updated_By = UpdatedBy
    WHERE v.Record_ID = RecordID;
END
GO
-- The latest first.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Hugetext_Fields_Grid_1(IN OrganizationID int)
BEGIN
    SELECT v.Record_ID, v.Organization_ID, v.Field_ID, f.Field_Category, f.Field_Name, v.Field_Value, v.Updated_On, v.Updated_By
    FROM CRM.Orgs_Hugetext_Fields v
        INNER JOIN CRM.Orgs_Field_Names f ON f.Field_ID = v.Field_ID
    WHERE v.Organization_ID = OrganizationID
    ORDER BY v.Updated_On DESC, v.Record_ID DESC;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Hugetext_Fields_Del(IN RecordID bigint)
BEGIN
    DELETE v FROM CRM.Orgs_Hugetext_Fields v WHERE v.Record_ID = RecordID;
END
GO
