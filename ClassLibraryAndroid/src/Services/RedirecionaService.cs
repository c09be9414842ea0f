/*
 * Four thin clients over Conexao<T>, each built from a host URL. They forward dictionaries to
 * MakeHttpRequest and return its T. Three append a path formatted from
 * ConstantesGlobal.URL_SERVICO_PATH with their own constant. AvalicaoService uses the URL
 * unchanged and passes null for the second dictionary.
 */
using ClassLibraryAndroid.Models;
using System;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ClassLibraryAndroid.Services
{
    public class RedirecionaService<T> : Conexao<T> where T : new()
    {
        /// <summary>
        /// The endpoint is fixed here by plain concatenation, so each instance targets a single
        /// path.
        /// </summary>
        public RedirecionaService(string url) : base(url + String.Format(ConstantesGlobal.URL_SERVICO_PATH, ConstantesGlobal.REDIRECIONA))
        {
			
        }
        
		public async Task<T> Redirecionar(Dictionary<string,object> param, Dictionary<string, object> req)
		{
			return await MakeHttpRequest(param, req);
		}

	}

	public class InfoCelularService<T> : Conexao<T> where T : new()
	{
		public InfoCelularService(string url) : base(url + String.Format(ConstantesGlobal.URL_SERVICO_PATH, ConstantesGlobal.Atualizacao))
		{
		}

		public async Task<T> InformacaoCel(Dictionary<string, object> param, Dictionary<string, object> req)
		{
			return await MakeHttpRequest(param, req);
		}

	}

	public class ServicoNIU<T> : Conexao<T> where T : new()
	{
		public ServicoNIU(string url) : base(url + String.Format(ConstantesGlobal.URL_SERVICO_PATH, ConstantesGlobal.INATIVANIU))
		{
		}

		public async Task<T> DesativaNIU(Dictionary<string, object> param, Dictionary<string, object> req)
		{
			return await MakeHttpRequest(param, req);
		}

	}

	public class AvalicaoService<T> : Conexao<T> where T : new()
	{
		public AvalicaoService(string url) : base(url)
		{
			
		}

		public async Task<T> Avaliar(Dictionary<string, object> param)
		{
			// Only parameters are sent; the second dictionary is null.
			return await MakeHttpRequest(param, null);
		}

	}
}
