-- Billing schema: handover delegates and transports (picked on invoices), the customers' billing
-- settings, and the invoices with their items. Customers are CRM organisations or persons.
CREATE DATABASE IF NOT EXISTS Billing CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Billing.Handover_Delegates (
    Record_ID           smallint NOT NULL AUTO_INCREMENT,
    Delegate_Name       varchar(128) NOT NULL,
    Delegate_ID_1       varchar(64) NULL,
    Delegate_ID_2       varchar(64) NULL,
    Delegate_ID_3       varchar(64) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Billing.Handover_Transports (
    Record_ID           smallint NOT NULL AUTO_INCREMENT,
    Transport_Name      varchar(128) NOT NULL,
    Transport_Detail_1  varchar(64) NULL,
    Transport_Detail_2  varchar(64) NULL,
    Transport_Detail_3  varchar(64) NULL,
    Transport_Detail_4  varchar(64) NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Record_ID)
) CHARACTER SET utf8mb4
GO
-- One settings record per organisation or per person.
CREATE TABLE IF NOT EXISTS Billing.Customer_Settings (
    Record_ID                   int NOT NULL AUTO_INCREMENT,
    Organization_ID             int NULL,
    Person_ID                   int NULL,
    Registration_Number         varchar(32) NULL,
    Tax_ID                      varchar(16) NULL,
    Currency                    char(3) NULL,
    Preferred_Account_ID        int NULL,
    Maximum_Discount_Percentage tinyint unsigned NOT NULL DEFAULT 0,
    Payment_Allowance_In_Days   tinyint unsigned NOT NULL DEFAULT 0,
    Updated_On                  datetime NOT NULL,
    Updated_By                  varchar(128) NULL,
    PRIMARY KEY (Record_ID),
    UNIQUE KEY UX_Customer_Settings_Organization (Organization_ID),
    UNIQUE KEY UX_Customer_Settings_Person (Person_ID),
    CONSTRAINT FK_Customer_Settings_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Customer_Settings_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID)
) CHARACTER SET utf8mb4
GO
-- Invoice_Type_ID and Invoice_Status_ID hold the InvoiceType and InvoiceStatus values; the
-- customer, delegate and transport details are copied onto the invoice.
CREATE TABLE IF NOT EXISTS Billing.Invoices (
    Invoice_ID                      int NOT NULL AUTO_INCREMENT,
    Issue_Date                      datetime NOT NULL,
    Due_Date                        datetime NULL,
    Closing_Date                    datetime NULL,
    Accounting_ID                   varchar(32) NULL,
    VAT_Percentage                  decimal(5,2) NOT NULL DEFAULT 0,
    Currency                        char(3) NOT NULL,
    Invoice_Type_ID                 tinyint unsigned NOT NULL DEFAULT 1,
    Invoice_Status_ID               tinyint unsigned NOT NULL DEFAULT 0,
    Organization_ID                 int NULL,
    Person_ID                       int NULL,
    Customer_Name                   varchar(256) NOT NULL,
    Customer_City                   varchar(64) NULL,
    Customer_Province               varchar(128) NULL,
    Customer_Address                varchar(128) NULL,
    Customer_Registration_Number    varchar(32) NULL,
    Customer_Tax_ID                 varchar(16) NULL,
    Customer_Bank_Name              varchar(128) NULL,
    Customer_Bank_Account           varchar(64) NULL,
    Delegate_Name                   varchar(128) NULL,
    Delegate_ID_1                   varchar(64) NULL,
    Delegate_ID_2                   varchar(64) NULL,
    Delegate_ID_3                   varchar(64) NULL,
    Transport_Name                  varchar(128) NULL,
    Transport_Detail_1              varchar(64) NULL,
    Transport_Detail_2              varchar(64) NULL,
    Transport_Detail_3              varchar(64) NULL,
    Transport_Detail_4              varchar(64) NULL,
    Detail_1                        varchar(256) NULL,
    Detail_2                        varchar(256) NULL,
    Detail_3                        varchar(256) NULL,
    Detail_4                        varchar(256) NULL,
    Sales_Order_ID                  int NULL,
    Delivery_Document_ID            int NULL,
    Related_Invoice_ID              int NULL,
    Rendering_Layout                varchar(64) NULL,
    Total_Payed                     decimal(18,2) NOT NULL DEFAULT 0,
    Updated_On                      datetime NOT NULL,
    Updated_By                      varchar(128) NULL,
    PRIMARY KEY (Invoice_ID),
    KEY IX_Invoices_Status (Invoice_Status_ID),
    CONSTRAINT FK_Invoices_Organization FOREIGN KEY (Organization_ID) REFERENCES CRM.Organizations (Organization_ID),
    CONSTRAINT FK_Invoices_Person FOREIGN KEY (Person_ID) REFERENCES CRM.Persons (Person_ID),
    CONSTRAINT FK_Invoices_Related FOREIGN KEY (Related_Invoice_ID) REFERENCES Billing.Invoices (Invoice_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Billing.Invoice_Items (
    Item_ID             bigint NOT NULL AUTO_INCREMENT,
    Invoice_ID          int NOT NULL,
    Item_Name           varchar(256) NOT NULL,
    Unit_Measure        varchar(16) NULL,
    Quantity            decimal(18,4) NOT NULL,
    Unit_Price          decimal(18,4) NOT NULL,
    Updated_On          datetime NOT NULL,
    Updated_By          varchar(128) NULL,
    PRIMARY KEY (Item_ID),
    CONSTRAINT FK_Invoice_Items_Invoice FOREIGN KEY (Invoice_ID) REFERENCES Billing.Invoices (Invoice_ID)
) CHARACTER SET utf8mb4
GO
