// The program's link to the electronic caliper. The caliper is a device and is not rebuilt: this
// plain stand-in reads its memory as a database file, Caliper.sdf in
// Settings.DEVICE_IMPORT_DIRECTORY (layout: stubs/Caliper/caliper.sql).
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using Melvavan.Core;

namespace Srednicomierz
{
    /// <summary>
    /// This class holds what the last FillCaliperData read. The getters hand out new lists, and the
    /// removals change the device and this cache together.
    /// </summary>
    public class Caliper
    {
        public const string DEVICE_FILE = "Caliper.sdf";

        private SqlCeConnection _connection;
        private readonly List<AreaStanding> _standingAreas = new List<AreaStanding>();
        private readonly List<RecordStanding> _standingRecords = new List<RecordStanding>();
        private readonly List<AreaHarvested> _harvestedAreas = new List<AreaHarvested>();
        /// <summary>
        /// Each harvested record is paired with its area id, and GetHarvestedRecords filters on
        /// that key.
        /// </summary>
        private readonly List<KeyValuePair<uint, RecordHarvested>> _harvestedRecords = new List<KeyValuePair<uint, RecordHarvested>>();
        private DeviceInfo _deviceInfo;

        /// <summary>
        /// Whether the device answers; msg tells the user either way.
        /// </summary>
        public bool ConnectCaliper(ref string msg)
        {
            // Connecting always drops the previous connection first, so at most one is held.
            DisconnectCaliper();
            string path = Path.Combine(Settings.DEVICE_IMPORT_DIRECTORY, DEVICE_FILE);
            try
            {
                _connection = new SqlCeConnection("Data Source=" + path);
                _connection.Open();
                msg = "Połączono ze średnicomierzem";
                return true;
            }
            catch (SqlCeException)
            {
                // A failed Open still leaves a constructed connection. Disposing it sets
                // _connection back to null, so Open() tries again next time.
                DisconnectCaliper();
                msg = "Brak połączenia ze średnicomierzem";
                return false;
            }
        }

        /// <summary>
        /// Reads that kind of data and the device info from the connected device.
        /// </summary>
        public bool FillCaliperData(RodzajDanych kind)
        {
            if (_connection == null)
                return false;
            // Only the chosen kind is cleared and reloaded. The lists of the other kind keep what
            // they held.
            if (kind == RodzajDanych.Szacunki)
            {
                _standingAreas.Clear();
                _standingRecords.Clear();
                Read("SELECT Id, Name FROM AreaStanding ORDER BY Id", r =>
                    _standingAreas.Add(new AreaStanding { Id = UInt(r, 0), Name = Text(r, 1) }));
                Read("SELECT Areaid, Id, Status, Species, Assortment, Diameter1, Diameter2, Height, Pietrowy, DiaClass FROM RecordStanding ORDER BY Id", r =>
                    _standingRecords.Add(new RecordStanding
                    {
                        Areaid = UInt(r, 0), Id = UInt(r, 1), Status = Int(r, 2), Species = Text(r, 3), Assortment = Text(r, 4),
                        Diameter1 = Int(r, 5), Diameter2 = Int(r, 6), Height = Int(r, 7), Pietrowy = Int(r, 8), DiaClass = Int(r, 9)
                    }));
            }
            else
            {
                _harvestedAreas.Clear();
                _harvestedRecords.Clear();
                Read("SELECT Id, Name FROM AreaHarvested ORDER BY Id", r =>
                    _harvestedAreas.Add(new AreaHarvested { Id = UInt(r, 0), Name = Text(r, 1) }));
                Read(@"SELECT Areaid, Id, Timbercode, Status, Log, Species, Assortment, Len, Diameter1, Diameter2, Dia, Damage, Bark, Comment, Quantity
                       FROM RecordHarvested ORDER BY Id", r =>
                    _harvestedRecords.Add(new KeyValuePair<uint, RecordHarvested>(UInt(r, 0), new RecordHarvested
                    {
                        Id = Int(r, 1), Timbercode = Int(r, 2), Status = Int(r, 3), Log = Int(r, 4), Species = Text(r, 5), Assortment = Text(r, 6),
                        Len = Int(r, 7), Diameter1 = Int(r, 8), Diameter2 = Int(r, 9), Dia = Text(r, 10), Damage = Text(r, 11), Bark = Int(r, 12),
                        Comment = Text(r, 13), Quantity = Int(r, 14)
                    })));
            }
            // DeviceInfo is read with either kind. With several rows the last one wins; with none,
            // _deviceInfo keeps its earlier value.
            Read("SELECT DatabaseVer, FirmwareVer, ProtocolVer FROM DeviceInfo", r =>
                _deviceInfo = new DeviceInfo { DatabaseVer = Text(r, 0), FirmwareVer = Text(r, 1), ProtocolVer = Text(r, 2) });
            return true;
        }

