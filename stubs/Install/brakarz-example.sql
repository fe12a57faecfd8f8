-- Example data of the Brakarz database for the start script, run after Rejestrator/Brakarz.sql.
-- It matches the example caliper (stubs/Caliper/example.sql); the operator is 'jan'.
INSERT INTO Obszar VALUES (1, '123', 'a', 5, 'SO', 30);
INSERT INTO Raptularz VALUES (100, 1, strftime('%Y', 'now'), 'IA', 0), (101, 1, strftime('%Y', 'now'), 'TWP', 0);
INSERT INTO Gatunek VALUES (1, 'SO', 0), (2, 'BK', 1), (3, 'DB', 1);
INSERT INTO Wysokosc VALUES (18, 10, 25), (20, 10, 25), (22, 10, 25), (26, 12, 28), (29, 15, 30), (41, 18, 35);
INSERT INTO Plan_pozycja VALUES (7, '123', 'a', '05', 'IA', 'R', '2', '1.0', 1);
INSERT INTO Kierunek_przychodu VALUES (1, 'Sprzedaż'), (2, 'Potrzeby własne');
INSERT INTO Metoda VALUES (1, 'Posztuczna');
INSERT INTO Sortyment VALUES (1, 'WA0', 1, 0), (2, 'S2A', 0, 0), (3, 'S4', 0, 1);
INSERT INTO Rodzaj_srednicy VALUES (1, 'bk'), (2, 'wk');
INSERT INTO Wykonawca VALUES (5, 77, 'ZUL Las', 1);
INSERT INTO Lesniczy VALUES (1, 'jan');
INSERT INTO Lesnictwo VALUES ('Obręb Dąbrowa', 'Leśnictwo Dąbrowa');
INSERT INTO Konfiguracja VALUES (0);
INSERT INTO Drukarka VALUES ('Extech S45 (iso)', char(27) || '!' || char(1), 64, char(27) || '!' || char(0), 48, char(27) || '!' || char(16), 32);
