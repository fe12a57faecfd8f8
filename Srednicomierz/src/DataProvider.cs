/*
 * Plain value types for standing areas, harvested areas, their per-item records and device version
 * strings. They hold data only and have no methods or shared state.
 */
using System.Collections.Generic;
using Rejestrator;
using Srednicomierz.Wydruki;
using Srednicomierz.ROD;

namespace Srednicomierz
{
    /// <summary>
    /// AreaStanding and AreaHarvested have the same fields but are separate types, so one cannot be
    /// assigned to the other without copying each field.
    /// </summary>
    public struct AreaStanding
    {
        /// <summary>
        /// The uint Id cannot be negative, unlike the int Id of RecordHarvested.
        /// </summary>
        public uint Id;
        public string Name;
    }
    public struct AreaHarvested
    {
        public uint Id;       
        public string Name;
    }
    public struct RecordStanding
    {
        public uint Areaid;
        public uint Id;
        public int Status;      
        public string Species;
        public string Assortment;
        public int Diameter1;
        public int Diameter2;
        public int Height;
        public int Pietrowy;
        public int DiaClass;
    }
    /// <summary>
    /// Articles is a reference; copying the struct shares the same list.
    /// </summary>
    public struct RecordHarvested
    {
        public int Id;
        public int Timbercode;
        public int Status;
        public int Log;
        public string Species;
        public string Assortment;
        public int Len;
        public int Diameter1;
        public int Diameter2;
        public string Dia;
        public string Damage;
        public int Bark;
        public string Comment;
        public int Quantity;
        public List<Artykul> Articles;
    }
    /// <summary>
    /// Versions are kept as strings, so comparing them orders them as text, not as numbers.
    /// </summary>
    public struct DeviceInfo
    {
        public string DatabaseVer;
        public string FirmwareVer;
        public string ProtocolVer;
    }
}