        public List<AreaStanding> GetStandingAreaList()
        {
            // The caller gets a copy and cannot change the cache. FindAll below also returns a new
            // list.
            return new List<AreaStanding>(_standingAreas);
        }

        public List<RecordStanding> GetStandingRecords(uint id)
        {
            return _standingRecords.FindAll(r => r.Areaid == id);
        }

        public List<AreaHarvested> GetHarvestedAreaList()
        {
            return new List<AreaHarvested>(_harvestedAreas);
        }

        public List<RecordHarvested> GetHarvestedRecords(uint id)
        {
            return _harvestedRecords.FindAll(r => r.Key == id).ConvertAll(r => r.Value);
        }

        public DeviceInfo GetDeviceInfo()
        {
            return _deviceInfo;
        }

        /// <summary>
        /// Deletes from the device the records of the area at that forest address with that status,
        /// pieces (sztukaStos 0: W*, S3b, S10, S11) or stacks (1).
        /// </summary>
        public bool RemoveHarvested(string adres, int statusRP, int sztukaStos)
        {
            var ids = new List<int>();
            List<uint> areas = AreaIds(adres);
            foreach (var record in _harvestedRecords)
            {
                string s = record.Value.Assortment.Trim().ToLower();
                // Case and padding are ignored: "W0" and "s10 " count as pieces (0), and every
                // other code, including an empty one, counts as a stack (1).
                int kind = s.StartsWith("w") || s == "s3b" || s == "s10" || s == "s11" ? 0 : 1;
                if (record.Value.Status == statusRP && kind == sztukaStos && areas.Contains(record.Key))
                    ids.Add(record.Value.Id);
            }
            // Ids are collected from the cache before connecting. A failed reconnect therefore
            // deletes nothing and leaves the cache as it was.
            if (!Open())
                return false;
            foreach (int id in ids)
                Execute("DELETE FROM RecordHarvested WHERE Id = @id", id);
            // The cache is pruned only after all deletes have run. A delete that throws leaves it
            // untouched.
            _harvestedRecords.RemoveAll(r => ids.Contains(r.Value.Id));
            return true;
        }

        /// <summary>
        /// Deletes the area at that forest address once it holds no records.
        /// </summary>
        public void RemoveHarvestedArea(string adres)
        {
            if (!Open())
                return;
            foreach (uint id in AreaIds(adres))
            {
                // Any cached record still under the area keeps the area, so RemoveHarvested must
                // run first.
                if (_harvestedRecords.Exists(r => r.Key == id))
                    continue;
                Execute("DELETE FROM AreaHarvested WHERE Id = @id", id);
                _harvestedAreas.RemoveAll(a => a.Id == id);
            }
        }

        public void DisconnectCaliper()
        {
            if (_connection == null)
                return;
            _connection.Close();
            _connection.Dispose();
            _connection = null;
        }

        public void Dispose()
        {
            DisconnectCaliper();
            _standingAreas.Clear();
            _standingRecords.Clear();
            _harvestedAreas.Clear();
            _harvestedRecords.Clear();
        }

        /// <summary>
        /// The device names an area with 12 fixed-width characters (6, 4, 2); the program writes
        /// the same address as "ABC   -12  -05".
        /// </summary>
        private List<uint> AreaIds(string adres)
        {
            var ids = new List<uint>();
            foreach (AreaHarvested area in _harvestedAreas)
            {
                // PadRight(12) keeps Substring from throwing on short names. "ABC   12  05" gives
                // "ABC   -12  -05", and "ABC" gives "ABC   -    -". Characters past the twelfth
                // are ignored.
                string name = area.Name.PadRight(12);
                if (name.Substring(0, 6).Trim().PadRight(6, ' ') + "-" + name.Substring(6, 4).Trim().PadRight(4, ' ') + "-" + name.Substring(10, 2).Trim() == adres)
                    ids.Add(area.Id);
            }
            return ids;
        }

        private bool Open()
        {
            string msg = null;
            // A reconnect happens only when no connection is held, and its message is discarded.
            return _connection != null || ConnectCaliper(ref msg);
        }

        private void Read(string sql, Action<SqlCeDataReader> row)
        {
            using (var cmd = new SqlCeCommand(sql) { Connection = _connection })
            {
                SqlCeDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                    row(reader);
                reader.Close();
            }
        }

        private void Execute(string sql, object id)
        {
            using (var cmd = new SqlCeCommand(sql) { Connection = _connection })
            {
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
            }
        }

        private static string Text(SqlCeDataReader r, int i)
        {
            object o = r.GetValue(i);
            // NULL reads as empty text, so string fields filled here are never null.
            return o == DBNull.Value ? string.Empty : o.ToString();
        }

        private static int Int(SqlCeDataReader r, int i)
        {
            object o = r.GetValue(i);
            return o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        /// <summary>
        /// NULL reads as 0.
        /// </summary>
        private static uint UInt(SqlCeDataReader r, int i)
        {
            return (uint)Int(r, i);
        }
    }
}
