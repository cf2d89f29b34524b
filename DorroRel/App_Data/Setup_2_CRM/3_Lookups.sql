-- CRM lookups and reports. The name, city and contact patterns come ready for LIKE (the caller
-- turns its * wildcards into %); InSegments and HasFlags are comma-separated ID lists.
-- SearchOperator 0 (And): every given criterion must hold, and an entity must carry all the
-- listed flags; 1 (Or): any given criterion is enough, and any of the listed flags.
-- A NULL or empty criterion is not used.

-- Organisations, with their segment and headquarters site; City matches any of their sites,
-- Contact any of their contacts.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Lookup(IN NamePattern varchar(128), IN NameExactMatch boolean, IN City varchar(64), IN Contact varchar(256), IN InSegments varchar(1024), IN HasFlags varchar(2048), IN SearchOperator tinyint unsigned)
BEGIN
    DECLARE FlagsCount int DEFAULT 0;
    SET NamePattern = NULLIF(NamePattern, ''), City = NULLIF(City, ''), Contact = NULLIF(Contact, ''),
        InSegments = NULLIF(InSegments, ''), HasFlags = NULLIF(HasFlags, '');
    IF HasFlags IS NOT NULL THEN
        SET FlagsCount = 1 + LENGTH(HasFlags) - LENGTH(REPLACE(HasFlags, ',', ''));
    END IF;

    SELECT o.Organization_ID, o.Segment_ID, s.Segment_Name, o.Parent_Org_ID, o.Org_Name, o.Name_Prefix, o.Name_Suffix,
        o.Alternate_Names, o.Country_Of_Origin, o.Site_ID_Headquarter, o.Site_ID_Billing, o.Site_ID_Shipping,
        hq.Country, hq.Region, hq.State_Province, hq.City, hq.Street_Address_1, o.Updated_On, o.Updated_By
    FROM CRM.Organizations o
        INNER JOIN CRM.Orgs_Segments s ON s.Segment_ID = o.Segment_ID
        LEFT JOIN CRM.Orgs_Sites hq ON hq.Site_ID = o.Site_ID_Headquarter
    WHERE
        (SearchOperator = 0
            AND (NamePattern IS NULL OR o.Org_Name LIKE NamePattern OR (NOT NameExactMatch AND o.Alternate_Names LIKE NamePattern))
            AND (City IS NULL OR EXISTS (SELECT 1 FROM CRM.Orgs_Sites st WHERE st.Organization_ID = o.Organization_ID AND st.City LIKE City))
            AND (Contact IS NULL OR EXISTS (SELECT 1 FROM CRM.Orgs_Contacts c WHERE c.Organization_ID = o.Organization_ID AND c.Contact LIKE Contact))
            AND (InSegments IS NULL OR FIND_IN_SET(o.Segment_ID, InSegments) > 0)
            AND (HasFlags IS NULL OR FlagsCount = (SELECT COUNT(DISTINCT ff.Field_ID) FROM CRM.Orgs_Flag_Fields ff WHERE ff.Organization_ID = o.Organization_ID AND FIND_IN_SET(ff.Field_ID, HasFlags) > 0)))
        OR
        (SearchOperator = 1
            AND ((NamePattern IS NOT NULL AND (o.Org_Name LIKE NamePattern OR (NOT NameExactMatch AND o.Alternate_Names LIKE NamePattern)))
            OR (City IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Orgs_Sites st WHERE st.Organization_ID = o.Organization_ID AND st.City LIKE City))
            OR (Contact IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Orgs_Contacts c WHERE c.Organization_ID = o.Organization_ID AND c.Contact LIKE Contact))
            OR (InSegments IS NOT NULL AND FIND_IN_SET(o.Segment_ID, InSegments) > 0)
            OR (HasFlags IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Orgs_Flag_Fields ff WHERE ff.Organization_ID = o.Organization_ID AND FIND_IN_SET(ff.Field_ID, HasFlags) > 0))))
    ORDER BY o.Org_Name, o.Organization_ID;
