/*
 * Password-reminder client that targets "Aplicativo/Lembrete/Senha" and forwards both dictionaries
 * to the inherited MakeHttpRequest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClassLibraryAndroid.Services
{
    public class EmailService<T> : Conexao<T> where T : new()
    {
        /// <summary>
        /// No separator is added, so url has to end with a slash.
        /// </summary>
        public EmailService(string url) : base($"{url}{string.Format(ConstantesGlobal.URL_SERVICO_PATH, ConstantesGlobal.LEMBRAR_SENHA)}")
        {

        }

        public async Task<T> LembrarSenha(Dictionary<string, object> param, Dictionary<string, object> req)
        {
            return await MakeHttpRequest(param, req);
        }
    }
}
