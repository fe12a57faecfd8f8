/*
 * Formats forestry measurement reports and sends them as plain text lines to a printer on a serial
 * port. The constructor first picks a printer name and a Polish-letter code table, then loads that
 * printer's font codes and widths from the database by that name, so the two calls must stay in
 * that order. Each print entry point opens the port with RTS handshaking, writes a font-size code
 * followed by headers and table rows, and closes the port in finally, turning any exception into a
 * warning box. Tables are drawn from the shared _colSizes array: each header method replaces it
 * before GenerateRowFormat, PrintTableSeparator and PrintWrappedRow read it, so rows must be
 * printed after the header that sized them. All output ends in WriteLine or PrintCenter, where
 * Polish letters are swapped through the static _codesTable and each char is cast to one byte.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Srednicomierz.Pomiary;
using Resco.Controls.MessageBox;
using System.Text.RegularExpressions;
using Rejestrator;
using System.Linq;
using System.Globalization;
using System.Collections;

namespace Srednicomierz.Wydruki
{
	class Printer
	{
        const bool PrintToFile = false;
		/// <summary>
		/// Used by GetContractor for contractor names; SetFont uses the constructor argument
		/// instead, because it runs before this field is assigned.
		/// </summary>
		RejestratorProxy proxy;
        StreamWriter _sw;
        readonly SerialPort _serialPort;
        /// <summary>
        /// Number of spaces WriteLine puts before every line; PrintCenter does not add it.
        /// </summary>
        readonly int _leftMarginSize;
        /// <summary>
        /// Font codes are written as whole lines by PrintFontSizeCode; a code stays null when its
        /// database column was null or no settings row was read.
        /// </summary>
        string smallFontCode;
        string meanFontCode;
        string bigFontCode;

        /// <summary>
        /// Widths are compared with MaxDocumentWidth; they stay 0 when the matching code is
        /// missing, so that big or mean font is never chosen, while small is still the fallback.
        /// </summary>
        int smallFontWidth;
        int meanFontWidth;
        int bigFontWidth;

        string printer_name;

        /// <summary>
        /// Counts of blank lines printed before a document header and after a document body.
        /// </summary>
        readonly int _beforeSpace;
        readonly int _afterSpace;
        /// <summary>
        /// A lone carriage return written after the port's NewLine at the end of every line.
        /// </summary>
        readonly char[] _carRet;

        // standard data width
        const int _printerSmallWidth = 63;
        /// <summary>
        /// Starts at 65 in the constructor. PrintRod sets it to 50 and leaves it there, so later
        /// PrintCenter and PrintFontSizeCode calls on the same instance use 50.
        /// </summary>
        public int MaxDocumentWidth { get; set; }

        /// <summary>
        /// Column widths shared by the table helpers. Each header method overwrites the array, and
        /// the separators and row formats are built from whatever array is current.
        /// </summary>
        byte[] _colSizes = { 3, 11, 10, 7, 7, 7, 5, 4, 7, 6 };

        //codes tables
        static readonly byte[] CLatin2 = { 164,165,143,134,168,169,157,136,
										227,228,224,162,151,152,141,171,
										189,190,218,196,194,191,179,195,
										197,180,192,193,217 };

        //don't touch me
        static readonly byte[] CMazowia = { 143, 134, 149, 141, 144, 145, 156, 146, 165, 164, 163, 162, 152, 158, 160, 166, 161, 167 };
        static readonly byte[] CIsoTable = { 161, 177, 198, 230, 202, 234, 163, 179, 209, 241, 211, 243, 166, 182, 172, 188, 175, 191 };

        /// <summary>
        /// The position of each letter is the index into every code table: ConvertChar replaces
        /// PolishCharTable[i] with the char whose code is _codesTable[i]. Any table must list its
        /// replacements in this order of 18 letters. CLatin2 holds 29 bytes, but only its first 18
        /// are read.
        /// </summary>
        static readonly char[] PolishCharTable = {'Ą','ą','Ć','ć','Ę','ę',
                            'Ł','ł','Ń','ń','Ó','ó',
							'Ś','ś','Ź','ź','Ż','ż'};
        static readonly byte[] CAsciTable = {65, 97, 67, 99, 69, 101, 76, 108, 78, 110, 79, 111, 83, 115, 90, 122, 90, 122};
        /// <summary>
        /// Static, so it is shared by all Printer instances; the printer type of the most recently
        /// constructed instance decides how every instance converts text.
        /// </summary>
        static byte[] _codesTable;

        /// <summary>
        /// SetEncoding must run before SetFont, because SetFont looks the settings up by the
        /// printer_name that SetEncoding assigns. A failed lookup only shows a warning, so
        /// construction still completes.
        /// </summary>
        public Printer(SerialPort serialPort, int leftMarginSize, int beforeSpace, int afterSpace, Printers p, RejestratorProxy proxy)
        {
            SetEncoding(p);
            SetFont(proxy, p);
            _serialPort = serialPort;
            _leftMarginSize = leftMarginSize;
            _carRet = new char[1];
            _carRet[0] = (char)13;
            _beforeSpace = beforeSpace;
            _afterSpace = afterSpace;

            MaxDocumentWidth = 65;
            this.proxy = proxy;
        }

        /// <summary>
        /// Reads one row holding three pairs of columns: small code and width in 0 and 1, mean in 2
        /// and 3, big in 4 and 5. A null code column sets its width to 0 and leaves the code null.
        /// </summary>
        void SetFont(RejestratorProxy proxy, Printers p)
        {
            System.Data.SqlServerCe.SqlCeDataReader rs = null;
            try
            {
                // For Zebra_RW_420 and unknown printers the name is empty, so the lookup uses an
                // empty name.
                rs = proxy.GetPrinterFontSizeSettings(printer_name);
                // With no row, all widths keep their default of 0 and all codes stay null.
                if (rs.Read())
                {
                    if (rs.GetValue(0) != DBNull.Value)
                    {
                        smallFontCode = rs.GetValue(0).ToString();
                        // If the width column holds DBNull or non-numeric text, int.Parse throws
                        // and the catch shows a warning; any remaining size pairs stay unset.
                        smallFontWidth = int.Parse(rs.GetValue(1).ToString());
                    }
                    else
                        smallFontWidth = 0;

                    if (rs.GetValue(2) != DBNull.Value)
                    {
                        meanFontCode = rs.GetValue(2).ToString();
                        meanFontWidth = int.Parse(rs.GetValue(3).ToString());
                    }
                    else
                        meanFontWidth = 0;

                    if (rs.GetValue(4) != DBNull.Value)
                    {
                        bigFontCode = rs.GetValue(4).ToString();
                        bigFontWidth = int.Parse(rs.GetValue(5).ToString());
                    }
                    else
                        bigFontWidth = 0;
                }
                if (!rs.IsClosed)
                    rs.Close();
                rs.Dispose();

            }
            catch (Exception ex)
            {
                ShowWarning("Wystąpił błąd przy próbie pobrania z bazy ustawień drukarki. " + ex.Message);
            }
            finally
            {
                // Reached on both the success and the error path, so the reader is also closed
                // when an exception interrupts the block above.
                if (rs != null) rs.Close();
            }
        }

        /// <summary>
        /// Maps the printer model to the name used for the settings lookup and to the letter table
        /// used by ConvertChar. Any model not listed falls back to CAsciTable with an empty name.
        /// </summary>
        void SetEncoding(Printers p)
        {
            switch (p)
            {
                case Printers.MEFA_Printa_Line:
                    printer_name = "MEFA Printa Line";
                    _codesTable = CMazowia;
                    break;
                case Printers.PORTI_W40:
                    printer_name = "PORTI-W40";
                    _codesTable = CMazowia;
                    break;
                case Printers.SP_2000:
                    printer_name = "SP-2000";
                    _codesTable = CMazowia;
                    break;
                case Printers.Voyager_40_DT:
                    printer_name = "Voyager 40 DT";
                    _codesTable = CMazowia;
                    break;
                case Printers.Voyager_S:
                    printer_name = "Voyager-S";
                    _codesTable = CMazowia;
                    break;
                case Printers.Extech_S45_iso:
                    printer_name = "Extech S45 (iso)";
                    _codesTable = CIsoTable;
                    break;
                case Printers.Zebra_RW_420:
                    printer_name = "";
                    _codesTable = CIsoTable;
                    break;
                case Printers.Extech_S45:
                    printer_name = "Extech S45";
                    _codesTable = CLatin2;
                    break;
                case Printers.O_Neil_MF4t:
                    printer_name = "O'Neil MF4t";
                    _codesTable = CLatin2;
                    break;
                case Printers.Printek_MtP400:
                    printer_name = "Printek MtP400";
                    _codesTable = CLatin2;
                    break;
                case Printers.Printek_FieldPro:
                    printer_name = "Printek FieldPro";
                    _codesTable = CLatin2;
                    break;

                default:
                    printer_name = "";
                    _codesTable = CAsciTable;
                    break;
            }
        }

        /// <summary>
        /// Prints every bold caption and table found in an HTML file, pairing them by order. An
        /// empty file name raises an exception whose message is shown in the warning box.
        /// </summary>
        public void PrintHTML(string fileName)
        {
            StreamReader sr = null;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    throw new Exception("Wybrana pozycja nie zawiera błędów");
                sr = new StreamReader(fileName);
                string html = sr.ReadToEnd();
                sr.Close();
                _sw = new StreamWriter("out.txt");

                // The handshake has to be set before Open so that it applies to the session.
                _serialPort.Handshake = Handshake.RequestToSend;
                _serialPort.Open();

                PrintDocument(html);

                // Adds _afterSpace blank lines after the last table.
                for (int i = 0; i < _afterSpace; i++)
                    WriteLine("");

            }
            catch (TimeoutException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Upłynął czas na nawiązanie połączenia z drukarką.");
            }
            catch (Exception e)
            {
                ShowWarning(String.Format("Wystąpił problem przy próbie wydruku. {0}", e.Message));
            }
            finally
            {
                // Closes the reader when ReadToEnd failed before the explicit Close above.
                if (sr != null) sr.Close();
                if (_serialPort != null && _serialPort.IsOpen)
                    _serialPort.Close();
                if (_sw != null) _sw.Close();
            }
        }

        /// <summary>
        /// The nth caption is printed above the nth table, so the two lists must have the same
        /// length; a mismatch aborts the whole print with an exception.
        /// </summary>
        void PrintDocument(string html)
        {
            List<string> captions;
            List<List<List<string>>> tables;

            ParseHTML(html, out captions, out tables);

            if (captions.Count != tables.Count)
                throw new Exception("Nieprawidłowe dane.");

            PrintFontSizeCode();
            for (int i = 0; i < captions.Count; i++)
            {
                WriteLine(captions[i]);
                WriteLine("");
                PrintHtmlTable(tables[i]);
                WriteLine("");
                WriteLine("");
            }
        }

        /// <summary>
        /// Picks the largest font whose width reaches MaxDocumentWidth. For example, with
        /// MaxDocumentWidth 65, big 40 and mean 70, the mean code is sent. If neither qualifies,
        /// the small code is sent; when that is null, WriteLine prints only the margin.
        /// </summary>
        void PrintFontSizeCode()
        {
            if (bigFontWidth >= MaxDocumentWidth)
                WriteLine(bigFontCode);
            else
                if (meanFontWidth >= MaxDocumentWidth)
                    WriteLine(meanFontCode);
                else
                    WriteLine(smallFontCode);
        }

        /// <summary>
        /// Prints one line per HTML row. Short rows are padded in place to four cells, cells beyond
        /// the fourth are not printed, and each value is left-aligned in a 15-character field
        /// without truncation.
        /// </summary>
        void PrintHtmlTable(List<List<string>> list)
        {
            foreach (List<string> t in list)
            {
                while (t.Count < 4) t.Add("");
                var s = string.Format("{0,-15}{1,-15}{2,-15}{3,-15}", t[0], t[1], t[2], t[3]);
                WriteLine(s);
            }
        }

        /// <summary>
        /// Prints a notes, summary or error document. When number is non-empty, only the records
        /// whose forest address equals it are printed; an unknown address ends in the generic
        /// warning.
        /// </summary>
        public void PrintDocument(string number, IEnumerable<Piersnica> data, DocumentKind docKind)
        {
            try
            {
                _sw = new StreamWriter("out.txt");

                _serialPort.Handshake = Handshake.RequestToSend;
                _serialPort.Open();

                PrintFontSizeCode();
                PrintHeader(docKind);
                PrintData(number, data, docKind);
                // After the body is flushed, the method sleeps 1.5 s and then polls every 50 ms
                // until the driver's output buffer is empty. Only then does it send the trailing
                // lines.
                _serialPort.BaseStream.Flush();

                //dajemy drukarce czas na wyplucie paragonu
                Thread.Sleep(1500);
                while (_serialPort.BytesToWrite > 0)
                    Thread.Sleep(50);

                //jakies puste kody na wszelki wypadek
                for (int i = 0; i < _afterSpace; i++)
                    WriteLine(" ");
                _serialPort.BaseStream.Flush();

            }
            catch (TimeoutException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Upłynął czas na nawiązanie połączenia z drukarką.");
            }
            catch (IOException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Nie można nawiązać połączenia z drukarką.");
            }
            catch (Exception e)
            {
                ShowWarning(String.Format("Wystąpił problem przy próbie wydruku. {0}", e.Message));
            }
            finally
            {
                if (_serialPort != null && _serialPort.IsOpen)
                    _serialPort.Close();
                if (_sw != null) _sw.Close();
            }
        }

        /// <summary>
        /// Groups the records by AdresLesny before dispatching on the document kind. Records
        /// without a diameter class get one from SetClass here, which changes the caller's objects.
        /// </summary>
        void PrintData(string number, IEnumerable<Piersnica> data, DocumentKind docKind)
        {
            var groupedData = new Dictionary<string, List<Piersnica>>();
            foreach (Piersnica p in data)
            {
                // SetClass throws for breast heights from 7 to 90, so a single such record without
                // a class aborts the whole document.
                if (!p.Stopien.HasValue)
                    p.Stopien = SetClass(p.Piers13);
                if (!groupedData.ContainsKey(p.AdresLesny))
                    groupedData.Add(p.AdresLesny, new List<Piersnica>());
                groupedData[p.AdresLesny].Add(p);
            }

            
            switch (docKind)
            {
                case DocumentKind.Notes:
                    if (string.IsNullOrEmpty(number))
                    {
                        foreach (KeyValuePair<string, List<Piersnica>> kv in groupedData)                           
                            PrintNotesData(kv.Key, kv.Value);
                    }
                    else
                    {
                        if (groupedData.ContainsKey(number))
                            PrintNotesData(number, groupedData[number]);
                        else
                            throw new Exception("Nie znaleziono żadnego dokumentu o danym adresie leśnym");
                    }
                    break;
                case DocumentKind.Summary:
                    PrintSummaryTableHeader();
                    int totalCount = 0;

                    if (string.IsNullOrEmpty(number))
                    {
                        // Each address prints its own rows, and Sum adds their returned record
                        // counts into the grand total.
                        totalCount += groupedData.Sum(kv => PrintSummaryRow(kv.Value, kv.Key));
                        
                    }
                    else
                    {
                        if (groupedData.ContainsKey(number))
                            totalCount += PrintSummaryRow(groupedData[number], number);
                        else
                            throw new Exception("Nie znaleziono żadnego dokumentu o danym adresie leśnym");
                    }
                    PrintSummarySummary(totalCount);
                    break;
                case DocumentKind.Errors:
                    // PrintHeader has already printed the error header for this document kind.
                    if (!string.IsNullOrEmpty(number))
                    {
                        if (groupedData.ContainsKey(number))
                            PrintErrorsData(groupedData[number], number);
                        else
                            throw new Exception("Nie znaleziono żadnego dokumentu o danym adresie leśnym");
                    }
                    else
                    {
                        foreach(var kv in groupedData)
                            PrintErrorsData(kv.Value, kv.Key);
                    }
                    break;
                default:
                    throw new Exception("Próba wydruku nieznanego typu dokumentu.");

            }
        }

        /// <summary>
        /// Splits by status: records with status R go to rebne, and every other status goes to
        /// przedrebne.
        /// </summary>
        void DivideByGroup(List<Piersnica> list, out List<Piersnica> rebne, out List<Piersnica> przedrebne)
        {
            rebne = new List<Piersnica>();
            przedrebne = new List<Piersnica>();
            foreach (Piersnica p in list)
            {
                if (p.Status == StandingTreesStatus.R)
                    rebne.Add(p);
                else
                    przedrebne.Add(p);
            }
        }

        /// <summary>
        /// Assigns a class only at the extremes. For example, 5 gives 6 and 95 gives 93, while any
        /// value from 7 to 90 throws.
        /// </summary>
        int SetClass(int p)
        {
            if (p < 7 )
                return 6;
            else
                if (p > 90.9)
                    return 93;
                else
                    throw new Exception("Nieznana klasa średnicy");
            
        }

        /// <summary>
        /// With the summary widths {16,4,10,6,6}, the "Suma" label ends exactly at the border
        /// before the count column (33 characters). The next line then closes that single 6-wide
        /// cell.
        /// </summary>
        void PrintSummarySummary(int count)
        {
            PrintTableSeparator();
            WriteLine(string.Format("                            Suma |{0,6}|", count.ToString()));
            WriteLine("                                 +------+");
        }

        /// <summary>
        /// Sets five columns totalling 48 characters with borders. Each header text is padded to
        /// exactly its column width, so every header row prints in one pass.
        /// </summary>
        void PrintSummaryTableHeader()
        {
            _colSizes = new byte[] { 16, 4, 10, 6, 6 };
            
            //nag³ówek tabeli

            PrintTableSeparator();
            PrintWrappedRow(new [] {"  Adres leśny   ", "Gat.", "  Grupa   ", " Il.  ", "Piętro"}, GenerateRowFormat());
            PrintWrappedRow(new[] { "                ", "    ", "          ", "[szt.]", "      " }, GenerateRowFormat());
            PrintTableSeparator();
            
        }

        /// <summary>
        /// Keys are species plus 1-based floor, e.g. Gatunek "SO" with Pietro 0 gives "SO;1".
        /// Callers split on ';' and parse the second part, so the printed floor is already Pietro +
        /// 1.
        /// </summary>
        static Dictionary<string, List<Piersnica>> GroupuBySpeciesAndFloor (IEnumerable<Piersnica> list)
        {
            var newGroup = new Dictionary<string, List<Piersnica>>();
            foreach (Piersnica p in list)
            {
                string key = p.Gatunek + ";" + (p.Pietro + 1).ToString();
                if (!newGroup.ContainsKey(key))
                    newGroup.Add(key, new List<Piersnica>());
                newGroup[key].Add(p);
            }

            return newGroup;
        }

        /// <summary>
        /// Only records flagged Bledny are printed, grouped by error code. Each group starts with
        /// the centered description of its first record, which exists because a list is created
        /// only when its first record is added.
        /// </summary>
        void PrintErrorsData(IEnumerable<Piersnica> list, string number)
        {
            WriteLine("Adres leśny: " + number);
            //podzielmy dane wejœciowe na wiêksze listy agreguj¹ce informacjê w szerszym ród³em
            var errGrouped = new Dictionary<Srednicomierz.Bledy.enumKodyBledow, List<Piersnica>>();
            foreach (Piersnica p in list)
                if (p.Bledny)
                {
                    if (!errGrouped.ContainsKey(p.KodBledu))
                        errGrouped.Add(p.KodBledu, new List<Piersnica>());
                    errGrouped[p.KodBledu].Add(p);
                }

            foreach (KeyValuePair<Srednicomierz.Bledy.enumKodyBledow, List<Piersnica>> kv in errGrouped)
            {
                PrintCenter(kv.Value[0].BladOpis);
                switch (kv.Key)
                {
                    case Srednicomierz.Bledy.enumKodyBledow.BLEDNA_PIERSNICA_DLA_SORTYMENTU:
                        PrintErrorBadAssort(kv.Value);
                        break;
                    case Srednicomierz.Bledy.enumKodyBledow.BRAK_WYSOKOSCI:
                        PrintErrorNullHeight(kv.Value);
                        break;
                    case Srednicomierz.Bledy.enumKodyBledow.WYSOKOSC_POZA_ZAKRESEM:
                        PrintErrorHeightOutOfRange(kv.Value);
                        break;
                    // Codes without a dedicated layout print only the centered description.
                    case Srednicomierz.Bledy.enumKodyBledow.PRAWIDLOWY:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses fixed left-aligned fields of 8, 11 and 21 characters; longer values push the
        /// following fields right instead of being cut.
        /// </summary>
        private void PrintErrorHeightOutOfRange(List<Piersnica> list)
        {
            WriteLine("Wysokość poza zakresem");
            WriteLine("");
            WriteLine("Gatunek Pierśnica  Rodzaj przekroczenia Wysokość");

            foreach (Piersnica p in list)
            {
                string str = string.Format("{0,-8}{1,-11}{2,-21}{3}", p.Gatunek.ToString(), p.Piers13.ToString(), p.BladOpis, p.Wysokosc.ToString());
                WriteLine(str);
            }
        }

        void PrintErrorNullHeight(List<Piersnica> list)
        {
            WriteLine("Brak wysokości dla gatunku");
            WriteLine("");
            WriteLine("Gatunek");
            foreach (Piersnica p in list)
            {
                WriteLine(p.Gatunek);
            }
        }

        /// <summary>
        /// By the time this runs, PrintData has given every record a class, so the empty-string
        /// branch applies only to records that reach this method some other way.
        /// </summary>
        void PrintErrorBadAssort(List<Piersnica> list)
        {
            WriteLine("Nieprawidłowy stopień średnicy w klasie");
            WriteLine("");
            WriteLine("Gatunek   Pierśnica   Klasa");
            foreach (Piersnica p in list)
            {
                var str = string.Format("{0,-10}{1,-11}{2}", p.Gatunek, p.Piers13, p.Stopien.HasValue ? p.Stopien.ToString() : "");
                WriteLine(str);
            }
        }

        /// <summary>
        /// Prints the harvest-ready group (status R) and then the rest, each under its own address
        /// line. A group with no records is skipped entirely.
        /// </summary>
        void PrintNotesData(string forestAddr, IEnumerable<Piersnica> list)
        {
            List<Piersnica> rebne;
            List <Piersnica> przedrebne;
            DivideByGroup(list.ToList(), out rebne, out przedrebne);
            if (rebne.Count > 0)
            {
                WriteLine(String.Format("Adres leśny: {0}   Grupa: {1} ", CreateFormatedAdresForest(forestAddr), "Rębne"));
                PrintNotesData(rebne);
            }            

            if (przedrebne.Count > 0)
            {                
                WriteLine(String.Format("Adres leśny: {0}   Grupa: {1} ", CreateFormatedAdresForest(forestAddr), "Przedrębne"));
                PrintNotesData(przedrebne);
            }
        }

        /// <summary>
        /// Prints one table per species and floor. The closing separator with a single 61-wide
        /// column is 63 characters, the same total as every notes table layout.
        /// </summary>
        void PrintNotesData(List<Piersnica> list)
        {
            var groupedData = GroupuBySpeciesAndFloor(list);

            foreach (KeyValuePair<string, List<Piersnica>> kv in groupedData)
                PrintSpeciesData(kv.Key, kv.Value);

            _colSizes = new byte[] {61};
            PrintTableSeparator();
            WriteLine("");
            WriteLine("");
        }

        /// <summary>
        /// Pads the first three dash-separated parts to at least 6, 4 and 2 characters, e.g.
        /// "12-a-3" gives "12    -a   -3 ". Missing parts become blanks, extra parts are dropped,
        /// and longer parts are not cut.
        /// </summary>
        string CreateFormatedAdresForest(string forestAddr)
        {
            if (string.IsNullOrEmpty(forestAddr))
                return string.Empty;

            var splitted = forestAddr.Split('-').ToList();
            while (splitted.Count < 3)
                splitted.Add("");

            return string.Format("{0,-6}-{1,-4}-{2,-2}",
							 splitted[0].Trim(),
							 splitted[1].Trim(),
							 splitted[2].Trim());
        }

        void PrintSpeciesData(string specFloor, IEnumerable<Piersnica> list)
        {
            string[] sf = specFloor.Split(';');
            var spec = sf[0];
            // The floor part comes from the GroupuBySpeciesAndFloor key and is always numeric
            // there.
            var floor = int.Parse(sf[1]);
            PrintNotesTableHeader(spec, floor);

            PrintNotesRows(list);
            
            //trochê czasu na koniec
            _serialPort.BaseStream.Flush();
            // Pauses after each species table, once its output has been flushed to the port.
            Thread.Sleep(300);
        }

        /// <summary>
        /// Builds one 13-column row per diameter class. Every record must have a Stopien value,
        /// which PrintData ensures; NotesRow gathers heights and assortment counts per class.
        /// </summary>
        void PrintNotesRows(IEnumerable<Piersnica> list)
        {
            /* szerokoœci poszczególnych miejsc w kolejnoœci:
				 * 1. pierœnica
				 * 2. wa
				 * 3. wb, wc, wd
				 * 4. a
				 * 5. b
				 * 6. c/s
				 * 7. wysokoœæ
				 */
            _colSizes = new byte[] {9, 4, 4, 5, 5, 4, 4, 4, 2, 2, 2, 2, 2};

            //WA, (WB,WC,WD), (a, B, C/S)
            var notesRows = new Dictionary<int, NotesRow>();
            

            foreach (Piersnica p in list)
            {
                // The first record of a class creates its NotesRow, and later records of the same
                // class add to it.
                if (!notesRows.ContainsKey(p.Stopien.Value))
                {
                    NotesRow nr = new NotesRow(p.Stopien.Value);
                    notesRows.Add(p.Stopien.Value, nr);
                }
                notesRows[p.Stopien.Value].AddLength(p.Wysokosc);
                notesRows[p.Stopien.Value].AddTree(p.Sortyment);
            }

            foreach (KeyValuePair<int, NotesRow> kv in notesRows)
            {
                string[] row = new string[13];
                row[0] = kv.Value.GetExtent();
                // The class number is shown only for classes 7 to 89, so the 6 and 93 produced by
                // SetClass leave this cell blank.
                row[1] = kv.Key > 6 && kv.Key <= 89 ? kv.Key.ToString() : "";

                var counts = kv.Value.GetTreesCount();
                var lengths = kv.Value.GetLengths();
                // The first six tree counts fill the WA, WB, WC/WD, A, B and C/S columns (2 to 7).
                // The first five length strings fill the 2-wide height columns (8 to 12), so the
                // NotesRow results must have at least that many entries.
                for (int i = 0; i < 6; i++)
                    row[i + 2] = counts[i].ToString();
                for (int i = 0; i < 5; i++)
                    row[i + 8] = lengths[i];
                PrintWrappedRow(row, GenerateRowFormat());
            }
        }

        /// <summary>
        /// Draws the multi-level header. Every layout totals 63 characters with borders, so the
        /// borders line up across changes of _colSizes.
        /// </summary>
        void PrintNotesTableHeader(string spec, int floor)
        {
            _colSizes = new byte[] { 61 };
            PrintTableSeparator();
            string msg = String.Format(" Gatunek: {0}       Piętro: {1}", spec, floor);
            PrintWrappedRow(new string[] { msg }, GenerateRowFormat());
            // Widths 14, 31 and 14 span the same 63 characters as the nine-column layout below
            // them.
            _colSizes = new byte[] { 14, 31, 14 };
            PrintTableSeparator();
            PrintWrappedRow(new string[] { "Pierśnica  ", "Liczba drzew w grupach [szt.] ", "" }, GenerateRowFormat());

            // The last 14-wide column covers exactly the five 2-wide height columns plus their
            // four inner borders (5×2+4).
            _colSizes = new byte[] { 9, 4, 4, 5, 5, 4, 4, 4, 14 };
            // The space for the last column leaves the height area open above, with only '+' at
            // its ends.
            PrintTableSeparator(new[] { '-', '-', '-', '-', '-', '-', '-', '-', ' ' });

            PrintWrappedRow(new string[] { "zakres  ","kl. "," WA ", " WB, ","WC,WD"," A  "," B  ","C/S ","   Wysokość   "}
			    ,GenerateRowFormat());
            PrintWrappedRow(new string[] { "  ", "    ", "    ", " S1  ", "S234 ", "    ", "    ", "    ", "              " }
                , GenerateRowFormat());

            // Switches to the 13-column layout used by PrintNotesRows; the rows rely on this being
            // the last assignment.
            _colSizes = new byte[] { 9, 4, 4, 5, 5, 4, 4, 4, 2, 2, 2, 2, 2 };
            PrintTableSeparator();
        }

        /// <summary>
        /// Returns the number of records printed for one address, adding the harvest-ready and the
        /// other group.
        /// </summary>
        int PrintSummaryRow(IEnumerable<Piersnica> list, string number)
        {
            int result = 0;
            List<Piersnica> rebne;
            List<Piersnica> przedrebne;
            DivideByGroup(list.ToList(), out rebne, out przedrebne);
            if (rebne.Count > 0)            
                result += PrintSummaryGroupedRow(rebne, number);            

            if (przedrebne.Count > 0)
                result += PrintSummaryGroupedRow(przedrebne, number);

            return result;
        }

        int PrintSummaryGroupedRow(List<Piersnica> list, string number)
        {
            int result = 0;
            var groupedData = GroupuBySpeciesAndFloor(list);            
            // The group label comes from the first record: status P gives "Przedrębne", and any
            // other status gives "Rębne".
            string group = list[0].Status == StandingTreesStatus.P ? "Przedrębne" : "Rębne"; 
            foreach (KeyValuePair<string, List<Piersnica>> kv in groupedData)
            {
                var splitted = kv.Key.Split(';');
                var species = splitted[0];
                int floor = int.Parse(splitted[1]);
                var count = kv.Value.Count;

                string currentNumber = string.Empty;
                // The address is printed only on the first species/floor row of each group; result
                // is still 0 only before the first row, and every group has at least one record.
                if (result == 0) currentNumber = number;

                var row = new[] { CreateFormatedAdresForest(currentNumber), species, group, count.ToString(), floor.ToString() };
                PrintWrappedRow(row, GenerateRowFormat());
                result += count;
            }
            return result; //ile piersnic wydruowaliœmy
        }

        /// <summary>
        /// Chooses the title block for the document kind; any other kind aborts before the body is
        /// printed.
        /// </summary>
        void PrintHeader(DocumentKind docKind)
        {
            switch (docKind)
            {
                case DocumentKind.Notes:
                    PrintNotesHeader();
                    break;
                case DocumentKind.Summary:
                    PrintSummaryHeader();
                    break;
                case DocumentKind.Errors:
                    PrintErrorHeader();
                    break;
                default:
                    throw new Exception("Próba wydruku nieznanego typu dokumentu");

            }
        }

        /// <summary>
        /// Each header writes _beforeSpace blank lines, two centered title lines and two blank
        /// lines.
        /// </summary>
        void PrintErrorHeader()
        {
            for (int i = 0; i < _beforeSpace; i++)
                WriteLine("");

            PrintCenter("Błędy");
            PrintCenter("szacunku brakarskiego");

            WriteLine("");
            WriteLine("");

        }

        void PrintSummaryHeader()
        {
            for (int i = 0; i < _beforeSpace; i++)
                WriteLine("");

            PrintCenter("Podsumowanie");
            PrintCenter("szacunku brakarskiego");

            WriteLine("");
            WriteLine("");
        }

        void PrintNotesHeader()
        {
            for (int i = 0; i < _beforeSpace; i++)
                WriteLine("");

            PrintCenter("Raptularz terenowy");
            PrintCenter("szacunku brakarskiego");

            WriteLine("");
            WriteLine("");
        }

        /// <summary>
        /// Like the parameterless overload, but column j is filled with p[j], and any column past
        /// the end of p uses '-'. For example, sizes {3,2} with {' '} give "+   +--+".
        /// </summary>
        void PrintTableSeparator(char[] p)
        {
            char[] paramets = new char[_colSizes.Length];
            int i;
            for (i = 0; i < paramets.Length; i++)
            {
                paramets[i] = '-';
                if (i < p.Length)
                    paramets[i] = p[i];
            }

            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < _colSizes.Length; j++)
            {
                byte size = _colSizes[j];
                sb.Append("+");
                for (i = 0; i < size; i++)
                    sb.Append(paramets[j]);
            }
            sb.Append("+");
            WriteLine(ConverTableChar(sb.ToString()));

        }

        /// <summary>
        /// Draws one '+' per column start plus a closing '+'; sizes {3,2} give "+---+--+".
        /// </summary>
        void PrintTableSeparator()
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte size in _colSizes)
            {
                sb.Append("+");
                for (int i = 0; i < size; i++)
                    sb.Append("-");
            }
            sb.Append("+");
            WriteLine(ConverTableChar(sb.ToString()));
        }


        /// <summary>
        /// Pads with MaxDocumentWidth/2 − text.Length/2 spaces using integer division, e.g. 65 and
        /// "Błędy" give 32 − 2 = 30 spaces. The left margin is not added, and text longer than the
        /// width gets no padding.
        /// </summary>
        void PrintCenter(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = MaxDocumentWidth / 2 - text.Length / 2, j = 0; j < i; j++)
                sb.Append(" ");

            var s = String.Format("{0}{1}", sb, text);
            //ToPrinter
            s = ConvertChar(s);
            char[] buff = s.ToCharArray();
            var toPrint = new byte[buff.Length];
            // After ConvertChar, mapped Polish letters have codes below 256 and survive the byte
            // cast; any other char above 255 keeps only its low byte.
            for (int i = 0; i < buff.Length; i++)
                toPrint[i] = (byte)buff[i];

            _serialPort.Write(toPrint, 0, buff.Length);
            _serialPort.Write(_serialPort.NewLine);
            _serialPort.Write(_carRet, 0, 1);
            // Adds a blank, margined and flushed line after every centered text.
            WriteLine("");
        }

        /// <summary>
        /// Builds a composite format such as "|{0,4}|{1,6}|" for widths {4,6}. The positive
        /// alignments right-align any value shorter than its column.
        /// </summary>
        string GenerateRowFormat()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _colSizes.Length; i++)
            {
                sb.Append("|{");
                sb.AppendFormat(CultureInfo.CurrentCulture, "{0},{1}", i, _colSizes[i]);
                sb.Append("}");
            }
            sb.Append("|");
            return sb.ToString();
        }

        /// <summary>
        /// Prints a row over as many lines as its longest cell needs: each pass prints the first
        /// width characters of each cell and removes them from the array. For example, "Sosna" in a
        /// width-4 column prints "Sosn" and then "a". The caller's array ends up emptied.
        /// </summary>
        void PrintWrappedRow(string[] row, string format)
        {
            bool notEmptyStringPresent;
            do
            {
                notEmptyStringPresent = false;
                var sb = new StringBuilder();
                // The row must have exactly one cell per _colSizes entry to match the generated
                // format; a shorter row leaves format placeholders without arguments.
                string[] toPrint = GetShortStrings(row);
                sb.AppendFormat(CultureInfo.CurrentCulture, format, toPrint);
                WriteLine(sb.ToString());
                for (int i = 0; i < row.Length; i++)
                {
                    int subLen = row[i].Length;
                    // Another pass is needed only when a cell is strictly longer than its column;
                    // a cell of exactly the column width is used up in one pass.
                    if (row[i].Length > _colSizes[i])
                    {
                        notEmptyStringPresent = true;
                        subLen = _colSizes[i];
                    }

                    row[i] = row[i].Remove(0, subLen);
                }

            } while (notEmptyStringPresent);
        }

        /// <summary>
        /// Cuts each cell to at most its column width without changing the input array.
        /// </summary>
        string[] GetShortStrings(string[] row)
        {
            string[] result = new string[row.Length];
            for (int i = 0; i < row.Length; i++)
            {
                int len = row[i].Length > _colSizes[i] ? _colSizes[i] : row[i].Length;
                result[i] = row[i].Substring(0, len);
            }

            return result;
        }

        static string ConverTableChar(string str)
        {
            str = str.Replace("+", Convert.ToChar(43).ToString());
            str = str.Replace("|", Convert.ToChar(124).ToString());
            str = str.Replace("-", Convert.ToChar(45).ToString());
            return str;
        }

        /// <summary>
        /// Replaces each Polish letter with the char from the active code table at the same index;
        /// other characters pass through unchanged.
        /// </summary>
        static string ConvertChar(string str)
        {
            for (int i = 0; i < PolishCharTable.Length; i++)
                str = str.Replace(PolishCharTable[i], Convert.ToChar(_codesTable[i]));
            return str;
        }

        /// <summary>
        /// Sends one line with the left margin, converted letters and one byte per char, ends it
        /// with the port's NewLine plus a carriage return, and flushes immediately.
        /// </summary>
        void WriteLine(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _leftMarginSize; i++)
                sb.Append(" ");

            var s = String.Format("{0}{1}", sb, value);
            //ToPrinter
            s = ConvertChar(s);
            char[] buff = s.ToCharArray();
            var toPrint = new byte[buff.Length];
            for (int i = 0; i < buff.Length; i++)
                toPrint[i] = (byte)buff[i];

            _serialPort.Write(toPrint, 0, buff.Length);
            _serialPort.Write(_serialPort.NewLine);
            _serialPort.Write(_carRet, 0, 1);
            _serialPort.BaseStream.Flush();
        }

        /// <summary>
        /// Collects bold captions and tables in document order. Tables are split into rows and
        /// cells with regular expressions instead of an HTML parser.
        /// </summary>
        void ParseHTML(string html, out List<string> captions, out List<List<List<string>>> out_table)
        {
            // The regex '.' does not match '\n', and Multiline does not change that, so newlines
            // are turned into spaces to let tags span source lines.
            html = html.Replace('\n', ' ');
            captions = new List<string>();
            var tables = new List<List<List<string>>>();

            var reg = new Regex("<B>(.*?)</B>", RegexOptions.Multiline);
            for (var m = reg.Match(html); m.Value != ""; m = m.NextMatch())
            {
                // Drops the 3 characters of "<B>" and the 4 of "</B>" around the match. Matching
                // is case-sensitive, so lowercase <b> does not start a caption.
                var cap = m.Value.Substring(3, m.Value.Length - 7);
                // Line breaks inside a caption become the port's NewLine, so one caption can print
                // as several lines.
                cap = cap.Replace("<br>", _serialPort.NewLine);
                cap = cap.Replace("<BR>", _serialPort.NewLine);
                cap = cap.Replace("<b>", "");
                cap = cap.Replace("</b>", "");
                cap = cap.Replace("<B>", "");
                cap = cap.Replace("</B>", "");
                captions.Add(cap);

            }
            // TABLE must be uppercase, while tr and td below must be lowercase.
            var reg2 = new Regex(@"<TABLE\b[^>]*>(.*?)</TABLE>", RegexOptions.Multiline);
            for (var m2 = reg2.Match(html); m2.Value != ""; m2 = m2.NextMatch())
            {
                List<List<string>> table = new List<List<string>>();
                string s = m2.Value;
                var reg_tr = new Regex(@"<tr\b[^>]*>(.*?)</tr>", RegexOptions.Multiline);
                Match m = reg_tr.Match(s);
                while (m.Value != "")
                {
                    List<string> row = new List<string>();
                    var reg_td = new Regex(@"<td\b[^>]*>(.*?)</td>", RegexOptions.Multiline);

                    for (var m_tmp = reg_td.Match(m.Value); m_tmp.Value != ""; m_tmp = m_tmp.NextMatch())
                    {
                        // The cell text is taken by dropping 4 leading and 5 trailing characters,
                        // the lengths of a bare <td> and </td>.
                        var value = m_tmp.Value.Substring(4, m_tmp.Value.Length - 9);
                        row.Add(value);
                    }
                    m = m.NextMatch();
                    table.Add(row);
                }
                tables.Add(table);
            }

            out_table = tables;
        }

        #region Rod Print

        /// <summary>
        /// Prints the list of RODs for a forest district with a 50-character layout. The width
        /// stays at 50 for this instance afterwards.
        /// </summary>
        internal void PrintRod(List<RodLista> list, string lesnictwo)
        {
            MaxDocumentWidth = 50;
            try
            {
                _sw = null;
                _serialPort.Handshake = Handshake.RequestToSend;
                _serialPort.Open();

                // Each before-space line is 64 spaces rather than empty; a one-second pause
                // follows before the font code.
                for (int i = 0; i < _beforeSpace; i++)
                    WriteLine("                                                                ");
                Thread.Sleep(1000);

                PrintFontSizeCode();
                PrintCenter("Lista ROD-ów");
                PrintCenter("odebranych ze średnicomierza");
                WriteLine("");
                WriteLine("Leśnictwo: " + lesnictwo);
                

                //Nag³ówek tabeli
                PrintRodHeader();
                PrintRodData(list);

                PrintTableSeparator();

                //jakies puste kody na wszelki wypadek
                for (int i = 0; i < _afterSpace; i++)
                {
                    WriteLine(" ");
                    Thread.Sleep(100);
                }
                _serialPort.BaseStream.Flush();

                // Closed here on success; the finally block closes the port only if an exception
                // left it open.
                _serialPort.Close();
            }
            catch (TimeoutException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Upłynął czas na nawiązanie połączenia z drukarką.");
            }
            catch (IOException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Nie można nawiązać połączenia z drukarką.");
            }
            catch (Exception e)
            {
                ShowWarning(String.Format("Wystąpił problem przy próbie wydruku. {0}", e.Message));
            }
            finally
            {
                if (_serialPort != null && _serialPort.IsOpen)
                    _serialPort.Close();
                if (_sw != null) _sw.Close();
            }
        }

        /// <summary>
        /// Each ROD becomes one wrapped row of address, quantity, plan item number and activity
        /// group, matching the four header columns.
        /// </summary>
        void PrintRodData(List<RodLista> list)
        {
            foreach (RodLista rod in list)
            {
                var data = new[] { rod.AdresLesny, rod.Sztuk.ToString(), rod.NrPozPlanu, rod.GrCzyn };
                PrintWrappedRow(data, GenerateRowFormat());
            }
        }

        void PrintRodHeader()
        {
            // Four columns totalling 45 characters with borders, within the 50-character width set
            // by PrintRod.
            _colSizes = new byte[] { 14, 5, 12, 9 };
            
            PrintTableSeparator();
            PrintWrappedRow(new string[] { " Adres leśny  ",  " Il. ", " Poz.planu  ", "Gr.czynn."}, GenerateRowFormat());
            PrintTableSeparator();
        }

        #endregion

        #region Print pomiary
        /// <summary>
        /// Prints the pieces or stacks of one forest address. Unlike PrintRod it does not set
        /// MaxDocumentWidth, so centering uses 65, or 50 if PrintRod already ran on this instance.
        /// </summary>
        internal void PrintRodItem(List<PiersnicaRod> list, string lesnictwo, string adres)
        {
            try
            {
                _sw = null;
                _serialPort.Handshake = Handshake.RequestToSend;
                _serialPort.Open();
                

                WriteLine(" ");
                Thread.Sleep(1000);

                PrintFontSizeCode();
                PrintCenter("Lista sztuk/stosów");
                PrintCenter("odebranych ze średnicomierza");
                WriteLine("");
                WriteLine("Leśnictwo: " + lesnictwo);
                WriteLine("Adres leśny: " + adres);

                //Nag³ówek tabeli
                PrintRodItemHeader();
                PrintRodItemData(list);

                PrintTableSeparator();

                //jakies puste kody na wszelki wypadek
                for (int i = 0; i < _afterSpace; i++)
                {
                    WriteLine(" ");
                    Thread.Sleep(100);
                }
                _serialPort.BaseStream.Flush();

            }
            catch (TimeoutException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Upłynął czas na nawiązanie połączenia z drukarką.");
            }
            catch (IOException)
            {
                ShowWarning("Wystąpił problem przy próbie wydruku. Nie można nawiązać połączenia z drukarką.");
            }
            catch (Exception e)
            {
                ShowWarning(String.Format("Wystąpił problem przy próbie wydruku. {0}", e.Message));
            }
            finally
            {
                if (_serialPort != null && _serialPort.IsOpen)
                    _serialPort.Close();
                if (_sw != null) _sw.Close();
            }
        }

        /// <summary>
        /// Every warning in this class goes through a modal box titled "ROD", which blocks the
        /// calling print method until dismissed.
        /// </summary>
        private void ShowWarning(string message)
        {
            MessageBoxEx.Show(message, "ROD", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        void PrintRodItemData(List<PiersnicaRod> list)
        {
            foreach (PiersnicaRod p in list)
            {
                // With an integer Id, splits off its last decimal digit, e.g. 123 gives "12/3".
                var id = string.Format("{0}/{1}", p.Id / 10, p.Id % 10);
                var wyk = GetContractor(p.IdWykonawcy);
                var dl = "";
                var szer = "";
                var wys = "";
                // For assortment "s3b" (after trimming, case-insensitive) the length column shows
                // the quantity. Otherwise it shows Dlugosc divided by 100 with two decimals, e.g.
                // 1250 gives 12.50 with the current culture's separator.
                if (p.Sortyment.Trim().ToLower() == "s3b")
                {
                    var il = p.Ilosc;
                    dl = il.ToString();
                }
                else
                {
                    var dlugosc = p.Dlugosc / 100.0;
                    dl = dlugosc.ToString("0.00");
                }

                // The "s3b", "w…", "s10" and "s11" assortments print the diameter type in the
                // width column and Szerokosc divided by 10 in the height column, matching the
                // "r.śr." and "Śred" sub-headers.
                if (p.Sortyment.Trim().ToLower() == "s3b" || p.Sortyment.Trim().ToLower().StartsWith("w") ||
                    p.Sortyment.Trim().ToLower() == "s10" || p.Sortyment.Trim().ToLower() == "s11")
                {
                    szer = p.RodzajSrednicy;
                }
                else
                {
                    var szerokosc = p.Szerokosc / 100.0;
                    szer = szerokosc.ToString("0.00");
                }

                if (p.Sortyment.Trim().ToLower() == "s3b" || p.Sortyment.Trim().ToLower().StartsWith("w") ||
                    p.Sortyment.Trim().ToLower() == "s10" || p.Sortyment.Trim().ToLower() == "s11")
                {
                    var temp = p.Szerokosc / 10;
                    wys = temp.ToString();
                }
                else
                {
                    wys = p.Wysokosc.ToString();
                }

                var data = new[] { id, p.Gatunek, p.Sortyment, dl, szer, wys, wyk };
                PrintWrappedRow(data, GenerateRowFormat());
            }
        }

        /// <summary>
        /// A null id gives an empty name without a database call. A failed lookup shows its own
        /// warning and also returns empty, so the row still prints.
        /// </summary>
        string GetContractor(int? id_wyk)
        {
            if (id_wyk == null)
                return "";
            int id_wyk_int = id_wyk.Value;
            string result = "";
            try
            {
                result = proxy.GetContractorName(id_wyk_int);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show("Wystąpił błąd przy próbie wydruku: " + ex.Message, "ROD", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            return result;

        }

        /// <summary>
        /// Seven columns totalling 62 characters with borders; the second header row labels the
        /// alternative meaning of the length, width and height columns.
        /// </summary>
        void PrintRodItemHeader()
        {
            _colSizes = new byte[] { 8, 5, 5, 5, 5, 4, 22 };
            
            PrintTableSeparator();
            PrintWrappedRow(new string[] { "   Nr   ", " Gat.", "Sort.", "Dług/", "Szer/", "Wys/", "      Wykonawca       "}, GenerateRowFormat());
            PrintWrappedRow(new string[] { "        ", "     ", "     ", "Ilosc", "r.śr.", "Śred", "                      " }, GenerateRowFormat());
            PrintTableSeparator();
        }
        #endregion

    }
}
