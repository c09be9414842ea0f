/*
 * Holds a sent count, enviados, and a contato string.
 */
namespace ClassLibraryAndroid.Models
{
	public class EmailRetorno
	{
		public int enviados { get; set; }
		public string contato { get; set; }
	}
}
