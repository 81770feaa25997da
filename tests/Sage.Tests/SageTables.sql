CREATE TABLE KHKWaehrungen (WKz varchar(3) NOT NULL, Umrechnung real NULL, Nks smallint NOT NULL, Rundung money NOT NULL)
GO
INSERT INTO KHKWaehrungen VALUES ('EUR', 1, 2, 0.01), ('CHF', 0.5, 2, 0.05)
GO
CREATE TABLE KHKSteuertabelle (Steuercode smallint NOT NULL, Steuersatz money NOT NULL)
GO
INSERT INTO KHKSteuertabelle VALUES (1, 19), (2, 7)
GO
CREATE TABLE KHKPerioden (Mandant smallint NOT NULL, Jahr int NOT NULL, Periode int NOT NULL, Beginn datetime NOT NULL, Ende datetime NOT NULL)
GO
INSERT INTO KHKPerioden VALUES (1, 2026, 2026001, '2026-01-01 00:00:00.000', '2026-01-31 00:00:00.000'), (1, 2026, 2026002, '2026-02-01 00:00:00.000', '2026-02-28 00:00:00.000')
GO
CREATE TABLE KHKArtikelVarianten (Mandant smallint NOT NULL, Artikelnummer varchar(31) NOT NULL, EANNummer varchar(20) NULL)
GO
INSERT INTO KHKArtikelVarianten VALUES (1, 'ART-1', '4000000000017'), (2, 'ART-2', '4000000000024')
GO
CREATE TABLE KHKArtikelKunden (Mandant smallint NOT NULL, Artikelnummer varchar(31) NOT NULL, Kunde varchar(20) NOT NULL, Referenznummer varchar(31) NOT NULL)
GO
INSERT INTO KHKArtikelKunden VALUES (1, 'ART-1', 'D100', 'K-4711')
GO
CREATE TABLE KHKVKBelege (Mandant smallint NOT NULL, BelID int NOT NULL, Belegkennzeichen varchar(3) NOT NULL, ReferenzBelID int NOT NULL)
GO
INSERT INTO KHKVKBelege VALUES (1, 10, 'VVA', 0), (1, 11, 'VVL', 10)
GO
CREATE TABLE KHKVKBelegePositionen (Mandant smallint NOT NULL, BelID int NOT NULL, BelPosID int NOT NULL, VorPosID int NOT NULL, Artikelnummer varchar(31) NULL, Menge money NOT NULL, MengeBasis money NOT NULL)
GO
INSERT INTO KHKVKBelegePositionen VALUES (1, 10, 100, 500, 'ART-1', 3, 3)
GO
CREATE TABLE KHKEKBelege (Mandant smallint NOT NULL, BelID int NOT NULL, Belegkennzeichen varchar(3) NOT NULL, ReferenzBelID int NOT NULL)
GO
INSERT INTO KHKEKBelege VALUES (1, 20, 'EBE', 0)
GO
CREATE TABLE KHKEKBelegePositionen (Mandant smallint NOT NULL, BelID int NOT NULL, BelPosID int NOT NULL, VorPosID int NOT NULL, Artikelnummer varchar(31) NULL, Menge money NOT NULL, MengeBasis money NOT NULL)
GO
INSERT INTO KHKEKBelegePositionen VALUES (1, 20, 200, 600, 'ART-1', 3, 3)
GO
CREATE TABLE KHKEKBelegePositionenBedarfVerursacher (Mandant smallint NOT NULL, BelPosID int NOT NULL, VerursacherID int NOT NULL, ReferenzID int NOT NULL, MengeBasis money NOT NULL, Verursachertyp smallint NOT NULL)
GO
INSERT INTO KHKEKBelegePositionenBedarfVerursacher VALUES (1, 200, 100, 500, 3, 1)
GO
CREATE TABLE iskGarsavanBasisConfig (Mandant smallint NOT NULL, Cat int NOT NULL, Tag1 varchar(50) NOT NULL, Tag2 varchar(50) NOT NULL, Tag3 varchar(50) NOT NULL, Value varchar(255) NULL, IsEncrypted smallint NOT NULL)
GO
CREATE TABLE iskSysInstall (Addin varchar(50) NOT NULL, IndexNr int NOT NULL, Beschreibung varchar(255) NOT NULL)
GO
CREATE TABLE USysMenu ([Name] varchar(255), [Source] varchar(50), [Index] int, [Parent] varchar(255), [Image] int, [Caption] varchar(255), [Form] varchar(255), [Mode] int, [Attrib] int, [Country] int, [Option] int)
GO
CREATE TABLE USysRegistry ([Token] varchar(50), [Property] varchar(255), [Value] varchar(4000), [Country] int, [Option] int)
GO
CREATE TABLE USysClassMenu ([Class] varchar(255), [Index] int, [Parent] int, [Caption] varchar(255), [FormContext] varchar(255), [FormEnabled] varchar(255), [ControlContext] varchar(255), [BeginGroup] smallint, [Modal] smallint, [Default] smallint, [Country] int, [Option] int, [Function] varchar(4000), [Key] varchar(255))
GO
CREATE TABLE USysMenuButtons ([Token] varchar(50), [Property] varchar(255), [PropertyIndex] int, [Index] int, [Parent] int, [MenuID] varchar(255), [Caption] varchar(255), [MenuData] varchar(4000), [BeginGroup] smallint, [IsDynamicMenu] smallint, [Command] varchar(4000), [Country] int, [Option] int)
GO
CREATE TABLE USysCommonMethods ([Token] varchar(50), [Owner] varchar(50), [Index] int, [Property] varchar(255), [Method] varchar(255), [Description] varchar(255), [Command] varchar(4000), [Country] int, [Option] int)
GO
CREATE TABLE USysClassIndex ([Class] varchar(255), [Index] int, [KeyName] varchar(255))
GO
CREATE TABLE KHKDruckprozesse (Druckprozess int NOT NULL, Typ int NOT NULL)
GO
CREATE TABLE KHKDruckprozesseDruckbelege (Druckprozess int NOT NULL, Typ int NOT NULL, Druckbeleg int NOT NULL, Druckindex int NOT NULL)
GO
CREATE TABLE KHKDruckbelege (Druckbeleg int NOT NULL, Typ int NOT NULL, Report varchar(255) NOT NULL, PartnerId varchar(50) NOT NULL, LoesungId varchar(50) NOT NULL)
GO
CREATE TABLE KHKDruckprozesse2 (TAN int NOT NULL, Typ int NOT NULL)
GO
CREATE TABLE KHKDruckprozesseDruckbelege2 (DruckprozessTAN int NOT NULL, Druckindex int NOT NULL, BerichtName varchar(255) NOT NULL)
GO
INSERT INTO KHKDruckprozesse2 VALUES (5, 4000)
GO
INSERT INTO KHKDruckprozesseDruckbelege2 VALUES (5, 1, 'rptVKRechnung.149994')
