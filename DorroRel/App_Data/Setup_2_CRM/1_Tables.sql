-- CRM schema: the lookups (segments, custom field names, activity and relation types), the
-- organisations and persons with their sites, contacts and flag values, and the
-- organisation-person relations. Country columns hold ISO 3166 alpha-3 codes (Geography.Countries).
CREATE DATABASE IF NOT EXISTS CRM CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Segments (
    Segment_ID          tinyint unsigned NOT NULL AUTO_INCREMENT,
    Segment_Name        varchar(64) NOT NULL,
    Segment_Comments    varchar(256) NULL,
    PRIMARY KEY (Segment_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Segments (
    Segment_ID          tinyint unsigned NOT NULL AUTO_INCREMENT,
    Segment_Name        varchar(64) NOT NULL,
    Segment_Comments    varchar(256) NULL,
    PRIMARY KEY (Segment_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Field_Names (
    Field_ID            smallint NOT NULL AUTO_INCREMENT,
    Field_Category      varchar(64) NULL,
    Field_Name          varchar(64) NOT NULL,
    Field_Comments      text NULL,
    Is_Unique           boolean NOT NULL DEFAULT FALSE,
    Is_Retired          boolean NOT NULL DEFAULT FALSE,
    Field_Type_ID       tinyint unsigned NOT NULL,
    PRIMARY KEY (Field_ID),
    KEY IX_Orgs_Field_Names_Type (Field_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Field_Names (
    Field_ID            smallint NOT NULL AUTO_INCREMENT,
    Field_Category      varchar(64) NULL,
    Field_Name          varchar(64) NOT NULL,
    Field_Comments      text NULL,
    Is_Unique           boolean NOT NULL DEFAULT FALSE,
    Is_Retired          boolean NOT NULL DEFAULT FALSE,
    Field_Type_ID       tinyint unsigned NOT NULL,
    PRIMARY KEY (Field_ID),
    KEY IX_Pers_Field_Names_Type (Field_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Activity_Types (
    Activity_Type_ID        smallint NOT NULL AUTO_INCREMENT,
    Activity_Type_Name      varchar(64) NOT NULL,
    Activity_Type_Category  varchar(64) NULL,
    Activity_Type_Comments  text NULL,
    Discontinued            boolean NOT NULL DEFAULT FALSE,
    Updated_On              datetime NOT NULL,
    Updated_By              varchar(128) NULL,
    PRIMARY KEY (Activity_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Activity_Types (
    Activity_Type_ID        smallint NOT NULL AUTO_INCREMENT,
    Activity_Type_Name      varchar(64) NOT NULL,
    Activity_Type_Category  varchar(64) NULL,
    Activity_Type_Comments  text NULL,
    Discontinued            boolean NOT NULL DEFAULT FALSE,
    Updated_On              datetime NOT NULL,
    Updated_By              varchar(128) NULL,
    PRIMARY KEY (Activity_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Pers_Relation_Types (
    Relation_Type_ID        smallint NOT NULL AUTO_INCREMENT,
    Relation_Type_Category  varchar(64) NULL,
    Relation_Type_Name      varchar(64) NOT NULL,
    Relation_Type_Comments  text NULL,
    Discontinued            boolean NOT NULL DEFAULT FALSE,
    Updated_On              datetime NOT NULL,
    Updated_By              varchar(128) NULL,
    PRIMARY KEY (Relation_Type_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Organizations (
    Organization_ID     int NOT NULL AUTO_INCREMENT,
    Segment_ID          tinyint unsigned NOT NULL,
    Parent_Org_ID       int NULL,
    Org_Name            varchar(128) NOT NULL,
    Name_Prefix         varchar(16) NULL,
    Name_Suffix         varchar(16) NULL,
    Alternate_Names     varchar(256) NULL,
    Country_Of_Origin   varchar(3) NULL,
    Site_ID_Headquarter int NULL,
    Site_ID_Billing     int NULL,
    Site_ID_Shipping    int NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Organization_ID),
    KEY IX_Organizations_Name (Org_Name),
    CONSTRAINT FK_Organizations_Segment FOREIGN KEY (Segment_ID) REFERENCES CRM.Orgs_Segments (Segment_ID),
    CONSTRAINT FK_Organizations_Parent FOREIGN KEY (Parent_Org_ID) REFERENCES CRM.Organizations (Organization_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Persons (
    Person_ID           int NOT NULL AUTO_INCREMENT,
    Segment_ID          tinyint unsigned NOT NULL,
    First_Name          varchar(64) NOT NULL,
    Last_Name           varchar(64) NOT NULL,
    Name_Prefix         varchar(16) NULL,
    Name_Suffix         varchar(16) NULL,
    Nicknames           varchar(128) NULL,
    Country_Of_Origin   varchar(3) NULL,
    Site_ID_Home        int NULL,
    Site_ID_Billing     int NULL,
    Site_ID_Shipping    int NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Person_ID),
    KEY IX_Persons_Name (Last_Name, First_Name),
    CONSTRAINT FK_Persons_Segment FOREIGN KEY (Segment_ID) REFERENCES CRM.Pers_Segments (Segment_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Sites (
    Site_ID             int NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Contact_Status_ID   tinyint unsigned NOT NULL DEFAULT 0,
    Site_Name           varchar(128) NULL,
    Country             varchar(3) NOT NULL,
    Region              varchar(128) NULL,
    State_Province      varchar(128) NULL,
    City                varchar(64) NOT NULL,
    Street_Address_1    varchar(128) NULL,
    Street_Address_2    varchar(128) NULL,
    Street_Address_3    varchar(128) NULL,
    Department          varchar(128) NULL,
    Directions          varchar(128) NULL,
    ZIP_Post_Code       varchar(32) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Site_ID),
    KEY IX_Orgs_Sites_City (City),
    CONSTRAINT FK_Orgs_Sites_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Sites (
    Site_ID             int NOT NULL AUTO_INCREMENT,
    Person_ID           int NOT NULL,
    Contact_Status_ID   tinyint unsigned NOT NULL DEFAULT 0,
    Site_Name           varchar(128) NULL,
    Country             varchar(3) NOT NULL,
    Region              varchar(128) NULL,
    State_Province      varchar(128) NULL,
    City                varchar(64) NOT NULL,
    Street_Address_1    varchar(128) NULL,
    Street_Address_2    varchar(128) NULL,
    Street_Address_3    varchar(128) NULL,
    Department          varchar(128) NULL,
    Directions          varchar(128) NULL,
    ZIP_Post_Code       varchar(32) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Site_ID),
    KEY IX_Pers_Sites_City (City),
    CONSTRAINT FK_Pers_Sites_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Contacts (
    Contact_ID          bigint NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Site_ID             int NULL,
    Contact_Type_ID     tinyint unsigned NOT NULL DEFAULT 0,
    Contact_Status_ID   tinyint unsigned NOT NULL DEFAULT 0,
    Contact             varchar(256) NOT NULL,
    Comments            varchar(256) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Contact_ID),
    CONSTRAINT FK_Orgs_Contacts_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Orgs_Contacts_Site FOREIGN KEY (Site_ID) REFERENCES CRM.Orgs_Sites (Site_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Contacts (
    Contact_ID          bigint NOT NULL AUTO_INCREMENT,
    Person_ID           int NOT NULL,
    Site_ID             int NULL,
    Contact_Type_ID     tinyint unsigned NOT NULL DEFAULT 0,
    Contact_Status_ID   tinyint unsigned NOT NULL DEFAULT 0,
    Contact             varchar(256) NOT NULL,
    Comments            varchar(256) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Contact_ID),
    CONSTRAINT FK_Pers_Contacts_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Pers_Contacts_Site FOREIGN KEY (Site_ID) REFERENCES CRM.Pers_Sites (Site_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Flag_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Field_ID            smallint NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Orgs_Flag_Fields (Organization_ID, Field_ID),
    CONSTRAINT FK_Orgs_Flag_Fields_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Orgs_Flag_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Orgs_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Pers_Flag_Fields (
    Record_ID           bigint NOT NULL AUTO_INCREMENT,
    Person_ID           int NOT NULL,
    Field_ID            smallint NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Pers_Flag_Fields (Person_ID, Field_ID),
    CONSTRAINT FK_Pers_Flag_Fields_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Pers_Flag_Fields_Field FOREIGN KEY (Field_ID) REFERENCES CRM.Pers_Field_Names (Field_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS CRM.Orgs_Pers_Relations (
    Relation_ID         bigint NOT NULL AUTO_INCREMENT,
    Organization_ID     int NOT NULL,
    Person_ID           int NOT NULL,
    Position_Title      varchar(128) NULL,
    Relation_Type_ID    smallint NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Relation_ID),
    KEY IX_Orgs_Pers_Relations_Type (Relation_Type_ID),
    CONSTRAINT FK_Orgs_Pers_Relations_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Orgs_Pers_Relations_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Orgs_Pers_Relations_Type FOREIGN KEY (Relation_Type_ID) REFERENCES CRM.Orgs_Pers_Relation_Types (Relation_Type_ID)
) CHARACTER SET utf8mb4
GO
