-- The records linked to one document, read from the schemas the earlier setup scripts create:
-- organisations and persons (CRM) with their segment and home site, invoices (Billing), projects
-- and activities (TimeSheet).
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Organizations_Grid_1(IN DocumentID bigint)
BEGIN
    SELECT o.Organization_ID, o.Segment_ID, s.Segment_Name, o.Parent_Org_ID, o.Org_Name, o.Name_Prefix, o.Name_Suffix,
        o.Alternate_Names, o.Country_Of_Origin, o.Site_ID_Headquarter, o.Site_ID_Billing, o.Site_ID_Shipping,
        h.Country, h.Region, h.State_Province, h.City, h.Street_Address_1, o.Updated_On, o.Updated_By
    FROM Archiving.Documents_To_Organizations l
    JOIN CRM.Organizations o ON o.Organization_ID = l.Organization_ID
    JOIN CRM.Orgs_Segments s ON s.Segment_ID = o.Segment_ID
    LEFT JOIN CRM.Orgs_Sites h ON h.Site_ID = o.Site_ID_Headquarter
    WHERE l.Document_ID = DocumentID
    ORDER BY o.Org_Name;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Persons_Grid_1(IN DocumentID bigint)
BEGIN
    SELECT p.Person_ID, p.Segment_ID, s.Segment_Name, p.First_Name, p.Last_Name, p.Name_Prefix, p.Name_Suffix,
        p.Nicknames, p.Country_Of_Origin, p.Site_ID_Home, p.Site_ID_Billing, p.Site_ID_Shipping,
        h.Country, h.Region, h.State_Province, h.City, h.Street_Address_1, p.Updated_On, p.Updated_By
    FROM Archiving.Documents_To_Persons l
    JOIN CRM.Persons p ON p.Person_ID = l.Person_ID
    JOIN CRM.Pers_Segments s ON s.Segment_ID = p.Segment_ID
    LEFT JOIN CRM.Pers_Sites h ON h.Site_ID = p.Site_ID_Home
    WHERE l.Document_ID = DocumentID
    ORDER BY p.Last_Name, p.First_Name;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Invoices_Grid_1(IN DocumentID bigint)
BEGIN
    SELECT i.Invoice_ID, i.Issue_Date, i.Due_Date, i.Closing_Date, i.Accounting_ID, i.VAT_Percentage, i.Currency,
        i.Invoice_Type_ID, i.Invoice_Status_ID, i.Organization_ID, i.Person_ID, i.Customer_Name, i.Customer_City,
        i.Customer_Province, i.Customer_Address, i.Customer_Registration_Number, i.Customer_Tax_ID, i.Customer_Bank_Name,
        i.Customer_Bank_Account, i.Delegate_Name, i.Delegate_ID_1, i.Delegate_ID_2, i.Delegate_ID_3, i.Transport_Name,
        i.Transport_Detail_1, i.Transport_Detail_2, i.Transport_Detail_3, i.Transport_Detail_4,
        i.Detail_1 AS Invoice_Detail_1, i.Detail_2 AS Invoice_Detail_2, i.Detail_3 AS Invoice_Detail_3, i.Detail_4 AS Invoice_Detail_4,
        i.Sales_Order_ID, i.Delivery_Document_ID, i.Related_Invoice_ID, i.Rendering_Layout, i.Updated_On, i.Updated_By,
        Billing.Invoice_Total_Value(i.Invoice_ID, i.VAT_Percentage) AS Total_Value,
        i.Total_Payed
    FROM Archiving.Documents_To_Invoices l
    JOIN Billing.Invoices i ON i.Invoice_ID = l.Invoice_ID
    WHERE l.Document_ID = DocumentID
    ORDER BY i.Issue_Date DESC, i.Invoice_ID DESC;
END
GO
-- The customer is the project's organisation, or else its person.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Projects_Grid_1(IN DocumentID bigint)
BEGIN
    SELECT p.Project_ID, p.Project_Title AS Title, p.Project_Manager, p.Contact_Details, p.Organization_ID, p.Person_ID,
        COALESCE(o.Org_Name, CONCAT(pe.First_Name, ' ', pe.Last_Name), '') AS Customer_Name, p.End_Customer, p.Category_ID,
        p.Project_Status AS Project_Status_ID, p.Scheduled_Start, p.Scheduled_End, p.Started_On, p.Ended_On, p.Updated_On, p.Updated_By
    FROM Archiving.Documents_To_Projects l
    JOIN TimeSheet.Projects p ON p.Project_ID = l.Project_ID
    LEFT JOIN CRM.Organizations o ON o.Organization_ID = p.Organization_ID
    LEFT JOIN CRM.Persons pe ON pe.Person_ID = p.Person_ID
    WHERE l.Document_ID = DocumentID
    ORDER BY p.Scheduled_Start DESC, p.Project_ID DESC;
END
GO
-- The time-sheet activities, with their project, type and customer (the organisation, else the person).
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Activities_Grid_1(IN DocumentID bigint)
BEGIN
    SELECT a.Activity_ID, a.Project_ID, a.Organization_ID, a.Person_ID,
        COALESCE(o.Org_Name, CONCAT(pe.First_Name, ' ', pe.Last_Name), '') AS Customer_Name, a.End_Customer, p.Project_Title,
        a.Activity_Status_ID, a.Activity_Type_ID, a.Title, t.Activity_Type_Name AS Activity_Type, t.Activity_Category,
        a.Scheduled_Start, a.Scheduled_End, a.Assigned_On, a.Assigned_To, a.Deadline_On, a.Started_On, a.Ended_On, a.Reminder_On,
        a.Requested_By, a.Requesting_Department, a.Completed_By, a.Logged_By, a.Billable, a.Invoice_IDs,
        a.Duration_In_Minutes, a.Updated_On, a.Updated_By
    FROM Archiving.Documents_To_Activities l
    JOIN TimeSheet.Activities a ON a.Activity_ID = l.Activity_ID
    LEFT JOIN TimeSheet.Projects p ON p.Project_ID = a.Project_ID
    LEFT JOIN TimeSheet.Activity_Types t ON t.Activity_Type_ID = a.Activity_Type_ID
    LEFT JOIN CRM.Organizations o ON o.Organization_ID = a.Organization_ID
    LEFT JOIN CRM.Persons pe ON pe.Person_ID = a.Person_ID
    WHERE l.Document_ID = DocumentID
    ORDER BY a.Scheduled_Start DESC, a.Activity_ID DESC;
END
GO
