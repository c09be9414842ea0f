/*
 * Sends a body-less request with the given HTTP method through RestSharp, blocking, and returns
 * the raw response body as text.
 */
using RestSharp;

namespace ClassLibraryAndroid.Services
{
    public class ConsumoApi
    {
        public string Request(string url, Method metodo)
        {
            var client = new RestClient(url);
            var request = new RestRequest(metodo);
            return client.Execute(request).Content;
        }
    }
}
