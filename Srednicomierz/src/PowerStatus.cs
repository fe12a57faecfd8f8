/*
 * Reads the battery charge percentage on Windows CE. It calls GetSystemPowerStatusEx in
 * coredll.dll with a new status object and asks for freshly updated data.
 */
using System;
using System.Runtime.InteropServices;

namespace Srednicomierz
{
	/// <summary>
	/// Sequential layout keeps the fields in the declared order, so they line up with the native
	/// structure when marshalled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	class SYSTEM_POWER_STATUS_EX
	{
		public byte ACLineStatus;
		public byte BatteryFlag;
		public byte BatteryLifePercent;
		public byte Reserved1;
		public uint BatteryLifeTime;
		public uint BatteryFullLifeTime;
		public byte Reserved2;
		public byte BackupBatteryFlag;
		public byte BackupBatteryLifePercent;
		public byte Reserved3;
		public uint BackupBatteryLifeTime;
		public uint BackupBatteryFullLifeTime;
	}

	public class PowerStatus
	{
		[DllImport("coredll.dll", EntryPoint = "GetSystemPowerStatusEx")]
		private static extern bool GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX pStatus, bool fUpdate);

		public static byte GetBatteryLeftPercentage()
		{
			SYSTEM_POWER_STATUS_EX status = new SYSTEM_POWER_STATUS_EX();
			GetSystemPowerStatusEx(status, true);
			// Caps the reading at 100, so any larger byte value is reported as 100.
			return Math.Min((byte)100, Math.Max((byte)0, status.BatteryLifePercent));
		}
	}
}
