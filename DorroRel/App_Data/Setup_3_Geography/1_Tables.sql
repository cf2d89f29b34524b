-- Geography schema: the countries (ISO 3166 alpha-3 code as Country_ID, English name) and their
-- states or provinces.
CREATE DATABASE IF NOT EXISTS Geography CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Geography.Countries (
    Country_ID          varchar(3) NOT NULL,
    Country_Name        varchar(128) NOT NULL,
    PRIMARY KEY (Country_ID)
) CHARACTER SET utf8mb4
GO
CREATE TABLE IF NOT EXISTS Geography.States_Provinces (
    State_Province_ID   int NOT NULL AUTO_INCREMENT,
    Country_ID          varchar(3) NOT NULL,
    State_Province_Name varchar(128) NOT NULL,
    PRIMARY KEY (State_Province_ID),
    UNIQUE KEY UX_States_Provinces_Name (Country_ID, State_Province_Name),
    CONSTRAINT FK_States_Provinces_Country FOREIGN KEY (Country_ID) REFERENCES Geography.Countries (Country_ID)
) CHARACTER SET utf8mb4
GO
