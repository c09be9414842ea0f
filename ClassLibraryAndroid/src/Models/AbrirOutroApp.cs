/*
 * Holds a URL, a package name and a store URL.
 */
namespace ClassLibraryAndroid.Models
{
    public class AbrirOutroApp
    {
		public string UrlAbrirApp { get; set; }
		public string Package { get; set; }
		public string UrlLoja { get; set; }
    }
}
