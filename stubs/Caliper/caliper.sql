-- Stand-in for the electronic caliper's memory: the layout of Caliper.sdf, the SQLite file that
-- the program's Caliper reads from Settings.DEVICE_IMPORT_DIRECTORY. It holds what
-- DataProvider.cs's structs hold. An area's Name is 12 fixed-width characters: oddział (6),
-- pododdział (4), wydzielenie (2), e.g. 'ABC   12  05'. Status is a StandingTreesStatus number
-- (10 R, 20 P, 31 PTW, 32 PTP, 33 PR, 40 I).

-- Standing trees (Szacunki): Diameter1 in mm, Height in cm, Pietrowy 0 or 1 (floor 1), 2 (floor 2)
CREATE TABLE AreaStanding (Id INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE RecordStanding (Id INTEGER PRIMARY KEY, Areaid INTEGER, Status INTEGER, Species TEXT, Assortment TEXT,
  Diameter1 INTEGER, Diameter2 INTEGER, Height INTEGER, Pietrowy INTEGER, DiaClass INTEGER);

-- Harvested pieces and stacks (ROD): Len in cm; Dia is BK, WK, DZ, DG or empty
CREATE TABLE AreaHarvested (Id INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE RecordHarvested (Id INTEGER PRIMARY KEY, Areaid INTEGER, Timbercode INTEGER, Status INTEGER, Log INTEGER, Species TEXT,
  Assortment TEXT, Len INTEGER, Diameter1 INTEGER, Diameter2 INTEGER, Dia TEXT, Damage TEXT, Bark INTEGER, Comment TEXT, Quantity INTEGER);

CREATE TABLE DeviceInfo (DatabaseVer TEXT, FirmwareVer TEXT, ProtocolVer TEXT);
