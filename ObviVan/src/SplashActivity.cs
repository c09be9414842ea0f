/*
 * Launcher splash screen. On each resume it waits three seconds on a background task, then starts
 * MainActivity on the UI thread. The extras of its own launch intent are forwarded under pushData
 * for auto-login. NoHistory keeps it out of the back stack.
 */
using Android.App;
using Android.Util;
using Android.Widget;
using Android.OS;
using System.Threading.Tasks;
using Firebase.Iid;
using Android.Content;

namespace ObviVan.ClassActivity
{
    [Activity(Icon = "@drawable/Icon", Theme= "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The blocking Wait runs on a pool thread, so the splash stays responsive. The
            // continuation runs on the UI context captured when ContinueWith is called.
            Task startupWork = new Task(() => {
                Log.Debug(TAG, "Aguarde 3 segundos");
                Task.Delay(3000).Wait();  //aguardar acesso a FirebaseInstanceId.Instance.Token

                Log.Debug(TAG, "Abre a tela Main(login) ou antes login");
            });
            // Start the task with the UI TaskScheduler

            startupWork.ContinueWith(t =>
            {
                StartActivity(new Intent(Application.Context, typeof(MainActivity)).PutExtra("pushData", Intent.Extras));
            }, TaskScheduler.FromCurrentSynchronizationContext());
            startupWork.Start();
        }
    }
}
