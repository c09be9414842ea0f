/*
 * Central store of shared static read-only values: production and development hosts, path
 * fragments for the access service, name strings, Portuguese user messages and error codes, plus a
 * method that builds a list of other apps that can be opened. The service classes build their
 * endpoints by formatting URL_SERVICO_PATH with a fragment and appending the result to a host.
 * Every field is static readonly, so its value is fixed once the type initializes; only
 * RetornarApps needs an instance.
 */
using ClassLibraryAndroid.Models;
using System.Collections.Generic;

namespace ClassLibraryAndroid
{
    public class ConstantesGlobal
    {
        /// <summary>
        /// Hosts come in pairs: the _DESENV fields are the development counterparts and use plain
        /// http, while the production ones use https, and all four host fields end with a slash.
        /// </summary>
        public static readonly string URL_SERVICO_HOST = "https://servicoacesso.adm.example/";
        public static readonly string URL_APP_HOST = "https://app.adm.example/";
        /// <summary>
        /// Ends with "adm=", so the value for that parameter is concatenated straight after it.
        /// </summary>
        public static readonly string URL_CADASTRAR = "https://www.adm.example/bin/administradora/cadastro.asp?adm=";
        public static readonly string URL_SouNovoAqui = "";
        public static readonly string URL_SERVICO_HOST_DESENV = "http://desenv-servicoacesso.adm.example/";
        public static readonly string URL_APP_HOST_DESENV = "http://m.adm-desenv.example/";

        /// <summary>
        /// The {0} takes one of the fragments below, so string.Format(URL_SERVICO_PATH, LOGIN)
        /// gives "Aplicativo/Login"; having no leading slash, it depends on the host's trailing
        /// slash when appended.
        /// </summary>
        public static readonly string URL_SERVICO_PATH = "Aplicativo/{0}";

        /// <summary>
        /// LEMBRAR_SENHA and Atualizacao carry their own inner slash, so formatting them gives
        /// multi-segment paths such as "Aplicativo/Lembrete/Senha".
        /// </summary>
        public static readonly string LEMBRAR_SENHA = "Lembrete/Senha";
        public static readonly string Atualizacao = "Atualizacao/v2";
        public static readonly string VALIDACAO = "Validacao";
        public static readonly string BLOQUEIO = "Bloqueio";
        public static readonly string REDIRECIONA = "Redireciona";
        public static readonly string LOGIN = "Login";

        /// <summary>
        /// Unlike the service path fragments above, these begin with a slash.
        /// </summary>
        public static readonly string SOBRE = "/publica";
        public static readonly string SERVICO = "/servicos";
        public static readonly string PROPOSTA = "/proposta";

        public static readonly string INATIVANIU = "inativa";

        /// <summary>
        /// Application identifiers are held as strings, and the two GOMINIO fields hold the same
        /// value.
        /// </summary>
        public static readonly string WEBAPPID = "28";
        public static readonly string APPIDCONDOPRO = "57";

        public static readonly string WEBAPPIDGOMINIO = "45";
        public static readonly string APPIDGOMINIO = "45";

        public static readonly string APPID = "27";

        public static readonly string NIU = "NIU";
        public static readonly string Token = "Token";
        public static readonly string TokenRefresh = "TokenRefresh";
        public static readonly string EMAIL = "Email";
        public static readonly string ENVIADOS = "enviados";
        public static readonly string CONTATO = "contato";

        public static readonly string URL = "URL";
        public static readonly string URL_AUTENTICADA = "URL_AUTENTICADA";

        public static readonly string Status = "status";
        public static readonly string erroCode = "errorCode";
        public static readonly string message = "message";

        public static readonly string PUSHID = "Push";
        public static readonly string VersaoApp = "VersaoApp";
        public static readonly string SistemaOperacional = "SistemaOperacional";
        public static readonly string Versao = "Versao";
        public static readonly string Fabricante = "Fabricante";
        public static readonly string Modelo = "Modelo";
        public static readonly string VersaoAparelho = "VersaoAparelho";
        public static readonly string Tipo = "Tipo";
        public static readonly string VAZIO = "";

        public static readonly string Conexao = "Não foi possível logar, verifique sua conexão com a internet";

        public static readonly string DATABASE = "AppMinhaAdmDB.db3";

        public static readonly int TIMEOUT = 60;

        public static readonly string FAZENDO_DOWNLOAD = "Fazendo Download...";

