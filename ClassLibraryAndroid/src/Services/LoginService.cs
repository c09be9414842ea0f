/*
 * Login client that targets "Aplicativo/Login" and forwards both dictionaries to the inherited
 * MakeHttpRequest, returning its result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClassLibraryAndroid.Services
{
    public class LoginService<T> : Conexao<T> where T : new()
    {
        /// <summary>
        /// The host is concatenated as given, so url needs a trailing slash.
        /// </summary>
        public LoginService(string url) : base($"{url}{string.Format(ConstantesGlobal.URL_SERVICO_PATH, ConstantesGlobal.LOGIN)}")
        {

        }

        public async Task<T> Logar(Dictionary<string, object> param, Dictionary<string, object> req)
        {
            return await MakeHttpRequest(param, req);
        }
    }
}
