using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using ClassLibraryAndroid;

namespace ObviVan.ClassActivity
{
    /// <summary>
    /// The connection-error screen: its button goes back to the login screen or to the web content at the URL that
    /// failed.
    /// </summary>
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ErrorConexaoActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.errorConexaoActivity);
            FindViewById<TextView>(Resource.Id.txConexao).Text = ConstantesGlobal.Conexao;
            string origem = Intent.GetStringExtra("origem");

            FindViewById<Button>(Resource.Id.btnTentar).Click += (e, t) =>
            {
                Auxiliar aux = new Auxiliar(this);
                if (origem == "Login")
                {
                    aux.ChamarLogin();
                }
                else
                {
                    aux.ChamarWebApp(origem);
                }
                Finish();
            };
        }
    }
}
