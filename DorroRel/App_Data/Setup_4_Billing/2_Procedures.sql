-- Billing stored procedures; each parameter carries the name the repositories pass (less its
-- leading sign). Columns are always written with their table's alias, since a parameter hides a
-- column of the same name (Currency).

-- Handover delegates and transports.
CREATE OR REPLACE PROCEDURE Billing.Handover_Delegates_Grid_1()
BEGIN
    SELECT d.Record_ID, d.Delegate_Name, d.Delegate_ID_1, d.Delegate_ID_2, d.Delegate_ID_3, d.Updated_On, d.Updated_By
    FROM Billing.Handover_Delegates d
    ORDER BY d.Delegate_Name;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Delegates_Ins(OUT RecordID smallint, IN DelegateName varchar(128), IN DelegateID1 varchar(64), IN DelegateID2 varchar(64), IN DelegateID3 varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Billing.Handover_Delegates (Delegate_Name, Delegate_ID_1, Delegate_ID_2, Delegate_ID_3, Updated_On, Updated_By)
    VALUES (DelegateName, DelegateID1, DelegateID2, DelegateID3, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Delegates_Upd(IN RecordID smallint, IN DelegateName varchar(128), IN DelegateID1 varchar(64), IN DelegateID2 varchar(64), IN DelegateID3 varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE Billing.Handover_Delegates d
    SET d.Delegate_Name = DelegateName, d.Delegate_ID_1 = DelegateID1, d.Delegate_ID_2 = DelegateID2, d.Delegate_ID_3 = DelegateID3,
        d.Updated_On = UpdatedOn, d.Updated_By = UpdatedBy
    WHERE d.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Delegates_Del(IN RecordID smallint)
BEGIN
    DELETE d FROM Billing.Handover_Delegates d WHERE d.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Transports_Grid_1()
BEGIN
    SELECT t.Record_ID, t.Transport_Name, t.Transport_Detail_1, t.Transport_Detail_2, t.Transport_Detail_3, t.Transport_Detail_4, t.Updated_On, t.Updated_By
    FROM Billing.Handover_Transports t
    ORDER BY t.Transport_Name;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Transports_Ins(OUT RecordID smallint, IN TransportName varchar(128), IN TransportDetail1 varchar(64), IN TransportDetail2 varchar(64), IN TransportDetail3 varchar(64), IN TransportDetail4 varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Billing.Handover_Transports (Transport_Name, Transport_Detail_1, Transport_Detail_2, Transport_Detail_3, Transport_Detail_4, Updated_On, Updated_By)
    VALUES (TransportName, TransportDetail1, TransportDetail2, TransportDetail3, TransportDetail4, UpdatedOn, UpdatedBy);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Transports_Upd(IN RecordID smallint, IN TransportName varchar(128), IN TransportDetail1 varchar(64), IN TransportDetail2 varchar(64), IN TransportDetail3 varchar(64), IN TransportDetail4 varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE Billing.Handover_Transports t
    SET t.Transport_Name = TransportName, t.Transport_Detail_1 = TransportDetail1, t.Transport_Detail_2 = TransportDetail2,
        t.Transport_Detail_3 = TransportDetail3, t.Transport_Detail_4 = TransportDetail4, t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Handover_Transports_Del(IN RecordID smallint)
BEGIN
    DELETE t FROM Billing.Handover_Transports t WHERE t.Record_ID = RecordID;
END
GO

-- Customer settings: updated by key, or inserted (or updated) by organisation or person.
CREATE OR REPLACE PROCEDURE Billing.Customer_Settings_Upd(IN RecordID int, IN OrganizationID int, IN PersonID int, IN RegistrationNumber varchar(32), IN TaxID varchar(16), IN Currency char(3), IN PreferredAccountID int, IN MaximumDiscountPercentage tinyint unsigned, IN PaymentAllowanceInDays tinyint unsigned, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE Billing.Customer_Settings cs
    SET cs.Organization_ID = OrganizationID, cs.Person_ID = PersonID, cs.Registration_Number = RegistrationNumber, cs.Tax_ID = TaxID,
        cs.Currency = Currency, cs.Preferred_Account_ID = PreferredAccountID, cs.Maximum_Discount_Percentage = MaximumDiscountPercentage,
        cs.Payment_Allowance_In_Days = PaymentAllowanceInDays, cs.Updated_On = UpdatedOn, cs.Updated_By = UpdatedBy
    WHERE cs.Record_ID = RecordID;
END
GO
-- The customer's existing record, if any, is updated and its key returned.
CREATE OR REPLACE PROCEDURE Billing.Customer_Settings_Upsert(OUT RecordID int, IN OrganizationID int, IN PersonID int, IN RegistrationNumber varchar(32), IN TaxID varchar(16), IN Currency char(3), IN PreferredAccountID int, IN MaximumDiscountPercentage tinyint unsigned, IN PaymentAllowanceInDays tinyint unsigned, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Billing.Customer_Settings (Organization_ID, Person_ID, Registration_Number, Tax_ID, Currency, Preferred_Account_ID,
        Maximum_Discount_Percentage, Payment_Allowance_In_Days, Updated_On, Updated_By)
    VALUES (OrganizationID, PersonID, RegistrationNumber, TaxID, Currency, PreferredAccountID,
        MaximumDiscountPercentage, PaymentAllowanceInDays, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Record_ID = LAST_INSERT_ID(Record_ID), Registration_Number = VALUES(Registration_Number), Tax_ID = VALUES(Tax_ID),
        Currency = VALUES(Currency), Preferred_Account_ID = VALUES(Preferred_Account_ID),
        Maximum_Discount_Percentage = VALUES(Maximum_Discount_Percentage), Payment_Allowance_In_Days = VALUES(Payment_Allowance_In_Days),
        Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SET RecordID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE Billing.Customer_Settings_Sel(IN RecordID int)
BEGIN
    SELECT cs.Record_ID, cs.Organization_ID, cs.Person_ID, cs.Registration_Number, cs.Tax_ID, cs.Currency, cs.Preferred_Account_ID,
        cs.Maximum_Discount_Percentage, cs.Payment_Allowance_In_Days, cs.Updated_On, cs.Updated_By
    FROM Billing.Customer_Settings cs
    WHERE cs.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Customer_Settings_Sel_1(IN OrganizationID int)
BEGIN
    SELECT cs.Record_ID, cs.Organization_ID, cs.Person_ID, cs.Registration_Number, cs.Tax_ID, cs.Currency, cs.Preferred_Account_ID,
        cs.Maximum_Discount_Percentage, cs.Payment_Allowance_In_Days, cs.Updated_On, cs.Updated_By
    FROM Billing.Customer_Settings cs
    WHERE cs.Organization_ID = OrganizationID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Customer_Settings_Sel_2(IN PersonID int)
BEGIN
    SELECT cs.Record_ID, cs.Organization_ID, cs.Person_ID, cs.Registration_Number, cs.Tax_ID, cs.Currency, cs.Preferred_Account_ID,
        cs.Maximum_Discount_Percentage, cs.Payment_Allowance_In_Days, cs.Updated_On, cs.Updated_By
    FROM Billing.Customer_Settings cs
    WHERE cs.Person_ID = PersonID;
END
GO

-- Customer billing details: name and billing site from CRM, registration and tax numbers from the
-- customer settings. There is no bank account register: Bank and IBAN stay NULL, and the
-- preferred account is given only when the settings' currency is the one asked for (or none is).
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Organization(IN OrganizationID int, IN Currency char(3))
BEGIN
    SELECT o.Organization_ID, NULL AS Person_ID, o.Org_Name AS Customer_Name, s.City, s.State_Province, s.Street_Address_1,
        cs.Registration_Number, cs.Tax_ID, NULL AS Bank, NULL AS IBAN, o.Site_ID_Billing AS Billing_Address_ID,
        CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END AS Bank_Account_ID
    FROM CRM.Organizations o
    LEFT JOIN CRM.Orgs_Sites s ON s.Site_ID = o.Site_ID_Billing
    LEFT JOIN Billing.Customer_Settings cs ON cs.Organization_ID = o.Organization_ID
    WHERE o.Organization_ID = OrganizationID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Person(IN PersonID int, IN Currency char(3))
BEGIN
    SELECT NULL AS Organization_ID, p.Person_ID, CONCAT(p.First_Name, ' ', p.Last_Name) AS Customer_Name, s.City, s.State_Province, s.Street_Address_1,
        cs.Registration_Number, cs.Tax_ID, NULL AS Bank, NULL AS IBAN, p.Site_ID_Billing AS Billing_Address_ID,
        CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END AS Bank_Account_ID
    FROM CRM.Persons p
    LEFT JOIN CRM.Pers_Sites s ON s.Site_ID = p.Site_ID_Billing
    LEFT JOIN Billing.Customer_Settings cs ON cs.Person_ID = p.Person_ID
    WHERE p.Person_ID = PersonID;
END
GO
-- NamePattern is matched with LIKE: the caller adds the wildcards for a partial match.
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Lookup_Organizations(IN NamePattern varchar(128), IN Currency char(3), IN MaxRows smallint)
BEGIN
    SELECT o.Organization_ID, NULL AS Person_ID, o.Org_Name AS Customer_Name, s.City, s.State_Province, s.Street_Address_1,
        cs.Registration_Number, cs.Tax_ID, NULL AS Bank, NULL AS IBAN, o.Site_ID_Billing AS Billing_Address_ID,
        CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END AS Bank_Account_ID
    FROM CRM.Organizations o
    LEFT JOIN CRM.Orgs_Sites s ON s.Site_ID = o.Site_ID_Billing
    LEFT JOIN Billing.Customer_Settings cs ON cs.Organization_ID = o.Organization_ID
    WHERE o.Org_Name LIKE NamePattern
    ORDER BY o.Org_Name
    LIMIT MaxRows;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Lookup_Persons(IN NamePattern varchar(128), IN Currency char(3), IN MaxRows smallint)
BEGIN
    SELECT NULL AS Organization_ID, p.Person_ID, CONCAT(p.First_Name, ' ', p.Last_Name) AS Customer_Name, s.City, s.State_Province, s.Street_Address_1,
        cs.Registration_Number, cs.Tax_ID, NULL AS Bank, NULL AS IBAN, p.Site_ID_Billing AS Billing_Address_ID,
        CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END AS Bank_Account_ID
    FROM CRM.Persons p
    LEFT JOIN CRM.Pers_Sites s ON s.Site_ID = p.Site_ID_Billing
    LEFT JOIN Billing.Customer_Settings cs ON cs.Person_ID = p.Person_ID
    WHERE CONCAT(p.First_Name, ' ', p.Last_Name) LIKE NamePattern OR CONCAT(p.Last_Name, ' ', p.First_Name) LIKE NamePattern
    ORDER BY p.Last_Name, p.First_Name
    LIMIT MaxRows;
END
GO
-- Organisations and persons whose settings' registration number or tax ID match.
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Lookup_Settings(IN SearchPattern varchar(32), IN Currency char(3), IN MaxRows smallint)
BEGIN
    SELECT c.* FROM (
        SELECT o.Organization_ID, NULL AS Person_ID, o.Org_Name AS Customer_Name, s.City, s.State_Province, s.Street_Address_1,
            cs.Registration_Number, cs.Tax_ID, NULL AS Bank, NULL AS IBAN, o.Site_ID_Billing AS Billing_Address_ID,
            CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END AS Bank_Account_ID
        FROM Billing.Customer_Settings cs
        JOIN CRM.Organizations o ON o.Organization_ID = cs.Organization_ID
        LEFT JOIN CRM.Orgs_Sites s ON s.Site_ID = o.Site_ID_Billing
        WHERE cs.Registration_Number LIKE SearchPattern OR cs.Tax_ID LIKE SearchPattern
        UNION ALL
        SELECT NULL, p.Person_ID, CONCAT(p.First_Name, ' ', p.Last_Name), s.City, s.State_Province, s.Street_Address_1,
            cs.Registration_Number, cs.Tax_ID, NULL, NULL, p.Site_ID_Billing,
            CASE WHEN Currency IS NULL OR cs.Currency = Currency THEN cs.Preferred_Account_ID END
        FROM Billing.Customer_Settings cs
        JOIN CRM.Persons p ON p.Person_ID = cs.Person_ID
        LEFT JOIN CRM.Pers_Sites s ON s.Site_ID = p.Site_ID_Billing
        WHERE cs.Registration_Number LIKE SearchPattern OR cs.Tax_ID LIKE SearchPattern
    ) c
    ORDER BY c.Customer_Name
    LIMIT MaxRows;
END
GO
-- The customers, as copied onto the invoices in that currency (any currency when NULL), of the
-- invoices whose accounting ID or customer name match.
CREATE OR REPLACE PROCEDURE Billing.Customer_Billing_Details_Lookup_Invoices(IN SearchPattern varchar(128), IN Currency char(3), IN MaxRows smallint)
BEGIN
    SELECT DISTINCT i.Organization_ID, i.Person_ID, i.Customer_Name, i.Customer_City AS City, i.Customer_Province AS State_Province,
        i.Customer_Address AS Street_Address_1, i.Customer_Registration_Number AS Registration_Number, i.Customer_Tax_ID AS Tax_ID,
        i.Customer_Bank_Name AS Bank, i.Customer_Bank_Account AS IBAN, NULL AS Billing_Address_ID, NULL AS Bank_Account_ID
    FROM Billing.Invoices i
    WHERE (i.Accounting_ID LIKE SearchPattern OR i.Customer_Name LIKE SearchPattern) AND (Currency IS NULL OR i.Currency = Currency)
    ORDER BY i.Customer_Name
    LIMIT MaxRows;
END
GO

-- Invoices: Total_Value is the items' sum with the invoice's VAT.
CREATE OR REPLACE FUNCTION Billing.Invoice_Total_Value(InvoiceID int, VATPercentage decimal(5,2)) RETURNS decimal(18,4) READS SQL DATA
    RETURN CAST(COALESCE((SELECT SUM(it.Quantity * it.Unit_Price) FROM Billing.Invoice_Items it WHERE it.Invoice_ID = InvoiceID), 0) * (100 + VATPercentage) / 100 AS decimal(18,4))
GO
CREATE OR REPLACE PROCEDURE Billing.Invoices_Sel(IN InvoiceID int)
BEGIN
    SELECT i.Invoice_ID, i.Issue_Date, i.Due_Date, i.Accounting_ID, i.VAT_Percentage, i.Currency, i.Invoice_Type_ID, i.Invoice_Status_ID,
        i.Organization_ID, i.Person_ID, i.Customer_Name, i.Updated_On, i.Updated_By, i.Total_Payed,
        Billing.Invoice_Total_Value(i.Invoice_ID, i.VAT_Percentage) AS Total_Value
    FROM Billing.Invoices i
    WHERE i.Invoice_ID = InvoiceID;
END
GO
-- The validated invoices, in one currency or in all when Currency is NULL.
CREATE OR REPLACE PROCEDURE Billing.Invoices_Grid_Validated(IN Currency char(3))
BEGIN
    SELECT i.Invoice_ID, i.Issue_Date, i.Due_Date, i.Accounting_ID, i.VAT_Percentage, i.Currency, i.Invoice_Type_ID, i.Invoice_Status_ID,
        i.Organization_ID, i.Person_ID, i.Customer_Name, i.Updated_On, i.Updated_By, i.Total_Payed,
        Billing.Invoice_Total_Value(i.Invoice_ID, i.VAT_Percentage) AS Total_Value
    FROM Billing.Invoices i
    WHERE i.Invoice_Status_ID = 1 AND (Currency IS NULL OR i.Currency = Currency)
    ORDER BY i.Issue_Date, i.Invoice_ID;
END
GO
CREATE OR REPLACE PROCEDURE Billing.Invoice_Items_Grid_1(IN InvoiceID int)
BEGIN
    SELECT it.Item_ID, it.Item_Name, it.Unit_Measure, it.Quantity, it.Unit_Price, it.Updated_On, it.Updated_By
    FROM Billing.Invoice_Items it
    WHERE it.Invoice_ID = InvoiceID
    ORDER BY it.Item_ID;
END
GO
