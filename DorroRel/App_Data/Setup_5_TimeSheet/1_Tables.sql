-- TimeSheet schema: activity types, project categories, the projects and their activities, each for a customer that
-- is a CRM organisation or person (CRM.Organizations, CRM.Persons; no foreign key across databases,
-- so each can be dropped on its own). Project_Status holds ProjectStatus (0 Planned, 1 InProgress,
-- 2 OnHold, 3 Completed, 4 Cancelled).
CREATE DATABASE IF NOT EXISTS TimeSheet CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS TimeSheet.Activity_Types (
    Activity_Type_ID    smallint NOT NULL AUTO_INCREMENT,
    Activity_Type_Name  varchar(64) NOT NULL,
    Activity_Category   varchar(64) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Activity_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS TimeSheet.Project_Categories (
    Category_ID         smallint NOT NULL AUTO_INCREMENT,
    Category_Name       varchar(64) NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Category_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS TimeSheet.Projects (
    Project_ID          int NOT NULL AUTO_INCREMENT,
    Project_Title       varchar(256) NOT NULL,
    Organization_ID     int NULL,
    Person_ID           int NULL,
    End_Customer        varchar(256) NULL,
    Category_ID         smallint NULL,
    Project_Status      tinyint unsigned NOT NULL DEFAULT 0,
    Scheduled_Start     datetime NOT NULL,
    Scheduled_End       datetime NOT NULL,
    Started_On          datetime NULL,
    Ended_On            datetime NULL,
    Project_Manager     varchar(128) NULL,
    Contact_Details     varchar(512) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Project_ID),
    KEY IX_Projects_Title (Project_Title),
    KEY IX_Projects_Organization (Organization_ID),
    KEY IX_Projects_Person (Person_ID),
    CONSTRAINT FK_Projects_Category FOREIGN KEY (Category_ID) REFERENCES TimeSheet.Project_Categories (Category_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS TimeSheet.Activities (
    Activity_ID             bigint NOT NULL AUTO_INCREMENT,
    Project_ID              int NULL,
    Organization_ID         int NULL,
    Person_ID               int NULL,
    End_Customer            varchar(256) NULL,
    Activity_Status_ID      tinyint unsigned NOT NULL DEFAULT 0,
    Activity_Type_ID        smallint NULL,
    Title                   varchar(256) NOT NULL,
    Scheduled_Start         datetime NOT NULL,
    Scheduled_End           datetime NOT NULL,
    Assigned_On             datetime NULL,
    Assigned_To             varchar(128) NULL,
    Deadline_On             datetime NULL,
    Started_On              datetime NULL,
    Ended_On                datetime NULL,
    Reminder_On             datetime NULL,
    Requested_By            varchar(128) NULL,
    Requesting_Department   varchar(128) NULL,
    Completed_By            varchar(128) NULL,
    Logged_By               varchar(128) NULL,
    Billable                boolean NOT NULL DEFAULT FALSE,
    Invoice_IDs             varchar(256) NULL,
    Duration_In_Minutes     int NULL,
    Updated_On              datetime NOT NULL,
    Updated_By              varchar(128) NULL,
    PRIMARY KEY (Activity_ID),
    KEY IX_Activities_Project (Project_ID),
    CONSTRAINT FK_Activities_Type FOREIGN KEY (Activity_Type_ID) REFERENCES TimeSheet.Activity_Types (Activity_Type_ID)
) CHARACTER SET utf8mb4
GO
