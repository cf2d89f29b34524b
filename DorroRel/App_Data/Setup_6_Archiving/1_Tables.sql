-- Archiving schema: the documents with their categories, and the links of each document to
-- organisations and persons (CRM), invoices (Billing), projects and activities (TimeSheet).
-- The linked keys of the other schemas are plain indexed columns: a foreign key across databases
-- would keep those databases from being dropped and made afresh on their own.
CREATE DATABASE IF NOT EXISTS Archiving CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Document_Categories (
    Category_ID         smallint NOT NULL AUTO_INCREMENT,
    Category_Name       varchar(64) NOT NULL,
    Sub_Category        varchar(64) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Category_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents (
    Document_ID         bigint NOT NULL AUTO_INCREMENT,
    Title               varchar(256) NOT NULL,
    External_URL        varchar(1024) NULL,
    Document_Date       datetime NOT NULL,
    Expiring_Date       datetime NULL,
    Closing_Date        datetime NULL,
    External_ID         varchar(128) NULL,
    Category_ID         smallint NULL,
    Document_Status_ID  tinyint unsigned NOT NULL DEFAULT 0,
    Added_On            datetime NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Document_ID),
    KEY IX_Documents_Added_On (Added_On),
    CONSTRAINT FK_Documents_Category FOREIGN KEY (Category_ID) REFERENCES Archiving.Document_Categories (Category_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents_To_Organizations (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Document_ID         bigint NOT NULL,
    Organization_ID     int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Documents_To_Organizations (Document_ID, Organization_ID),
    KEY IX_Documents_To_Organizations_Organization (Organization_ID),
    CONSTRAINT FK_Documents_To_Organizations_Document FOREIGN KEY (Document_ID) REFERENCES Archiving.Documents (Document_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents_To_Persons (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Document_ID         bigint NOT NULL,
    Person_ID           int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Documents_To_Persons (Document_ID, Person_ID),
    KEY IX_Documents_To_Persons_Person (Person_ID),
    CONSTRAINT FK_Documents_To_Persons_Document FOREIGN KEY (Document_ID) REFERENCES Archiving.Documents (Document_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents_To_Invoices (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Document_ID         bigint NOT NULL,
    Invoice_ID          int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Documents_To_Invoices (Document_ID, Invoice_ID),
    KEY IX_Documents_To_Invoices_Invoice (Invoice_ID),
    CONSTRAINT FK_Documents_To_Invoices_Document FOREIGN KEY (Document_ID) REFERENCES Archiving.Documents (Document_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents_To_Projects (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Document_ID         bigint NOT NULL,
    Project_ID          int NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Documents_To_Projects (Document_ID, Project_ID),
    KEY IX_Documents_To_Projects_Project (Project_ID),
    CONSTRAINT FK_Documents_To_Projects_Document FOREIGN KEY (Document_ID) REFERENCES Archiving.Documents (Document_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Archiving.Documents_To_Activities (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Document_ID         bigint NOT NULL,
    Activity_ID         bigint NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Documents_To_Activities (Document_ID, Activity_ID),
    KEY IX_Documents_To_Activities_Activity (Activity_ID),
    CONSTRAINT FK_Documents_To_Activities_Document FOREIGN KEY (Document_ID) REFERENCES Archiving.Documents (Document_ID)
) CHARACTER SET utf8mb4
GO
