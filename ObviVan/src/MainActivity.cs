/*
 * Runs the login screen: checks runtime permissions, gets a Firebase push token and tries an
 * automatic login before the user types anything. OnCreate wires the buttons and the keyboard Done
 * action to VerificarLogin, LembrarSenha, Sobre, Cadastrar and the host toggle, then starts
 * AutoLogar. Logar and AutoLogar each wait for the push token, then pass the selected service
 * host, the token and the ATUAL string resource to MainLib, which returns a URL or a sentinel
 * constant. A URL opens the web app through Auxiliar and this activity finishes. A sentinel shows
 * a message or the connection error screen, or leaves the form open.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using System;
using ClassLibraryAndroid;
using ClassLibraryAndroid.Dao.Conexao;
using System.Collections.Generic;
using ClassLibraryAndroid.ClassActivity;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Firebase.Iid;
using Android.Gms.Common;
using System.Threading.Tasks;
using Android.Util;
using Android.Support.V4.App;
using Android.Content;
using Firebase;
using Android.Views.InputMethods;
using System.Linq;
using Android.Views;
using static ClassLibraryAndroid.ClassActivity.MainLib;

namespace ObviVan.ClassActivity
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity
    {
        //VARIAVEIS
        Button btnEntra, btnEsqueci, btnSobre, btnCadastrar, isDesenv;
        /// <summary>
        /// Set only by Sobre, from apphost plus the ATUAL string plus the SOBRE constant. Logar and
        /// AutoLogar use local variables instead.
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// Both hosts start empty and OnCreate sets them to the production constants.
        /// desenvolvimento swaps them with the development constants.
        /// </summary>
        string apphost = "";
        string servicehost = "";
        /// <summary>
        /// Passed to MainLib.Login. It is true with the production hosts and false after
        /// desenvolvimento switches to the development hosts.
        /// </summary>
        bool gravaDatabase = true;
        /// <summary>
        /// Android API level parsed from the SDK string. Level 21 or higher uses
        /// Activity.GetDrawable, and anything lower uses ContextCompat.
        /// </summary>
        int versao = Convert.ToInt32(Android.OS.Build.VERSION.Sdk);
        EditText txUsuario, txSenha;
        Drawable drawable;
        Auxiliar aux;
        AuxiliarLib auxLib;
        /// <summary>
        /// Passed to ChamarErrorConexao each time this activity shows the connection error screen.
        /// </summary>
        string login = "Login";
        /// <summary>
        /// tentativa limits token polling in Logar and tentativaToken limits it in AutoLogar.
        /// tentativaAutoLogin counts ERROR_HTTP results in AutoLogar. None of them is ever reset,
        /// so once a polling loop has used its three waits, later calls in the same instance skip
        /// waiting.
        /// </summary>
        int tentativa = 0;
        int tentativaAutoLogin = 0;
        int tentativaToken = 0;
        /// <summary>
        /// Firebase push token. It stays null when Play Services is unavailable, until a polling
        /// loop reads a value.
        /// </summary>
        public string pushid;
        string push;
        /// <summary>
        /// Extras that the splash screen forwards under pushData. They are handed to
        /// MainLib.AutoLogin.
        /// </summary>
        Bundle pushData;
        /// <summary>
        /// Set to this in OnCreate. It is used for RunOnUiThread and passed to MainLib.
        /// </summary>
        Android.App.Activity mainActivity;
        FirebaseService firebaseService;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Read first so that AutoLogar, started at the end of OnCreate, has the forwarded
            // extras.
            pushData = Intent.GetBundleExtra("pushData");


            //set layout
            SetContentView(Resource.Layout.MainLayout);
            // aux handles the loading overlay and navigation calls, and auxLib handles message
            // boxes and connection checks. Both wrap this activity.
            aux = new Auxiliar(this);
            auxLib = new AuxiliarLib(this);
            mainActivity = this;
            //DrawableClass
            if (versao >= 21)
            {
                drawable = GetDrawable(Resource.Drawable.loading_cerblue);
            }
            else
            {
                drawable = ContextCompat.GetDrawable(this, Resource.Drawable.loading_cerblue);
            }

            //acha a view
            if (!IsFinishing)
            {
                // Opens the loading overlay with the spinner while start-up and auto-login run. It
                // is skipped if the activity is already finishing.
                aux.CriarLoad(drawable, true);
            }
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            txUsuario = FindViewById<EditText>(Resource.Id.txUsuario);
            txSenha = FindViewById<EditText>(Resource.Id.txSenha);
            btnEsqueci = FindViewById<Button>(Resource.Id.btnEsqueci);
            btnSobre = FindViewById<Button>(Resource.Id.btnSobre);
            btnEntra = FindViewById<Button>(Resource.Id.btnEntra);
            btnCadastrar = FindViewById<Button>(Resource.Id.btnCadastrar);
            isDesenv = FindViewById<Button>(Resource.Id.isProducao);

            apphost = ConstantesGlobal.URL_APP_HOST;
            servicehost = ConstantesGlobal.URL_SERVICO_HOST;

            firebaseService = new FirebaseService();
            // Firebase has to be initialised before FirebaseInstanceId.Instance is read below.
            FirebaseApp.InitializeApp(this);

            // Without Play Services, pushid stays null here and the polling loops try again later.
            // IsPlayServicesAvailable can also call Finish, but OnCreate keeps running.
            if (IsPlayServicesAvailable())
            {
                firebaseService.OnTokenRefresh();
                pushid = FirebaseInstanceId.Instance.Token;
            }

            Console.WriteLine("DEBUG is not defined");

            // Pressing Done on the password keyboard runs the same check as the Entra button.
            txSenha.EditorAction += Pronto;

            btnEntra.Click += (e, t) =>
            {
                VerificarLogin();
            };

            btnEsqueci.Click += (e, t) =>
            {
                LembrarSenha();
            };
            btnSobre.Click += (e, t) =>
            {
                Sobre();
            };
            btnCadastrar.Click += (e, t) =>
            {
                Cadastrar();
            };
            // The isProducao button's text shows the current mode, and each click flips it.
            isDesenv.Click += (e, t) =>
            {
                desenvolvimento();
            };
            // The permission dialog does not block anything, so AutoLogar starts while it is still
            // open.
            CheckAndRequestPermissions();

            //CARREGA AS INFORMAÇÕES
            if (!IsFinishing)
            {
                // AutoLogar is async void, so OnCreate returns at once while AutoLogar waits for
                // the token and the server.
                AutoLogar();
            }

        }
        /// <summary>
        /// Requests, in one dialog with request code 1, only the listed permissions that are not
        /// yet granted. If all are granted, nothing is requested.
        /// </summary>
        private void CheckAndRequestPermissions()
        {
            var permissions = new string[] {
                Android.Manifest.Permission.PostNotifications,
                    Android.Manifest.Permission.ReadExternalStorage,
                Android.Manifest.Permission.WriteExternalStorage,
                    Android.Manifest.Permission.ReadMediaImages,
                    Android.Manifest.Permission.ReadMediaVideo,
                    Android.Manifest.Permission.ReadMediaAudio,
                    Android.Manifest.Permission.Camera
          };
            List<string> toApplyList = new List<string>();
            foreach (var perm in permissions)
            {
                if (ContextCompat.CheckSelfPermission(this, perm) != Android.Content.PM.Permission.Granted)
                {
                    toApplyList.Add(perm);
                }
            }
            if (toApplyList.Count > 0)
            {
                ActivityCompat.RequestPermissions(this, toApplyList.ToArray(), 1);
            }
        }

        void Pronto(object sender, TextView.EditorActionEventArgs e)
        {
            // Handled is false on both paths, so the editor still runs its default Done handling
            // after the login check starts.
            e.Handled = false;
            if (e.ActionId == ImeAction.Done)
            {
                VerificarLogin();
                e.Handled = false;
            }
        }
        public async void VerificarLogin()
        {
            // An empty user or password shows the invalid-credentials message and sends no
            // request.
            if (string.IsNullOrEmpty(txUsuario.Text) || string.IsNullOrEmpty(txSenha.Text))
            {
                if (!IsFinishing)
                {
                    auxLib.MostrarMensagemOk(ConstantesGlobal.ATENCAO, ConstantesGlobal.USUARIO_SENHA_INVALIDO);
                }
            }
            else
            {
                await Logar();
            }
        }

        private void desenvolvimento()
        {
            // If the text is "producao", this switches to the development hosts and turns off
            // gravaDatabase. Any other text switches back to the production hosts with
            // gravaDatabase on.
            if (isDesenv.Text == "producao")
            {
                isDesenv.Text = "desenv";
                apphost = ConstantesGlobal.URL_APP_HOST_DESENV;
                servicehost = ConstantesGlobal.URL_SERVICO_HOST_DESENV;
                gravaDatabase = false;
            }
            else
            {
                isDesenv.Text = "producao";
                apphost = ConstantesGlobal.URL_APP_HOST;
                servicehost = ConstantesGlobal.URL_SERVICO_HOST;
                gravaDatabase = true;
            }
        }

        /// <summary>
        /// Reads both fields, waits for a token, then calls MainLib.Login. SEM_CONEXAO leads to the
        /// connection error screen and finishes the activity. null only hides the overlay, so the
        /// user can try again. Any other value is treated as the web app URL, which is opened
        /// before this activity finishes.
        /// </summary>
        public async Task Logar()
        {
            mainActivity.RunOnUiThread(() => {
                aux.CriarLoad(null, true);
            });

            string usuario = txUsuario.Text;
            string senha = txSenha.Text;

            try
            {
                // Waits at most three times three seconds, so about nine seconds in total, then
                // continues even if pushid is still null.
                while (pushid == null && tentativa < 3)
                {
                    tentativa = tentativa + 1;
                    await Task.Delay(3000); //aguardar acesso a FirebaseInstanceId.Instance.Token
                    pushid = FirebaseInstanceId.Instance.Token;
                }

                MainLib mainLib = new MainLib(this, mainActivity);
                // The same APPIDCONDOPRO constant is passed for two parameters.
                string url = await mainLib.Login(usuario, senha, servicehost, GetString(Resource.String.ATUAL), gravaDatabase, pushid, ConstantesGlobal.APPIDCONDOPRO, ConstantesGlobal.APPIDCONDOPRO);
                if (url == ConstantesGlobal.SEM_CONEXAO)
                {
                    mainActivity.RunOnUiThread(() => {
                        aux.CriarLoad(null, false);
                    });
                    aux.ChamarErrorConexao(login);
                    Finish();
                    return;
                }
                else if (url == null)
                {
                    mainActivity.RunOnUiThread(() => {
                        aux.CriarLoad(null, false);
                    });
                    return;
                }
                Console.WriteLine("ocelot" + pushid);
                aux.ChamarWebApp(url);
                mainActivity.RunOnUiThread(() => {
                    aux.CriarLoad(null, false);
                });
                Finish();
            }
            catch (Exception e)
            {
              
                // An exception from polling or Login ends on the connection error screen and
                // finishes the activity.
                Console.WriteLine("ocelot " + e);
                aux.CriarLoad(null, false);
                aux.ChamarErrorConexao(login);
                Finish();

                return;
            }
        }

        /// <summary>
        /// Polls for the token, shows the overlay, then calls MainLib.AutoLogin. Branch order
        /// matters: the two sentinels are checked before the retry counter, and the counter before
        /// ERROR_HTTP. Example: three ERROR_HTTP results raise tentativaAutoLogin to 3 through
        /// three recursive calls. The fourth call then takes the counter branch, even if it
        /// received a URL.
        /// </summary>
        private async void AutoLogar()
        {
            while (pushid == null && tentativaToken < 3)
            {
                tentativaToken = tentativaToken + 1;
                await Task.Delay(3000); //aguardar acesso a FirebaseInstanceId.Instance.Token
                pushid = FirebaseInstanceId.Instance.Token;
            }

            mainActivity.RunOnUiThread(() => {
                aux.CriarLoad(null, true);
            });

            try
            {

                MainLib mainLib = new MainLib(this, mainActivity);
                string urlLog = await mainLib.AutoLogin(servicehost, pushid, ConstantesGlobal.APPIDCONDOPRO, GetString(Resource.String.ATUAL), pushData);
                // SEM_NIU means there is nothing to auto-login with. The overlay is hidden and the
                // login form stays in use.
                if (urlLog == ConstantesGlobal.SEM_NIU)
                {
                    aux.CriarLoad(null, false);
                    return;
                }
                else if (urlLog == ConstantesGlobal.SEM_CONEXAO)
                {
                    aux.ChamarErrorConexao(login);
                    Finish();
                    return;
                }
                else if (tentativaAutoLogin > 2)
                {
                    // Opens the database named "Autologin" plus the ATUAL string and asks the
                    // server to inactivate the NIU. It then deletes all rows and asks the user to
                    // log in with user and password.
                    Database db = new Database();
                    db.CriarDatabase("Autologin" + GetString(Resource.String.ATUAL));
                    await mainLib.InativarNIU(GetString(Resource.String.ATUAL));
                    db.DeletarTodos();
                    aux.CriarLoad(null, false);
                    auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.FACA_LOGIN_E_SENHA);
                    return;
                }
                else if (urlLog == ConstantesGlobal.ERROR_HTTP)
                {
                    // Counts the failure and starts AutoLogar again without awaiting it. If pushid
                    // is already set, the retry skips the token wait.
                    tentativaAutoLogin = tentativaAutoLogin + 1;
                    aux.CriarLoad(null, false);
                    AutoLogar();
                    return;
                }

                // Any other result is opened as the web app URL.
                aux.ChamarWebApp(urlLog);
                mainActivity.RunOnUiThread(() => {
                    aux.CriarLoad(null, false);
                });
                Finish();
            }
            catch (Exception e)
            {
                aux.CriarLoad(null, false);
                aux.ChamarErrorConexao(login);
                Finish();
                return;
            }
        }

        /// <summary>
        /// LembrarSenha, Sobre and Cadastrar all check connectivity first. Each ends by finishing
        /// this activity, whether it shows the connection error or opens its target screen.
        /// </summary>
        private void LembrarSenha()
        {
            if (!auxLib.ValidarConexao())
            {
                aux.ChamarErrorConexao(login);
                Finish();
                return;
            }
            aux.ChamarLembrar();
            Finish();
        }

        private void Sobre()
        {
            if (!auxLib.ValidarConexao())
            {
                aux.ChamarErrorConexao(login);
                Finish();
                return;
            }

            mainActivity.RunOnUiThread(() => {
                aux.CriarLoad(null, true);
            });
            // Uses the currently selected apphost, so the desenvolvimento toggle changes which
            // page opens.
            url = apphost + GetString(Resource.String.ATUAL) + ConstantesGlobal.SOBRE;
            aux.ChamarWebApp(url);
            mainActivity.RunOnUiThread(() => {
                aux.CriarLoad(null, false);
            });
            Finish();
        }

        private void Cadastrar()
        {
            if (!auxLib.ValidarConexao())
            {
                aux.ChamarErrorConexao(login);
                Finish();
                return;
            }

            aux.ChamarCadastrar();
            Finish();

        }
        /// <summary>
        /// Returns true only when Play Services reports Success. A user-resolvable error is only
        /// logged. Any other error also calls Finish, and false is returned in both cases.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Console.WriteLine(GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }
                else
                {
                    Console.WriteLine("Sorry, this device is not supported");
                    Finish();
                }
                return false;
            }
            else
            {
                Console.WriteLine("Google Play Services is available.");
                return true;
            }
        }

    }
}
