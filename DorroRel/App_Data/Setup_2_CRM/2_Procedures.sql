-- CRM stored procedures; each parameter carries the name the repositories pass (less its leading sign).
-- Inside a procedure a parameter hides a column of the same name, so columns are always
-- written with their table's alias.

-- Custom field names of organisations and of persons.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Ins(OUT FieldID smallint, IN FieldCategory varchar(64), IN FieldName varchar(64), IN FieldComments text, IN IsUnique boolean, IN IsRetired boolean, IN FieldTypeID tinyint unsigned)
BEGIN
    INSERT INTO CRM.Orgs_Field_Names (Field_Category, Field_Name, Field_Comments, Is_Unique, Is_Retired, Field_Type_ID)
    VALUES (FieldCategory, FieldName, FieldComments, IsUnique, IsRetired, FieldTypeID);
    SET FieldID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Upd(IN FieldID smallint, IN FieldCategory varchar(64), IN FieldName varchar(64), IN FieldComments text, IN IsUnique boolean, IN IsRetired boolean, IN FieldTypeID tinyint unsigned)
BEGIN
    UPDATE CRM.Orgs_Field_Names f
    SET f.Field_Category = FieldCategory, f.Field_Name = FieldName, f.Field_Comments = FieldComments,
        f.Is_Unique = IsUnique, f.Is_Retired = IsRetired, f.Field_Type_ID = FieldTypeID
    WHERE f.Field_ID = FieldID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Sel(IN FieldID smallint)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Orgs_Field_Names f
    WHERE f.Field_ID = FieldID;
