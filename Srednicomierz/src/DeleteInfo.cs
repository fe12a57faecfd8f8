using System.Collections.Generic;

namespace Srednicomierz
{
	/// <summary>
	/// Equality needs address, RP status and piece/stack number to all match. Hashing reads Adres,
	/// so it must be non-null.
	/// </summary>
	class DeleteInfo : IEqualityComparer<DeleteInfo>
	{
		public int StatusRP { get; set; }
		public int SztukaStos { get; set; }
		public string Adres { get; set; }

		public bool Equals(DeleteInfo x, DeleteInfo y)
		{
			return x.Adres == y.Adres && x.StatusRP == y.StatusRP && x.SztukaStos == y.SztukaStos;
		}

		public int GetHashCode(DeleteInfo obj)
		{
			return obj.Adres.GetHashCode() ^ obj.StatusRP.GetHashCode() ^ obj.SztukaStos.GetHashCode(); 
		}
	}
}
