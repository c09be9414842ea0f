/*
 * Shows the page given in the URL extra in a JavaScript-enabled WebView, and the nested
 * MyWebConteudo client watches its navigation. The client sends specific home addresses back to
 * the login screen and passes tel: links to ChamarTelefone. It hands URLs containing dl=1, copy=,
 * chamarapp or latitude to AuxiliarLib. The flag mostrarProgresso keeps one loading overlay open
 * from the first navigation until the page finishes or an error occurs. The storage permission
 * answer returns through OnRequestPermissionsResult, and the Back key walks the WebView history
 * before leaving.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Webkit;
using Android.Widget;
using ClassLibraryAndroid.ClassActivity;
using Firebase.Iid;

namespace ObviVan.ClassActivity
{
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WebConteudoActivity : Activity
    {
        WebView webConteudo;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.webConteudoActivity);
                webConteudo = FindViewById<WebView>(Resource.Id.webConteudo);
                //configuraçao webview
                webConteudo.Settings.JavaScriptEnabled = true;
                webConteudo.SetWebViewClient(new WebViewClient());
                webConteudo.SetWebViewClient(new MyWebConteudo(this));

                // If the URL extra is missing, a fixed text is passed to LoadUrl.
                string url = Intent.GetStringExtra("URL") ?? "Data not available";
                webConteudo.LoadUrl(url);
            }
            catch (Android.Content.Res.Resources.NotFoundException e)
            {
                Console.WriteLine(e);
                throw;
            }

        }

        public class MyWebConteudo : WebViewClient
        {
            public Activity contextWebConteudoActivity;
            /// <summary>
            /// True while this client holds the loading overlay open, so redirects do not open
            /// another one. It is cleared by OnPageFinished, by tel: links and by errors.
            /// </summary>
            bool mostrarProgresso = false;
            /// <summary>
            /// urlInicial stores the first URL that OnPageStarted sees. primeiraVez becomes 1 so
            /// that it is stored only once.
            /// </summary>
            string urlInicial;
            int primeiraVez = 0;
            /// <summary>
            /// aux and auxLib are created lazily in the callbacks from the stored activity.
            /// </summary>
            Auxiliar aux;
            AuxiliarLib auxLib;

            public MyWebConteudo(Activity contextWebConteudoActivity)
            {
                this.contextWebConteudoActivity = contextWebConteudoActivity;
            }



            /// <summary>
            /// Returns the loading_cerblue drawable whatever id is passed. The SDK level chooses
            /// between the API 21 call and ContextCompat.
            /// </summary>
            public Android.Graphics.Drawables.Drawable imagem(int id)
            {
                int versao = Convert.ToInt32(Android.OS.Build.VERSION.Sdk);
                Android.Graphics.Drawables.Drawable drawable;
                if (versao >= 21)
                {
                    drawable = contextWebConteudoActivity.GetDrawable(Resource.Drawable.loading_cerblue);
                }
                else
                {
                    drawable = ContextCompat.GetDrawable(this.contextWebConteudoActivity, Resource.Drawable.loading_cerblue);
                }
                return drawable;
            }

            /// <summary>
            /// Checks run in order. The two home addresses stop the load, open login and finish the
            /// activity. Otherwise the overlay is opened once, and tel: links go to ChamarTelefone
            /// and close it again. Any other URL is loaded into this WebView and false is returned.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (aux == null)
                {
                    aux = new Auxiliar(contextWebConteudoActivity);
                }
                if (auxLib == null)
                {
                    auxLib = new AuxiliarLib(contextWebConteudoActivity);
                }
                if (url.Equals("http://app.condo-portal.example/") || url.Equals("http://m.condo-portal.example/"))
                {
                    view.StopLoading();
                    aux.ChamarLogin();
                    contextWebConteudoActivity.Finish();
                    return true;
                }
                if (mostrarProgresso == false)
                {
                    Android.Graphics.Drawables.Drawable drawable = imagem(Resource.Drawable.loading_cerblue);
                    aux.CriarLoad(drawable, true);
                    aux.CriarLoad(null, true);
                    mostrarProgresso = true;
                }


                if (url.Contains("tel:"))
                {
                    view.StopLoading();
                    auxLib.ChamarTelefone(url);
                    aux.CriarLoad(null, false);
                    mostrarProgresso = false;
                    return true;
                }

                view.LoadUrl(url);
                return false;

            }

            /// <summary>
            /// Runs for each page start, including loads issued by ShouldOverrideUrlLoading. After
            /// the home check it records the first URL. Offline it exits to the error screen;
            /// otherwise it opens the overlay and applies the URL markers. The marker checks do not
            /// return, so one URL can trigger several of them.
            /// </summary>
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                if (aux == null)
                {
                    aux = new Auxiliar(contextWebConteudoActivity);
                }
                if (auxLib == null)
                {
                    auxLib = new AuxiliarLib(contextWebConteudoActivity);
                }

                if (url.Equals("http://app.condo-portal.example/") || url.Equals("http://m.condo-portal.example/"))
                {
                    view.StopLoading();
                    aux.ChamarLogin();
                    contextWebConteudoActivity.Finish();
                    return;
                }


                if (primeiraVez == 0)
                {
                    urlInicial = url;
                    primeiraVez = 1;
                }

                // Offline: stops the load, shows the connection error for this URL, finishes the
                // activity and resets the overlay flag.
                if (!auxLib.ValidarConexao())
                {
                    view.StopLoading();
                    aux.ChamarErrorConexao(url);
                    contextWebConteudoActivity.Finish();
                    aux.CriarLoad(null, false);
                    mostrarProgresso = false;
                    return;
                }

                if (mostrarProgresso == false)
                {
                    Android.Graphics.Drawables.Drawable drawable = imagem(Resource.Drawable.loading_cerblue);
                    aux.CriarLoad(drawable, true);
                    aux.CriarLoad(null, true);
                    mostrarProgresso = true;
                }

                // Reaching this exact home address finishes the activity.
                if (url.Equals("http://app.condo-portal.example/Home/"))
                {
                    contextWebConteudoActivity.Finish();
                    view.StopLoading();
                    return;
                }

                //VERIFICAR SE É PDF E BAIXAR
                if (url.Contains("dl=1"))
                {
                    // Compares the permission result's text form with "Denied". When denied, the
                    // URL is placed as the second entry of the request, under code 0, so that
                    // OnRequestPermissionsResult can read it back from permissions[1].
                    if (ContextCompat.CheckSelfPermission(contextWebConteudoActivity,
        Android.Manifest.Permission.WriteExternalStorage).ToString() == "Denied")
                    {
                        ActivityCompat.RequestPermissions(contextWebConteudoActivity, new String[] {
                            Android.Manifest.Permission.WriteExternalStorage,
                            url
        }, 0);
                        // The download waits for the permission answer.
                        return;
                    }
                    auxLib.ChamarPDF(url);
                }

                if (url.Contains("copy="))
                {
                    view.StopLoading();
                    auxLib.CopiarBoletoUrl(url);
                }

                if (url.Contains("chamarapp"))
                {
                    // Sends the WebView to the Home/Index page, then calls ChamarIcondominio.
                    view.LoadUrl("http://app.condo-portal.example/Home/Index");
                    auxLib.ChamarIcondominio();
                }

                if (url.Contains("latitude"))
                {
                    view.StopLoading();
                    auxLib.ChamarMaps(url);
                }


                base.OnPageStarted(view, url, favicon);
            }

            public override void OnPageFinished(WebView view, string url)
            {

                // Hides the overlay only if this client opened it.
                if (mostrarProgresso == true)
                {
                    aux.CriarLoad(null, false);
                    mostrarProgresso = false;
                }
                base.OnPageFinished(view, url);
            }

            public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
            {
                if (aux == null)
                {
                    aux = new Auxiliar(contextWebConteudoActivity);
                }
                // Any load error stops loading, shows the connection error for the failing URL,
                // finishes the activity and clears the overlay flag.
                view.StopLoading();
                aux.ChamarErrorConexao(failingUrl);
                contextWebConteudoActivity.Finish();
                aux.CriarLoad(null, false);
                mostrarProgresso = false;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            AuxiliarLib auxLib = new AuxiliarLib(this);


            // Code 0 comes from the dl=1 branch. When the first permission is granted,
            // permissions[1] is read as the URL stored there and passed to ChamarPDF. Other codes
            // go to the base class.
            if (requestCode == 0)
            {
                if ((grantResults.Length > 0) && (grantResults[0] == Android.Content.PM.Permission.Granted))
                {
                    auxLib.ChamarPDF(permissions[1]);
                }
                return;

            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool OnKeyDown(Android.Views.Keycode keyCode, Android.Views.KeyEvent e)
        {
            // Check if the key event was the Back and if there's history
            if ((keyCode == Android.Views.Keycode.Back)
                    && webConteudo.CanGoBack())
            {
                webConteudo.GoBack();
                return true;
            }
            // If it wasn't the Back key or there's no web page history, bubble up to the default
            // system behavior (probably exit the activity)
            return base.OnKeyDown(keyCode, e);
        }
    }
}
