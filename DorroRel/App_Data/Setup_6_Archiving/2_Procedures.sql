-- Archiving procedures: the latest documents, the document categories, and for each link kind
-- (organisations, persons, invoices, projects, activities) the upsert, the deletes by record key
-- (_Del) and by pair (_Del_1), the linked records of a document (_Grid_1) and the documents of a
-- linked record (_Grid_2).
CREATE OR REPLACE PROCEDURE Archiving.Documents_Grid_1(IN MaxNumRows smallint)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents d
    ORDER BY d.Added_On DESC, d.Document_ID DESC
    LIMIT MaxNumRows;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Document_Categories_Grid_1()
BEGIN
    SELECT c.Category_ID, c.Category_Name, c.Sub_Category, c.Updated_On, c.Updated_By
    FROM Archiving.Document_Categories c
    ORDER BY c.Category_Name, c.Sub_Category;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Document_Categories_Sel(IN CategoryID smallint)
BEGIN
    SELECT c.Category_ID, c.Category_Name, c.Sub_Category, c.Updated_On, c.Updated_By
    FROM Archiving.Document_Categories c
    WHERE c.Category_ID = CategoryID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Document_Categories_Ins(OUT CategoryID smallint, IN CategoryName varchar(64), IN SubCategory varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Document_Categories (Category_Name, Sub_Category, Updated_On, Updated_By)
    VALUES (CategoryName, SubCategory, UpdatedOn, UpdatedBy);
    SET CategoryID = LAST_INSERT_ID();
END
GO
-- A category without a name matches no row, so the update reports nothing saved.
CREATE OR REPLACE PROCEDURE Archiving.Document_Categories_Upd(IN CategoryID smallint, IN CategoryName varchar(64), IN SubCategory varchar(64), IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE Archiving.Document_Categories c
    SET c.Category_Name = CategoryName, c.Sub_Category = SubCategory, c.Updated_On = UpdatedOn, c.Updated_By = UpdatedBy
    WHERE c.Category_ID = CategoryID AND CategoryName <> '';
END
GO
-- An existing link of the same document and organization is updated, not added again; the key
-- of the link comes back either way.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Organizations_Upsert(OUT RecordID bigint, IN DocumentID bigint, IN OrganizationID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Documents_To_Organizations (Document_ID, Organization_ID, Updated_On, Updated_By)
    VALUES (DocumentID, OrganizationID, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SELECT l.Record_ID INTO RecordID FROM Archiving.Documents_To_Organizations l WHERE l.Document_ID = DocumentID AND l.Organization_ID = OrganizationID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Organizations_Del(IN RecordID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Organizations l WHERE l.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Organizations_Del_1(IN OrganizationID int, IN DocumentID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Organizations l WHERE l.Organization_ID = OrganizationID AND l.Document_ID = DocumentID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Organizations_Grid_2(IN OrganizationID int)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents_To_Organizations l
    JOIN Archiving.Documents d ON d.Document_ID = l.Document_ID
    WHERE l.Organization_ID = OrganizationID
    ORDER BY d.Document_Date DESC, d.Document_ID DESC;
END
GO
-- An existing link of the same document and person is updated, not added again; the key
-- of the link comes back either way.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Persons_Upsert(OUT RecordID bigint, IN DocumentID bigint, IN PersonID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Documents_To_Persons (Document_ID, Person_ID, Updated_On, Updated_By)
    VALUES (DocumentID, PersonID, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SELECT l.Record_ID INTO RecordID FROM Archiving.Documents_To_Persons l WHERE l.Document_ID = DocumentID AND l.Person_ID = PersonID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Persons_Del(IN RecordID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Persons l WHERE l.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Persons_Del_1(IN PersonID int, IN DocumentID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Persons l WHERE l.Person_ID = PersonID AND l.Document_ID = DocumentID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Persons_Grid_2(IN PersonID int)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents_To_Persons l
    JOIN Archiving.Documents d ON d.Document_ID = l.Document_ID
    WHERE l.Person_ID = PersonID
    ORDER BY d.Document_Date DESC, d.Document_ID DESC;
END
GO
-- An existing link of the same document and invoice is updated, not added again; the key
-- of the link comes back either way.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Invoices_Upsert(OUT RecordID bigint, IN DocumentID bigint, IN InvoiceID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Documents_To_Invoices (Document_ID, Invoice_ID, Updated_On, Updated_By)
    VALUES (DocumentID, InvoiceID, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SELECT l.Record_ID INTO RecordID FROM Archiving.Documents_To_Invoices l WHERE l.Document_ID = DocumentID AND l.Invoice_ID = InvoiceID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Invoices_Del(IN RecordID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Invoices l WHERE l.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Invoices_Del_1(IN InvoiceID int, IN DocumentID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Invoices l WHERE l.Invoice_ID = InvoiceID AND l.Document_ID = DocumentID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Invoices_Grid_2(IN InvoiceID int)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents_To_Invoices l
    JOIN Archiving.Documents d ON d.Document_ID = l.Document_ID
    WHERE l.Invoice_ID = InvoiceID
    ORDER BY d.Document_Date DESC, d.Document_ID DESC;
END
GO
-- An existing link of the same document and project is updated, not added again; the key
-- of the link comes back either way.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Projects_Upsert(OUT RecordID bigint, IN DocumentID bigint, IN ProjectID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Documents_To_Projects (Document_ID, Project_ID, Updated_On, Updated_By)
    VALUES (DocumentID, ProjectID, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SELECT l.Record_ID INTO RecordID FROM Archiving.Documents_To_Projects l WHERE l.Document_ID = DocumentID AND l.Project_ID = ProjectID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Projects_Del(IN RecordID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Projects l WHERE l.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Projects_Del_1(IN ProjectID int, IN DocumentID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Projects l WHERE l.Project_ID = ProjectID AND l.Document_ID = DocumentID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Projects_Grid_2(IN ProjectID int)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents_To_Projects l
    JOIN Archiving.Documents d ON d.Document_ID = l.Document_ID
    WHERE l.Project_ID = ProjectID
    ORDER BY d.Document_Date DESC, d.Document_ID DESC;
END
GO
-- An existing link of the same document and activity is updated, not added again; the key
-- of the link comes back either way.
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Activities_Upsert(OUT RecordID bigint, IN DocumentID bigint, IN ActivityID bigint, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO Archiving.Documents_To_Activities (Document_ID, Activity_ID, Updated_On, Updated_By)
    VALUES (DocumentID, ActivityID, UpdatedOn, UpdatedBy)
    ON DUPLICATE KEY UPDATE Updated_On = VALUES(Updated_On), Updated_By = VALUES(Updated_By);
    SELECT l.Record_ID INTO RecordID FROM Archiving.Documents_To_Activities l WHERE l.Document_ID = DocumentID AND l.Activity_ID = ActivityID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Activities_Del(IN RecordID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Activities l WHERE l.Record_ID = RecordID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Activities_Del_1(IN ActivityID bigint, IN DocumentID bigint)
BEGIN
    DELETE l FROM Archiving.Documents_To_Activities l WHERE l.Activity_ID = ActivityID AND l.Document_ID = DocumentID;
END
GO
CREATE OR REPLACE PROCEDURE Archiving.Documents_To_Activities_Grid_2(IN ActivityID bigint)
BEGIN
    SELECT d.Document_ID, d.Title, d.External_URL, d.Document_Date, d.Expiring_Date, d.Closing_Date, d.External_ID,
        d.Category_ID, d.Document_Status_ID, d.Added_On, d.Updated_On, d.Updated_By
    FROM Archiving.Documents_To_Activities l
    JOIN Archiving.Documents d ON d.Document_ID = l.Document_ID
    WHERE l.Activity_ID = ActivityID
    ORDER BY d.Document_Date DESC, d.Document_ID DESC;
END
GO
