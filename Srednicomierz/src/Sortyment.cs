/*
 * Maps a sortiment code from the device to its database label. C and S11 both become "C/S", and
 * any unknown code gives an empty string.
 */
namespace Srednicomierz
{
	public class Sortyment
	{
	    public static string SortymentDb(string sortymentDev)
	    {
	        switch (sortymentDev)
	        {
	            case "WA": return "I WA";
	            case "WB,S1": return "II WB,S1";
	            case "WC-S4": return "III WCD, S234";
	            case "A": return "A";
	            case "B": return "B";
	            case "C":
	            case "S11": return "C/S";
	            default:
	                return string.Empty;
	        }
	    }
	}
}
