/*
 * Mirrors one Autologin row. IDBanco maps to _IdBanco, and the other properties map to the columns
 * Database reads and writes.
 */
namespace ClassLibraryAndroid.Models
{
    public class Requisicao
    {
		public string NIU { get; set; }

		public string Token { get; set; }

		public string TokenRefresh { get; set; }
		
		public string errorCode { get; set; }
		
		public string message { get; set; }
		
		public int status { get; set; }
		
		public string Id { get; set; }
		public int IDBanco { get; set; }

	}
}
