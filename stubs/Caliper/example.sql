-- A small example caliper: run after caliper.sql (see the README). Two standing areas and two
-- harvested ones, one of each at an address the example Brakarz database does not hold.
INSERT INTO DeviceInfo VALUES ('2.1', '4.07', '3');

INSERT INTO AreaStanding VALUES (1, '123   a   05'), (2, '124   b   01');
INSERT INTO RecordStanding VALUES
  (1, 1, 10, 'SO', 'B', 300, 0, 2150, 0, 0),
  (2, 1, 10, 'SO', 'B', 280, 0, 0, 0, 0),
  (3, 1, 10, 'SO', 'A', 420, 0, 2600, 0, 0),
  (4, 1, 10, 'BK', 'C', 190, 0, 1700, 0, 0),
  (5, 1, 20, 'SO', 'C', 180, 0, 1500, 0, 0),
  (6, 2, 20, 'DB', 'B', 260, 0, 0, 0, 0),
  (7, 2, 20, 'DB', 'C', 210, 0, 5000, 0, 0);

INSERT INTO AreaHarvested VALUES (1, '123   a   05'), (2, '124   b   01');
INSERT INTO RecordHarvested VALUES
  (1234, 1, 0, 10, 0, 'SO', 'WA0', 500, 300, 340, 'bk', '', 0, '', 1),
  (1245, 1, 0, 10, 0, 'SO', 'S2A', 250, 20, 100, '', '', 1, '', 1),
  (1256, 1, 0, 10, 0, 'BK', 'S4', 100, 110, 200, '', '', 1, '', 1),
  (1267, 2, 0, 10, 0, 'SO', 'WA0', 200, 300, 340, 'bk', '', 0, '', 1);
