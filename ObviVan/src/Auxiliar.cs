using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using ClassLibraryAndroid;

namespace ObviVan.ClassActivity
{
    /// <summary>
    /// Opens the app's screens from one activity and shows its loading indicator.
    /// </summary>
    public class Auxiliar
    {
        private Activity activity;
        private Dialog load;
        private ProgressBar progresso;

        public Auxiliar(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// Shows the indicator for true and hides it for false. A drawable, when given, is its image.
        /// </summary>
        public void CriarLoad(Drawable drawable, bool mostrar)
        {
            if (load == null)
            {
                progresso = new ProgressBar(activity);
                load = new Dialog(activity);
                load.SetContentView(progresso);
            }
            if (drawable != null)
            {
                progresso.IndeterminateDrawable = drawable;
            }
            if (mostrar)
            {
                load.Show();
            }
            else
            {
                load.Dismiss();
            }
        }

        public void ChamarWebApp(string url)
        {
            Intent intent = new Intent(activity, typeof(WebConteudoActivity));
            intent.PutExtra(ConstantesGlobal.URL, url);
            activity.StartActivity(intent);
        }

        public void ChamarLogin()
        {
            activity.StartActivity(new Intent(activity, typeof(MainActivity)));
        }

        public void ChamarLembrar()
        {
            activity.StartActivity(new Intent(activity, typeof(LembrarSenhaActivity)));
        }

        public void ChamarCadastrar()
        {
            ChamarWebApp(ConstantesGlobal.URL_CADASTRAR + activity.GetString(Resource.String.ATUAL));
        }

        /// <summary>
        /// origem is "Login" or the URL that failed: the error screen's button goes back there.
        /// </summary>
        public void ChamarErrorConexao(string origem)
        {
            Intent intent = new Intent(activity, typeof(ErrorConexaoActivity));
            intent.PutExtra("origem", origem);
            activity.StartActivity(intent);
        }
    }
}
