/*
 * Holds a url together with errorCode, message and status values.
 */
namespace ClassLibraryAndroid.Models
{
    public class UrlRetorno
    {
        public string url { get; set; }
        public string errorCode { get; set; }
        public string message { get; set; }
        public int status { get; set; }
    }
}
