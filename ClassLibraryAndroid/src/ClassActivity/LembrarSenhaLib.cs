/*
 * Posts an email address, an administradora code and the APPIDCONDOPRO app id to the email
 * service's LembrarSenha call, and turns the reply into a string. On success it returns a message
 * constant. On a failed check it shows an error dialog and returns null. If anything throws, it
 * returns the CATCH constant.
 */
using System.Threading.Tasks;
using Android.Content;
namespace ClassLibraryAndroid.ClassActivity
{
    public class LembrarSenhaLib
    {
        private Context context;
        public LembrarSenhaLib(Context context)
        {
            this.context = context;
        }

        public async Task<string> LembrarSenha(string email, string CodAdministradora)
        {
            var servico = new Services.EmailService<Models.EmailRetorno>(ConstantesGlobal.URL_SERVICO_HOST);
            var auxLib = new AuxiliarLib(context);
            var Email = new Models.EsqueciSenha();
            // Only the exact empty string is rejected here; a null email is not caught and goes on
            // to the request.
            if (email == string.Empty)
            {
                auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.INFORMA_EMAIL);
                return null;
            }
            try
            {
                Email.APP = ConstantesGlobal.APPIDCONDOPRO;
                Email.Email = email;
                Email.Administradora = CodAdministradora;
                var retorno =   await servico.LembrarSenha(Email.parametros(), null);

                bool envioEmail = false;
                // Success depends only on the service's enviados count: one or more returns
                // RECEBERA_EMAIL, while zero shows the EMAIL_INEXISTENTE dialog.
                if (retorno.enviados > 0)
                {
                    envioEmail = true;
                }
                if (envioEmail)
                {
                    return ConstantesGlobal.RECEBERA_EMAIL;
                }
                else
                {
                    auxLib.MostrarMensagemOk(ConstantesGlobal.ERROR, ConstantesGlobal.EMAIL_INEXISTENTE);
                    return null;
                }
            }
            catch (System.Exception)
            {
                // Any exception is swallowed here, including one from a null reply, and the caller
                // receives CATCH instead of null.
                return ConstantesGlobal.CATCH;
            }
        }
    }
}
