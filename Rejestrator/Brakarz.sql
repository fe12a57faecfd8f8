-- The Brakarz database in its plainest form: the tables and columns that RejestratorProxy reads
-- and writes. A database is made with:  sqlite3 Brakarz.sdf < Rejestrator/Brakarz.sql

-- Forest areas and the stand-estimate diaries (Szacunki)
CREATE TABLE Obszar (Id_obszaru INTEGER PRIMARY KEY, Oddzial TEXT, Pododdzial TEXT, Wydzielenie INTEGER, Gatunek TEXT, Piersnica INTEGER);
CREATE TABLE Raptularz (Nr_raptularza INTEGER PRIMARY KEY, Id_obszaru INTEGER, Rok INTEGER, Gr_czyn TEXT, Status INTEGER);
CREATE TABLE Gatunek (Id_gatunek INTEGER PRIMARY KEY, Kod TEXT, Rodzaj INTEGER);
CREATE TABLE Raptularz_gatunek (Id_gat_rap INTEGER PRIMARY KEY, Nr_raptularza INTEGER, Pietro INTEGER, Id_gatunek INTEGER);
CREATE TABLE Raptularz_piersnica (Id_gat_rap INTEGER, Stopien INTEGER, Klasa_1 INTEGER, Klasa_2 INTEGER, Klasa_3 INTEGER, Klasa_A INTEGER, Klasa_B INTEGER, Klasa_C INTEGER,
  Wysokosc_1 INTEGER, Wysokosc_2 INTEGER, Wysokosc_3 INTEGER, Wysokosc_4 INTEGER, Wysokosc_5 INTEGER);
CREATE TABLE Wysokosc (Stopien INTEGER PRIMARY KEY, Min INTEGER, Max INTEGER);

-- Plan positions, dictionaries and the wood register (ROD)
CREATE TABLE Plan_pozycja (Nr_poz_planu INTEGER PRIMARY KEY, Oddzial TEXT, Pododdzial TEXT, Wydzielenie TEXT, Gr_czynnosci TEXT, StatusRP TEXT,
  St_trudnosci TEXT, Wspl_zwieksz TEXT, Kier_przychodu INTEGER);
CREATE TABLE Kierunek_przychodu (Id INTEGER PRIMARY KEY, Nazwa TEXT);
CREATE TABLE Metoda (Id INTEGER PRIMARY KEY, Nazwa TEXT);
CREATE TABLE Zespol (Id INTEGER PRIMARY KEY, Nazwa TEXT);
CREATE TABLE Sortyment (Id INTEGER PRIMARY KEY, Kod TEXT, Wielkowymiarowe INTEGER, Zerdzie INTEGER);
CREATE TABLE Rodzaj_srednicy (Id INTEGER PRIMARY KEY, Kod TEXT);
CREATE TABLE Uszkodzenie (Id INTEGER PRIMARY KEY, Kod TEXT);
CREATE TABLE Uwaga (Kod TEXT, Opis TEXT);
CREATE TABLE Artykul (Id_artykulu INTEGER PRIMARY KEY, Nr_artykulu TEXT, Nazwa_artykulu TEXT, Kod_gatunku TEXT, Id_sortymentu INTEGER, Korowane INTEGER,
  Dlugosc_min INTEGER, Dlugosc_max INTEGER);
CREATE TABLE Konfiguracja (Kontrole_kjw INTEGER);
CREATE TABLE Wykonawca (Id INTEGER PRIMARY KEY, Nr_adresowy INTEGER, Kod TEXT, Domyslny INTEGER);
CREATE TABLE Lesniczy (Id INTEGER PRIMARY KEY, Operator TEXT);
CREATE TABLE Lesnictwo (Obreb TEXT, Lesnictwo TEXT);
CREATE TABLE Numery (Nr_rod INTEGER, Nr_sztuki INTEGER);
INSERT INTO Numery VALUES (0, 0);
CREATE TABLE Rod (Nr INTEGER PRIMARY KEY, Id_lesnictwa INTEGER, Data TEXT, Nr_poz_planu INTEGER, Id_kier_przychodu INTEGER, Id_metody INTEGER,
  Status INTEGER, Wydruk INTEGER, Ilosc INTEGER, Masa INTEGER, Jednostka INTEGER, Wspl_zwieksz TEXT);
CREATE TABLE Rod_pozycja (Nr INTEGER, Nr_sztuki INTEGER, Stos INTEGER, Oddzial TEXT, Pododdzial TEXT, Wydzielenie TEXT, Id_gatunku INTEGER,
  Id_sortymentu INTEGER, Dlugosc INTEGER, Szerokosc INTEGER, Wysokosc INTEGER, Id_rodzaju_srednicy INTEGER, Id_wykonawcy INTEGER,
  Id_uszkodzenia INTEGER, Kora INTEGER, Uwaga TEXT, Masa INTEGER, Potracenie INTEGER, Id_artykulu INTEGER, Status INTEGER);
CREATE TABLE Zakres (Nr INTEGER, Numer TEXT, Nr_sztuki INTEGER, Stos INTEGER, Oddzial TEXT, Pododdzial TEXT, Wydzielenie TEXT, Id_gatunku INTEGER,
  Id_sortymentu INTEGER, Data TEXT, Wysokosc INTEGER);

-- Printers' font codes and the widths they give
CREATE TABLE Drukarka (Nazwa TEXT, Mala TEXT, Mala_szerokosc INTEGER, Srednia TEXT, Srednia_szerokosc INTEGER, Duza TEXT, Duza_szerokosc INTEGER);
