-- Geography stored procedures; each parameter carries the name the repository passes (less its leading sign).
-- Every country, by name.
CREATE OR REPLACE PROCEDURE Geography.Countries_Grid_1()
BEGIN
    SELECT c.Country_ID, c.Country_Name
    FROM Geography.Countries c
    ORDER BY c.Country_Name;
END
GO
-- The states or provinces of one country, by name.
CREATE OR REPLACE PROCEDURE Geography.States_Provinces_Grid_1(IN CountryID varchar(3))
BEGIN
    SELECT sp.State_Province_ID, sp.Country_ID, sp.State_Province_Name
    FROM Geography.States_Provinces sp
    WHERE sp.Country_ID = CountryID
    ORDER BY sp.State_Province_Name;
END
GO