        /// <summary>
        /// Geo URI with two coordinate placeholders and a query; string.Format with 1.5, 2.5 and
        /// "x" gives "geo:1.5,2.5?q=x".
        /// </summary>
        public static readonly string ABRIR_MAPS_PREFIX = "geo:{0},{1}?q={2}";
        public static readonly string ABRIR_APP_LOJA = "http://play.google.com/store/apps/details?id=com.Elberio.iCondominio";
        public static readonly string ABRIR_APP_ICONDOMINIO = "com.Elberio.iCondominio";

        /// <summary>
        /// Each prefix ends with "copy=" so the value is appended directly; the HOME and DESENV
        /// variants include the "/Home" segment, the plain one does not.
        /// </summary>
        public static readonly string COPIAR_BOLETO_PREFIX_HOME = "https://app.adm.example/Home/Boleto?copy=";
        public static readonly string COPIAR_BOLETO_PREFIX = "https://app.adm.example/Boleto?copy=";
        public static readonly string COPIAR_BOLETO_PREFIX_DESENV = "http://m.adm-desenv.example/Home/Boleto?copy=";

        /// <summary>
        /// Both end with "id=" for direct concatenation of the id; the second adds a template
        /// parameter before it.
        /// </summary>
        public static readonly string URL_PUSH = "https://app.adm.example/Account/Autentica?id=";
        public static readonly string URL_PUSH_CONDOPRO = "https://app.adm.example/Account/Autentica?template=condopro&id=";

        public static readonly string COPIADO_SUCESSO = "Linha digitável copiada com sucesso!";

        public static readonly string OK = "Ok";
        public static readonly string ERROR = "Ocorreu um erro";
        public static readonly string ATENCAO = "Atenção!";

        public static readonly string INFORMA_EMAIL = "Informe seu e-mail para recuperar sua senha";
        public static readonly string SUCESSO = "Sucesso";
        /// <summary>
        /// Contains a {0} placeholder for the e-mail address, so it has to go through string.Format
        /// or the braces appear literally.
        /// </summary>
        public static readonly string RECEBERA_EMAIL = "Tudo certo! Seus dados foram enviados para o e-mail {0}. Tente novamente com as informações enviadas para seu e-mail.";
        public static readonly string EMAIL_INEXISTENTE = "Seus dados de acesso não foram localizados, por favor, tente novamente!";

        /// <summary>
        /// Machine-readable codes in lowercase, kept apart from the user-facing text such as
        /// USUARIO_SENHA_INVALIDO.
        /// </summary>
        public static readonly string ERRO_USUARIO_INVALIDO = "usuario_invalido";
        public static readonly string ERRO_DADOS_INVALIDO = "dados_invalidos";
        public static readonly string USUARIO_SENHA_INVALIDO = "Usuário ou senha inválidos, tente novamente!";

        public static readonly string ERROR_HTTP = "Problema ao se conectar, por favor, tente novamente";

        public static readonly string DOWNLOAD_INICIADO = "Fazendo Download do arquivo";

        public static readonly string FACA_LOGIN_E_SENHA = "Por gentileza, informe seu login e senha!";

        /// <summary>
        /// Short uppercase markers, distinct from every message text in this class.
        /// </summary>
        public static readonly string SEM_CONEXAO = "SEMCONEXAO";
        public static readonly string SEM_NIU = "SEMNIU";
        public static readonly string CATCH = "CATCH";

        /// <summary>
        /// Builds a fresh list with two entries on each call, so a caller may change it without
        /// affecting other callers; in each entry Package and UrlAbrirApp are equal, and the second
        /// entry repeats the values of ABRIR_APP_ICONDOMINIO and ABRIR_APP_LOJA.
        /// </summary>
        public List<AbrirOutroApp> RetornarApps()
        {
            List<AbrirOutroApp> list = new List<AbrirOutroApp>();
            list.Add(new AbrirOutroApp()
            {
                Package = "com.Elberio.Genti",
                UrlAbrirApp = "com.Elberio.Genti",
                UrlLoja = "https://play.google.com/store/apps/details?id=com.Elberio.Genti"
            });

            list.Add(new AbrirOutroApp()
            {
                Package = "com.Elberio.iCondominio",
                UrlAbrirApp = "com.Elberio.iCondominio",
                UrlLoja = "http://play.google.com/store/apps/details?id=com.Elberio.iCondominio"
            });

            return list;
        }
    }
}
