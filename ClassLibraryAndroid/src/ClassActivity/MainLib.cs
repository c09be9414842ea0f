/*
 * Handles the login flow against a service host. Login sends credentials, can store the returned
 * NIU and Token in a local database named "Autologin" plus the administradora code, then trades
 * them for a URL through RedirecionaService. AutoLogin reads that same stored record and performs
 * the same trade, building a push URL when push data is given. InativarNIU sends the stored pair
 * to a deactivation service. The remaining methods call rating endpoints and a domain list.
 * Callers tell outcomes apart by comparing the returned string with ConstantesGlobal constants, a
 * URL, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RestSharp;
using RestSharp.Deserializers;
using Android.App;
using ClassLibraryAndroid.Dao.Conexao;
using ClassLibraryAndroid.Services;
using Newtonsoft.Json;
using Android.Database;
using ClassLibraryAndroid.Models;
using ClassLibraryAndroid;
using Android.Runtime;
using RestSharp.Serialization;

namespace ClassLibraryAndroid.ClassActivity
{
    /// <summary>
    /// Context is used to build the AuxiliarLib dialog helper, and Activity.IsFinishing decides
    /// whether Login shows its error dialogs.
    /// </summary>
    public class MainLib
    {
        private Context context;
        private Activity activity;
        /// <summary>
        /// Set by Login and AutoLogin after the redirect call. With push data, AutoLogin overwrites
        /// it with the value after a fixed prefix has been removed.
        /// </summary>
        public string url { get; set; }
        public MainLib(Context context, Activity activity)
        {
            this.context = context;
            this.activity = activity;
        }

        /// <summary>
        /// Returns the redirect URL on success, SEM_CONEXAO when there is no connection, CATCH on
        /// an exception, and null after any rejected step.
        /// </summary>
        public async Task<string> Login(string usuario, string senha, string servicehost, string CodAdministradora, bool gravaDatabase, string pushid, string appId, string webAppId)
        {           
            var auxLib = new AuxiliarLib(context);
            var Login = new Models.Login();
            try
            {
                var Db = new Database();
                // The database name depends on the administradora code, so each code keeps its own
                // stored login. AutoLogin and InativarNIU must open the same name.
                Db.CriarDatabase("Autologin" + CodAdministradora);  
                if (!auxLib.ValidarConexao())
                {
                    return ConstantesGlobal.SEM_CONEXAO;
                }
                var servico = new Services.LoginService<Models.Requisicao>(servicehost);
                Login.APP = appId;
                Login.Usuario = usuario;
                Login.Senha = senha;
                Login.Administradora = CodAdministradora;
      
                var modelReq =  await servico.Logar(Login.parametros(), null);
                // A null reply from Logar is treated as an HTTP failure.
                if(modelReq == null){
                    // The dialog appears only while the activity is not finishing; either way the
                    // result is null.
                    if (!activity.IsFinishing)
                    {
                        auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.ERROR_HTTP);
                        return null;
                    }
                    return null;
                }
                // For these two error codes the server's own message is shown under the ATENCAO
                // title instead of the generic HTTP error.
                if (modelReq.errorCode == ConstantesGlobal.ERRO_USUARIO_INVALIDO
                    || modelReq.errorCode == ConstantesGlobal.ERRO_DADOS_INVALIDO)
                {
                    if (!activity.IsFinishing)
                    {
                        auxLib.MostrarMensagemOk(ConstantesGlobal.ATENCAO, modelReq.message);
                        return null;
                    }
                    return null;
                }
                // A reply without a NIU counts as a failed login even when no error code was set.
                if (string.IsNullOrEmpty(modelReq.NIU))
                {
                    if (!activity.IsFinishing)
                    {
                        auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.ERROR_HTTP);
                        return null;
                    }
                    return null;
                }
                else
                {
                    // Storing the record is what lets a later AutoLogin with the same
                    // administradora code find the NIU and Token. AndroidInfo is awaited with the
                    // NIU, host and push id before the redirect.
                    if (gravaDatabase)
                    {
                        Db.AddRegistro(modelReq);
                        await auxLib.AndroidInfo(modelReq.NIU, servicehost, pushid);
                    }
                    var red = new Services.RedirecionaService<Models.UrlRetorno>(servicehost);
                    // Login sends only Id as a key, while AutoLogin also sends Condominio.
                    var chaves = new Dictionary<string, object>
                    {
                        {"Id", webAppId}
                    };
                    var valores = new Dictionary<string, object>
                    {
                        {"NIU", modelReq.NIU},
                        {"Token", modelReq.Token}
                    };
                    var retorno =  await red.Redirecionar(chaves,valores);
                    url = retorno.url;
                    // A non-empty URL that lacks the "http" substring is rejected. For example,
                    // "home/index" fails, while anything with "https" passes because it contains
                    // "http".
                    if (!string.IsNullOrEmpty(url) && !url.Contains("http"))
                    {
                        if (!activity.IsFinishing)
                        {
                            auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.ERROR_HTTP);
                            return null;
                        }
                        return null;
                    }
                    if (string.IsNullOrEmpty(url))
                    {
                        if (!activity.IsFinishing)
                        {
                            auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.ERROR_HTTP);
                            return null;
                        }
                        return null;

                    }
                    else
                    {
                        return url;
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception message is written to the console, and the caller gets CATCH.
                Console.WriteLine("ocelot " + ex.Message);

                return ConstantesGlobal.CATCH;
            }
            
        } 
        /// <summary>
        /// Shows no dialogs. Returns SEM_NIU, SEM_CONEXAO, ERROR_HTTP, CATCH, a push URL or the
        /// plain redirect URL.
        /// </summary>
        public async Task<string> AutoLogin(string servicehost,string pushid, string webAppId, string CodAdministradora, Bundle pushData)
        {
            var auxLib = new AuxiliarLib(context);
            var Db = new Database();
            Db.CriarDatabase("Autologin" + CodAdministradora);
            try{
                ICursor cursor = Db.GetRecordCursor();
                var modelReq = new Models.Requisicao();
                // Only the first row is read, by column position: 0 into IDBanco, 1 into NIU and 2
                // into Token.
                if (cursor.Count > 0)
                {
                    cursor.MoveToFirst();
                    modelReq.IDBanco = cursor.GetInt(0);
                    modelReq.NIU = cursor.GetString(1);
                    modelReq.Token = cursor.GetString(2);
                }
                // The cursor is closed before any network call.
                cursor.Close();
                // An empty table leaves NIU null, so the result is SEM_NIU and no connection check
                // is made.
                if (modelReq.NIU == null || modelReq.NIU == string.Empty)
                {
                    return ConstantesGlobal.SEM_NIU;
                }
                else
                {
                    if (!auxLib.ValidarConexao())
                    {
                        return ConstantesGlobal.SEM_CONEXAO;
                    }
                    await auxLib.AndroidInfo(modelReq.NIU, servicehost, pushid);
                    var red = new Services.RedirecionaService<Models.UrlRetorno>(servicehost);
                    var cond = "";
                    // A missing or empty Cond entry in the bundle sends an empty Condominio key.
                    if (pushData != null && !string.IsNullOrEmpty(pushData.GetString("Cond")))
                    {
                        cond = pushData.GetString("Cond");
                    }
                    var chaves = new Dictionary<string, object>
                    {
                        {"Id", webAppId},  
                        {"Condominio", cond},
                    };
                    var valores = new Dictionary<string, object>
                    {
                        {"NIU", modelReq.NIU},
                        {"Token", modelReq.Token}
                    };
                    var retorno = await red.Redirecionar(chaves, valores);
                    url = retorno.url;
                    string pushUrl = "";
                    // With push data, the empty and "http" checks below are skipped. If the URL
                    // contains "condopro", that prefix is removed and URL_PUSH_CONDOPRO is placed
                    // in front; otherwise URL_PUSH is used. Tip and Cont are then appended, so a
                    // remainder "abc" with Tip "T" and Cont "C" becomes pushUrl +
                    // "abc&recurso=T&controle=C".
                    if (pushData != null)
                    {
                        if (url.Contains("condopro"))
                        {
                            url = url.Replace("http://app.example/Account/Autentica?template=condopro&id=", "");
                            pushUrl = ConstantesGlobal.URL_PUSH_CONDOPRO;
                        }
                        else
                        {
                            url = url.Replace("http://app.example/Account/Autentica/", "");
                            pushUrl = ConstantesGlobal.URL_PUSH;
                        }
                        var tip = pushData.GetString("Tip");
                        var cont = pushData.GetString("Cont");
                        var newUrl = pushUrl + url + "&recurso=" + tip + "&controle=" + cont;
                        Console.WriteLine("ocelot " + newUrl);
                        return newUrl;
                    }
                    // The error code is examined only when no URL came back. On "niu_invalido"
                    // every stored row is deleted, so later AutoLogin calls return SEM_NIU until
                    // Login stores a new record.
                    if (string.IsNullOrEmpty(url))
                    {
                        if (retorno.errorCode.Contains("niu_invalido"))
                        {
                            Db.DeletarTodos();
                            return ConstantesGlobal.SEM_NIU;

                        }
                        else
                        {
                            return ConstantesGlobal.ERROR_HTTP;
                        }
                    }else if (!url.Contains("http"))
                    {                    
                        return ConstantesGlobal.ERROR_HTTP;
                    }                   
                    else{
                        return url;
                    }
                }
            }catch(Exception ex){
                    // The whole exception is written, not just its message as Login does.
                    Console.WriteLine(ex);
                return ConstantesGlobal.CATCH;
            }
        }
        
        /// <summary>
        /// Reads the first stored row and sends its NIU and Token to DesativaNIU on
        /// URL_SERVICO_HOST, not on a caller-supplied host. Does nothing when the table is empty
        /// and leaves the local row in place.
        /// </summary>
        public async Task InativarNIU(string codAdm)
        {
            var Db = new Database();
            Db.CriarDatabase("Autologin" + codAdm);
            ICursor cursor = Db.GetRecordCursor();
            if (cursor.Count > 0)
            {
                cursor.MoveToFirst();
                var servico = new Services.ServicoNIU<Models.Requisicao>(ConstantesGlobal.URL_SERVICO_HOST);

                var valores = new Dictionary<string, object>
                {
                    {"NIU", cursor.GetString(1)},
                    {"Token", cursor.GetString(2)}
                };
                // The cursor is closed in both branches, and here before the await.
                cursor.Close();
                await servico.DesativaNIU(null, valores);
            }
            else
            {
                cursor.Close();
            }
        }
        /// <summary>
        /// Performs a synchronous GET through ConsumoApi and deserializes the response text. There
        /// is no try/catch, so failures reach the caller.
        /// </summary>
        public Models.ListaDominiosElberio ListaDominios()
        {
            
            var dados = new Services.ConsumoApi();
            var retorno = dados.Request("https://servicoacesso.example/Dominios/ListaDominios",Method.GET);
            return JsonConvert.DeserializeObject<ListaDominiosElberio>(retorno);
        }
       
        
        
        /// <summary>
        /// Returns the service's boolean for the given niu, or false when the call throws.
        /// </summary>
        public async Task<bool> ConfereAvaliacao(string niu)
        {
            try
            {
                var parametros = new Dictionary<string, object>
                {
                    {"niu", niu},
                };
                var servico = new Services.AvalicaoService<bool>("https://avaliacaoapp.example/api/avaliacao/confere");
                return await servico.Avaliar(parametros);
            }
            catch (Exception ex)
            {
                
                Console.WriteLine(ex);
                return false;
            }
        }
        
        /// <summary>
        /// There is no try/catch here, so any request or deserialization error is raised to the
        /// awaiting caller.
        /// </summary>
        public async Task<ModelAvaliacao> ObtemAvaliacaoApp(string niu)
        {
                var parametros = new Dictionary<string, object>
                {
                    {"niu", niu},
                };
                var servico = new Services.AvalicaoService<ModelAvaliacao>("https://avaliacaoapp.example/api/avaliacao/obtemStatus");
                return await servico.Avaliar(parametros);
        }
        /// <summary>
        /// Because this is async void, callers cannot await it or observe its errors; they are only
        /// written to the console. DateTime.Today sends the local date at midnight alongside the
        /// requested next display date.
        /// </summary>
        public async void AvaliarApp(string niu, string status, DateTime proximaDataExibicao)
        {
            try 
            {
                var parametros = new Dictionary<string, object>
                {
                    {"niu", niu},
                    {"status", status},
                    {"proximaDataExibicao", proximaDataExibicao},
                    {"data", DateTime.Today}
                };
                var servico = new Services.AvalicaoService<bool>("https://avaliacaoapp.example/api/avaliacao/modificar");
                await servico.Avaliar(parametros);
                
            }
            catch (Exception ex)
            {
                
                Console.WriteLine(ex);
              
            }
        }


    }
}