END
GO
-- Every field, retired ones included; all types when FieldTypeID is NULL.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Grid_1(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Orgs_Field_Names f
    WHERE FieldTypeID IS NULL OR f.Field_Type_ID = FieldTypeID
    ORDER BY f.Field_Type_ID, f.Field_Category, f.Field_Name;
END
GO
-- The fields in use (not retired) of one type.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Grid_2(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Orgs_Field_Names f
    WHERE f.Field_Type_ID = FieldTypeID AND f.Is_Retired = FALSE
    ORDER BY f.Field_Category, f.Field_Name;
END
GO
-- The distinct categories of one type's fields, or of every field when FieldTypeID is NULL.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Field_Names_Grid_3(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT DISTINCT f.Field_Category
    FROM CRM.Orgs_Field_Names f
    WHERE f.Field_Category IS NOT NULL AND (FieldTypeID IS NULL OR f.Field_Type_ID = FieldTypeID)
    ORDER BY f.Field_Category;
END
GO

CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Ins(OUT FieldID smallint, IN FieldCategory varchar(64), IN FieldName varchar(64), IN FieldComments text, IN IsUnique boolean, IN IsRetired boolean, IN FieldTypeID tinyint unsigned)
BEGIN
    INSERT INTO CRM.Pers_Field_Names (Field_Category, Field_Name, Field_Comments, Is_Unique, Is_Retired, Field_Type_ID)
    VALUES (FieldCategory, FieldName, FieldComments, IsUnique, IsRetired, FieldTypeID);
    SET FieldID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Upd(IN FieldID smallint, IN FieldCategory varchar(64), IN FieldName varchar(64), IN FieldComments text, IN IsUnique boolean, IN IsRetired boolean, IN FieldTypeID tinyint unsigned)
BEGIN
    UPDATE CRM.Pers_Field_Names f
    SET f.Field_Category = FieldCategory, f.Field_Name = FieldName, f.Field_Comments = FieldComments,
        f.Is_Unique = IsUnique, f.Is_Retired = IsRetired, f.Field_Type_ID = FieldTypeID
    WHERE f.Field_ID = FieldID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Sel(IN FieldID smallint)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Pers_Field_Names f
    WHERE f.Field_ID = FieldID;
END
GO
-- Every field, retired ones included; all types when FieldTypeID is NULL.
CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Grid_1(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Pers_Field_Names f
    WHERE FieldTypeID IS NULL OR f.Field_Type_ID = FieldTypeID
    ORDER BY f.Field_Type_ID, f.Field_Category, f.Field_Name;
END
GO
-- The fields in use (not retired) of one type.
CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Grid_2(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT f.Field_ID, f.Field_Category, f.Field_Name, f.Field_Comments, f.Is_Unique, f.Is_Retired, f.Field_Type_ID
    FROM CRM.Pers_Field_Names f
    WHERE f.Field_Type_ID = FieldTypeID AND f.Is_Retired = FALSE
    ORDER BY f.Field_Category, f.Field_Name;
END
GO
-- The distinct categories of one type's fields, or of every field when FieldTypeID is NULL.
CREATE OR REPLACE PROCEDURE CRM.Pers_Field_Names_Grid_3(IN FieldTypeID tinyint unsigned)
BEGIN
    SELECT DISTINCT f.Field_Category
    FROM CRM.Pers_Field_Names f
    WHERE f.Field_Category IS NOT NULL AND (FieldTypeID IS NULL OR f.Field_Type_ID = FieldTypeID)
    ORDER BY f.Field_Category;
END
GO

-- Segments.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Segments_Ins(OUT SegmentID tinyint unsigned, IN SegmentName varchar(64), IN SegmentComments varchar(256))
BEGIN
    INSERT INTO CRM.Orgs_Segments (Segment_Name, Segment_Comments)
    VALUES (SegmentName, SegmentComments);
    SET SegmentID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Segments_Upd(IN SegmentID tinyint unsigned, IN SegmentName varchar(64), IN SegmentComments varchar(256))
BEGIN
    UPDATE CRM.Orgs_Segments s
    SET s.Segment_Name = SegmentName, s.Segment_Comments = SegmentComments
    WHERE s.Segment_ID = SegmentID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Segments_Sel(IN SegmentID tinyint unsigned)
BEGIN
    SELECT s.Segment_ID, s.Segment_Name, s.Segment_Comments
    FROM CRM.Orgs_Segments s
    WHERE s.Segment_ID = SegmentID;
END
GO
-- Every segment with the number of organisations in it. COUNT() is a BIGINT; the count goes through a
-- nine-character string so that it comes back as an INT column.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Segments_Grid_1()
BEGIN
    SELECT s.Segment_ID, s.Segment_Name, s.Segment_Comments,
        CAST(CAST((SELECT COUNT(*) FROM CRM.Organizations x WHERE x.Segment_ID = s.Segment_ID) AS CHAR(9)) AS SIGNED) AS Orgs_Count
    FROM CRM.Orgs_Segments s
    ORDER BY s.Segment_Name;
END
GO
-- Deletes the segment only while no organisation is in it; otherwise nothing is deleted (0 rows).
CREATE OR REPLACE PROCEDURE CRM.Orgs_Segments_Del(IN SegmentID tinyint unsigned)
BEGIN
    DELETE s FROM CRM.Orgs_Segments s
    WHERE s.Segment_ID = SegmentID
      AND NOT EXISTS (SELECT 1 FROM CRM.Organizations x WHERE x.Segment_ID = s.Segment_ID);
END
GO

CREATE OR REPLACE PROCEDURE CRM.Pers_Segments_Ins(OUT SegmentID tinyint unsigned, IN SegmentName varchar(64), IN SegmentComments varchar(256))
BEGIN
    INSERT INTO CRM.Pers_Segments (Segment_Name, Segment_Comments)
    VALUES (SegmentName, SegmentComments);
    SET SegmentID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Segments_Upd(IN SegmentID tinyint unsigned, IN SegmentName varchar(64), IN SegmentComments varchar(256))
BEGIN
    UPDATE CRM.Pers_Segments s
    SET s.Segment_Name = SegmentName, s.Segment_Comments = SegmentComments
    WHERE s.Segment_ID = SegmentID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Segments_Sel(IN SegmentID tinyint unsigned)
BEGIN
    SELECT s.Segment_ID, s.Segment_Name, s.Segment_Comments
    FROM CRM.Pers_Segments s
    WHERE s.Segment_ID = SegmentID;
END
GO
-- Every segment with the number of persons in it. COUNT() is a BIGINT; the count goes through a
-- nine-character string so that it comes back as an INT column.
CREATE OR REPLACE PROCEDURE CRM.Pers_Segments_Grid_1()
BEGIN
    SELECT s.Segment_ID, s.Segment_Name, s.Segment_Comments,
        CAST(CAST((SELECT COUNT(*) FROM CRM.Persons x WHERE x.Segment_ID = s.Segment_ID) AS CHAR(9)) AS SIGNED) AS Pers_Count
    FROM CRM.Pers_Segments s
    ORDER BY s.Segment_Name;
END
GO
-- Deletes the segment only while no person is in it; otherwise nothing is deleted (0 rows).
CREATE OR REPLACE PROCEDURE CRM.Pers_Segments_Del(IN SegmentID tinyint unsigned)
BEGIN
    DELETE s FROM CRM.Pers_Segments s
    WHERE s.Segment_ID = SegmentID
      AND NOT EXISTS (SELECT 1 FROM CRM.Persons x WHERE x.Segment_ID = s.Segment_ID);
END
GO

-- Activity types of organisations and of persons.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Ins(OUT ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityTypeCategory varchar(64), IN ActivityTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Orgs_Activity_Types (Activity_Type_Name, Activity_Type_Category, Activity_Type_Comments, Discontinued, Updated_On, Updated_By)
    VALUES (ActivityTypeName, ActivityTypeCategory, ActivityTypeComments, Discontinued, UpdatedOn, UpdatedBy);
    SET ActivityTypeID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Upd(IN ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityTypeCategory varchar(64), IN ActivityTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Orgs_Activity_Types t
    SET t.Activity_Type_Name = ActivityTypeName, t.Activity_Type_Category = ActivityTypeCategory,
        t.Activity_Type_Comments = ActivityTypeComments, t.Discontinued = Discontinued,
        t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Sel(IN ActivityTypeID smallint)
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Orgs_Activity_Types t
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO
-- Every type, discontinued ones included.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Grid_1()
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Orgs_Activity_Types t
    ORDER BY t.Activity_Type_Category, t.Activity_Type_Name;
END
GO
-- The types in use (not discontinued).
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Grid_2()
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Orgs_Activity_Types t
    WHERE t.Discontinued = FALSE
    ORDER BY t.Activity_Type_Category, t.Activity_Type_Name;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Grid_3()
BEGIN
    SELECT DISTINCT t.Activity_Type_Category
    FROM CRM.Orgs_Activity_Types t
    WHERE t.Activity_Type_Category IS NOT NULL
    ORDER BY t.Activity_Type_Category;
END
GO
-- A type is not removed but marked with the given Discontinued value, so activities logged with it keep it.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Activity_Types_Del(IN ActivityTypeID smallint, IN Discontinued boolean, IN UpdatedBy varchar(128), IN UpdatedOn datetime)
BEGIN
    UPDATE CRM.Orgs_Activity_Types t
    SET t.Discontinued = Discontinued, t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO

CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Ins(OUT ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityTypeCategory varchar(64), IN ActivityTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Pers_Activity_Types (Activity_Type_Name, Activity_Type_Category, Activity_Type_Comments, Discontinued, Updated_On, Updated_By)
    VALUES (ActivityTypeName, ActivityTypeCategory, ActivityTypeComments, Discontinued, UpdatedOn, UpdatedBy);
    SET ActivityTypeID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Upd(IN ActivityTypeID smallint, IN ActivityTypeName varchar(64), IN ActivityTypeCategory varchar(64), IN ActivityTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Pers_Activity_Types t
    SET t.Activity_Type_Name = ActivityTypeName, t.Activity_Type_Category = ActivityTypeCategory,
        t.Activity_Type_Comments = ActivityTypeComments, t.Discontinued = Discontinued,
        t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Sel(IN ActivityTypeID smallint)
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Pers_Activity_Types t
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO
-- Every type, discontinued ones included.
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Grid_1()
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Pers_Activity_Types t
    ORDER BY t.Activity_Type_Category, t.Activity_Type_Name;
END
GO
-- The types in use (not discontinued).
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Grid_2()
BEGIN
    SELECT t.Activity_Type_ID, t.Activity_Type_Name, t.Activity_Type_Category, t.Activity_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Pers_Activity_Types t
    WHERE t.Discontinued = FALSE
    ORDER BY t.Activity_Type_Category, t.Activity_Type_Name;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Grid_3()
BEGIN
    SELECT DISTINCT t.Activity_Type_Category
    FROM CRM.Pers_Activity_Types t
    WHERE t.Activity_Type_Category IS NOT NULL
    ORDER BY t.Activity_Type_Category;
END
GO
-- A type is not removed but marked with the given Discontinued value, so activities logged with it keep it.
CREATE OR REPLACE PROCEDURE CRM.Pers_Activity_Types_Del(IN ActivityTypeID smallint, IN Discontinued boolean, IN UpdatedBy varchar(128), IN UpdatedOn datetime)
BEGIN
    UPDATE CRM.Pers_Activity_Types t
    SET t.Discontinued = Discontinued, t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Activity_Type_ID = ActivityTypeID;
END
GO

-- Relation (job) types of the organisation-person relations.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Ins(OUT RelationTypeID smallint, IN RelationTypeCategory varchar(64), IN RelationTypeName varchar(64), IN RelationTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    INSERT INTO CRM.Orgs_Pers_Relation_Types (Relation_Type_Category, Relation_Type_Name, Relation_Type_Comments, Discontinued, Updated_On, Updated_By)
    VALUES (RelationTypeCategory, RelationTypeName, RelationTypeComments, Discontinued, UpdatedOn, UpdatedBy);
    SET RelationTypeID = LAST_INSERT_ID();
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Upd(IN RelationTypeID smallint, IN RelationTypeCategory varchar(64), IN RelationTypeName varchar(64), IN RelationTypeComments text, IN Discontinued boolean, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Orgs_Pers_Relation_Types t
    SET t.Relation_Type_Category = RelationTypeCategory, t.Relation_Type_Name = RelationTypeName,
        t.Relation_Type_Comments = RelationTypeComments, t.Discontinued = Discontinued,
        t.Updated_On = UpdatedOn, t.Updated_By = UpdatedBy
    WHERE t.Relation_Type_ID = RelationTypeID;
END
GO
-- Every type, discontinued ones included.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Grid_1()
BEGIN
    SELECT t.Relation_Type_ID, t.Relation_Type_Category, t.Relation_Type_Name, t.Relation_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Orgs_Pers_Relation_Types t
    ORDER BY t.Relation_Type_Category, t.Relation_Type_Name;
END
GO
-- The types in use (not discontinued), of one category or of all when RelationTypeCategory is NULL.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Grid_2(IN RelationTypeCategory varchar(64))
BEGIN
    SELECT t.Relation_Type_ID, t.Relation_Type_Category, t.Relation_Type_Name, t.Relation_Type_Comments, t.Discontinued, t.Updated_On, t.Updated_By
    FROM CRM.Orgs_Pers_Relation_Types t
    WHERE t.Discontinued = FALSE AND (RelationTypeCategory IS NULL OR t.Relation_Type_Category = RelationTypeCategory)
    ORDER BY t.Relation_Type_Category, t.Relation_Type_Name;
END
GO
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Grid_3()
BEGIN
    SELECT DISTINCT t.Relation_Type_Category
    FROM CRM.Orgs_Pers_Relation_Types t
    WHERE t.Relation_Type_Category IS NOT NULL
    ORDER BY t.Relation_Type_Category;
END
GO
-- Deletes the type only while no relation holds it; otherwise nothing is deleted (0 rows).
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relation_Types_Del(IN RelationTypeID smallint, IN Discontinued boolean, IN UpdatedBy varchar(128), IN UpdatedOn datetime)
BEGIN
    DELETE t FROM CRM.Orgs_Pers_Relation_Types t
    WHERE t.Relation_Type_ID = RelationTypeID
      AND NOT EXISTS (SELECT 1 FROM CRM.Orgs_Pers_Relations r WHERE r.Relation_Type_ID = t.Relation_Type_ID);
END
GO

-- The organisation's home (headquarters), billing and shipping sites.
-- Makes one of the organisation's own sites its home (headquarters) address.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Site_Home_Upd(IN OrganizationID int, IN SiteID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Organizations o
    SET o.Site_ID_Headquarter = SiteID, o.Updated_On = UpdatedOn, o.Updated_By = UpdatedBy
    WHERE o.Organization_ID = OrganizationID
      AND EXISTS (SELECT 1 FROM CRM.Orgs_Sites st WHERE st.Site_ID = SiteID AND st.Organization_ID = o.Organization_ID);
END
GO

-- Makes one of the organisation's own sites its billing address.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Site_Bill_Upd(IN OrganizationID int, IN SiteID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Organizations o
    SET o.Site_ID_Billing = SiteID, o.Updated_On = UpdatedOn, o.Updated_By = UpdatedBy
    WHERE o.Organization_ID = OrganizationID
      AND EXISTS (SELECT 1 FROM CRM.Orgs_Sites st WHERE st.Site_ID = SiteID AND st.Organization_ID = o.Organization_ID);
END
GO

-- Makes one of the organisation's own sites its shipping address.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Site_Ship_Upd(IN OrganizationID int, IN SiteID int, IN UpdatedOn datetime, IN UpdatedBy varchar(128))
BEGIN
    UPDATE CRM.Organizations o
    SET o.Site_ID_Shipping = SiteID, o.Updated_On = UpdatedOn, o.Updated_By = UpdatedBy
    WHERE o.Organization_ID = OrganizationID
      AND EXISTS (SELECT 1 FROM CRM.Orgs_Sites st WHERE st.Site_ID = SiteID AND st.Organization_ID = o.Organization_ID);
END
GO
