/*
 * A tap on the send button reads the field, awaits LembrarSenhaLib with the app's ATUAL string and
 * shows the outcome in an AuxiliarLib OK dialog, while the back key is taken over here rather than
 * left to the base class.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ClassLibraryAndroid;
using ClassLibraryAndroid.ClassActivity;

namespace ObviVan.ClassActivity
{
    /// <summary>
    /// The forgot-password screen: sends the reminder to the e-mail typed in. The back key returns to the login
    /// screen.
    /// </summary>
    [Activity(Theme = "@style/Theme.NoTitle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LembrarSenhaActivity : Activity
    {
        EditText txEmail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lembrarSenhaActivity);
            txEmail = FindViewById<EditText>(Resource.Id.txEmail);

            // The handler is async, so the tap returns at the await and the dialog appears only
            // once LembrarSenhaLib has answered.
            FindViewById<Button>(Resource.Id.btnEnviar).Click += async (e, t) =>
            {
                AuxiliarLib auxLib = new AuxiliarLib(this);
                string email = txEmail.Text;
                string retorno = await new LembrarSenhaLib(this).LembrarSenha(email, GetString(Resource.String.ATUAL));
                // null: LembrarSenhaLib has shown its dialog already.
                if (retorno == ConstantesGlobal.CATCH)
                {
                    auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.ERROR_HTTP);
                }
                else if (retorno != null)
                {
                    auxLib.MostrarMensagemOk(ConstantesGlobal.SUCESSO, string.Format(retorno, email));
                }
            };
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                new Auxiliar(this).ChamarLogin();
                // Finishing after starting login keeps this screen from staying under it, and
                // returning true keeps base.OnKeyDown from handling the same key again.
                Finish();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
    }
}
