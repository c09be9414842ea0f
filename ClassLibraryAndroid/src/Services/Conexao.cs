using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;

namespace ClassLibraryAndroid.Services
{
    /// <summary>
    /// Base of the service classes: a POST to one URL whose answer is read as T.
    /// </summary>
    public class Conexao<T> where T : new()
    {
        private string url;

        public Conexao(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// param goes as the JSON body and each entry of req as a header. Any answer but a
        /// successful one gives default(T), which the callers read as a failure.
        /// </summary>
        protected async Task<T> MakeHttpRequest(Dictionary<string, object> param, Dictionary<string, object> req)
        {
            var client = new RestClient(url);
            var request = new RestRequest(Method.POST);
            request.Timeout = ConstantesGlobal.TIMEOUT * 1000;
            if (param != null)
            {
                request.AddParameter("application/json", JsonConvert.SerializeObject(param), ParameterType.RequestBody);
            }
            if (req != null)
            {
                foreach (var item in req)
                {
                    request.AddHeader(item.Key, System.Convert.ToString(item.Value));
                }
            }
            var resposta = await client.ExecuteAsync(request);
            if (!resposta.IsSuccessful)
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(resposta.Content);
        }
    }
}