END
GO
-- Persons, with their segment and home site; the name pattern is tried on the first name, the
-- last name and both in either order (and on the nicknames when not an exact match); City
-- matches any of their sites, Contact any of their contacts.
CREATE OR REPLACE PROCEDURE CRM.Pers_Lookup(IN NamePattern varchar(128), IN NameExactMatch boolean, IN City varchar(64), IN Contact varchar(256), IN InSegments varchar(1024), IN HasFlags varchar(2048), IN SearchOperator tinyint unsigned)
BEGIN
    DECLARE FlagsCount int DEFAULT 0;
    SET NamePattern = NULLIF(NamePattern, ''), City = NULLIF(City, ''), Contact = NULLIF(Contact, ''),
        InSegments = NULLIF(InSegments, ''), HasFlags = NULLIF(HasFlags, '');
    IF HasFlags IS NOT NULL THEN
        SET FlagsCount = 1 + LENGTH(HasFlags) - LENGTH(REPLACE(HasFlags, ',', ''));
    END IF;

    SELECT p.Person_ID, p.Segment_ID, s.Segment_Name, p.First_Name, p.Last_Name, p.Name_Prefix, p.Name_Suffix,
        p.Nicknames, p.Country_Of_Origin, p.Site_ID_Home, p.Site_ID_Billing, p.Site_ID_Shipping,
        hs.Country, hs.Region, hs.State_Province, hs.City, hs.Street_Address_1, p.Updated_On, p.Updated_By
    FROM CRM.Persons p
        INNER JOIN CRM.Pers_Segments s ON s.Segment_ID = p.Segment_ID
        LEFT JOIN CRM.Pers_Sites hs ON hs.Site_ID = p.Site_ID_Home
    WHERE
        (SearchOperator = 0
            AND (NamePattern IS NULL OR p.First_Name LIKE NamePattern OR p.Last_Name LIKE NamePattern
                OR CONCAT(p.First_Name, ' ', p.Last_Name) LIKE NamePattern OR CONCAT(p.Last_Name, ' ', p.First_Name) LIKE NamePattern
                OR (NOT NameExactMatch AND p.Nicknames LIKE NamePattern))
            AND (City IS NULL OR EXISTS (SELECT 1 FROM CRM.Pers_Sites st WHERE st.Person_ID = p.Person_ID AND st.City LIKE City))
            AND (Contact IS NULL OR EXISTS (SELECT 1 FROM CRM.Pers_Contacts c WHERE c.Person_ID = p.Person_ID AND c.Contact LIKE Contact))
            AND (InSegments IS NULL OR FIND_IN_SET(p.Segment_ID, InSegments) > 0)
            AND (HasFlags IS NULL OR FlagsCount = (SELECT COUNT(DISTINCT ff.Field_ID) FROM CRM.Pers_Flag_Fields ff WHERE ff.Person_ID = p.Person_ID AND FIND_IN_SET(ff.Field_ID, HasFlags) > 0)))
        OR
        (SearchOperator = 1
            AND ((NamePattern IS NOT NULL AND (p.First_Name LIKE NamePattern OR p.Last_Name LIKE NamePattern
                OR CONCAT(p.First_Name, ' ', p.Last_Name) LIKE NamePattern OR CONCAT(p.Last_Name, ' ', p.First_Name) LIKE NamePattern
                OR (NOT NameExactMatch AND p.Nicknames LIKE NamePattern)))
            OR (City IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Pers_Sites st WHERE st.Person_ID = p.Person_ID AND st.City LIKE City))
            OR (Contact IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Pers_Contacts c WHERE c.Person_ID = p.Person_ID AND c.Contact LIKE Contact))
            OR (InSegments IS NOT NULL AND FIND_IN_SET(p.Segment_ID, InSegments) > 0)
            OR (HasFlags IS NOT NULL AND EXISTS (SELECT 1 FROM CRM.Pers_Flag_Fields ff WHERE ff.Person_ID = p.Person_ID AND FIND_IN_SET(ff.Field_ID, HasFlags) > 0))))
    ORDER BY p.Last_Name, p.First_Name, p.Person_ID;
END
GO
-- The organisation-person relations of one relation (job) type, with the person and the organisation.
CREATE OR REPLACE PROCEDURE CRM.Orgs_Pers_Relations_Grid_2(IN RelationTypeID smallint)
BEGIN
    SELECT r.Relation_ID, r.Organization_ID, r.Person_ID, r.Position_Title,
        r.Relation_Type_ID, t.Relation_Type_Name, t.Relation_Type_Category,
        p.First_Name AS Pers_First_Name, p.Last_Name AS Pers_Last_Name, p.Name_Prefix AS Pers_Prefix, p.Name_Suffix AS Pers_Suffix,
        p.Nicknames AS Pers_Nicknames, p.Segment_ID AS Pers_Segment_ID, ps.Segment_Name AS Pers_Segment,
        o.Org_Name, o.Name_Prefix AS Org_Prefix, o.Name_Suffix AS Org_Suffix, o.Alternate_Names AS Org_Altnames,
        o.Segment_ID AS Org_Segment_ID, os.Segment_Name AS Org_Segment,
        r.Updated_On, r.Updated_By
    FROM CRM.Orgs_Pers_Relations r
        INNER JOIN CRM.Orgs_Pers_Relation_Types t ON t.Relation_Type_ID = r.Relation_Type_ID
        INNER JOIN CRM.Persons p ON p.Person_ID = r.Person_ID
        INNER JOIN CRM.Pers_Segments ps ON ps.Segment_ID = p.Segment_ID
        INNER JOIN CRM.Organizations o ON o.Organization_ID = r.Organization_ID
        INNER JOIN CRM.Orgs_Segments os ON os.Segment_ID = o.Segment_ID
    WHERE r.Relation_Type_ID = RelationTypeID
    ORDER BY p.Last_Name, p.First_Name, o.Org_Name;
END
GO
