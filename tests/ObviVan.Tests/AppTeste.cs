using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.OS;
using Android.Widget;
using ClassLibraryAndroid;
using ClassLibraryAndroid.ClassActivity;
using ClassLibraryAndroid.Dao.Conexao;
using Firebase.Iid;
using ObviVan.ClassActivity;
using Xunit;

namespace ObviVan.Tests
{
	/// <summary>The app's screens, from its launcher activity, on the stand-in and through the service replacement.</summary>
	public class AppTeste : Teste
	{
		const string Sobre = "https://app.adm.example/obvivan/publica";

		/// <summary>
		/// As SplashAbreOLogin shows, the top activity stays SplashActivity until AguardarTroca
		/// returns, so every test that uses this helper begins on the screen that follows the
		/// splash.
		/// </summary>
		static void Iniciar(Bundle dados = null)
		{
			Aparelho.Iniciar(typeof(SplashActivity).Assembly, dados);
			Aparelho.AguardarTroca();
		}

		static void Entrar(string usuario, string senha)
		{
			Aparelho.Digitar("txUsuario", usuario);
			Aparelho.Digitar("txSenha", senha);
			Aparelho.Tocar("btnEntra");
		}

		static void Web()
		{
			Iniciar();
			Aparelho.Tocar("btnSobre");
		}

		static string Tela => Aparelho.Topo?.GetType().Name;
		static string Mensagem => Aparelho.Alerta?.Mensagem;
		/// <summary>
		/// Only non-AlertDialog dialogs of the top activity count, so a message box is not taken
		/// for a loading spinner, and neither is a dialog left on an activity further down.
		/// </summary>
		static bool Carregando => Aparelho.Dialogos.Any(d => !(d is AlertDialog) && d.Contexto == Aparelho.Topo);
		/// <summary>
		/// Opens the database afresh on each read, so the count reflects what the app has stored so
		/// far.
		/// </summary>
		static int Guardados => new Database("Autologinobvivan").GetRecordCursor().Count;
		/// <summary>
		/// The last intent's string, for example "android.intent.action.DIAL tel:1133334444".
		/// </summary>
		static string Ultimo => Aparelho.Entregues.Last().ToString();

		[Fact]
		public void SplashAbreOLogin()
		{
			Aparelho.Iniciar(typeof(SplashActivity).Assembly);
			Assert.Equal("SplashActivity", Tela);
			Aparelho.AguardarTroca();
			// Single also checks that the splash has left the stack, not just that MainActivity is
			// on top.
			Assert.Equal("MainActivity", Aparelho.Pilha.Single().GetType().Name);
			Assert.Equal("producao", ((Button)Aparelho.Vista("isProducao")).Text);
			Assert.False(Carregando);
			Assert.Contains("Debug MyFirebaseIDService: Refreshed token: " + FirebaseInstanceId.Instance.Token, Aparelho.Logcat);
		}

		[Fact]
		public void LoginAbreOConteudoEOProximoInicioEntraSozinho()
		{
			Iniciar();
			Aparelho.Digitar("txUsuario", "maria");
			Aparelho.Digitar("txSenha", "maria123");
			// The keyboard's Done on the password field is expected to log in just as btnEntra
			// does. The template=condopro form of the URL is the one the replacement service gives
			// when the request's Id is "57".
			Aparelho.Pronto("txSenha");
			Assert.Equal("WebConteudoActivity", Tela);
			string url = Aparelho.Web.Url;
			Assert.StartsWith("http://app.example/Account/Autentica?template=condopro&id=", url);
			Assert.Equal(1, Guardados);

			// Firebase makes the token only after the login screen has opened.
			string token = FirebaseInstanceId.Instance.Token;
			FirebaseInstanceId.Instance.Token = null;
			Task.Delay(4000).ContinueWith(t => FirebaseInstanceId.Instance.Token = token);
			Iniciar();
			Assert.Equal("WebConteudoActivity", Tela);
			Assert.StartsWith("http://app.example/Account/Autentica?template=condopro&id=", Aparelho.Web.Url);
			// Redireciona makes a new key on each call, so an auto-login gives a different URL
			// from the first login.
			Assert.NotEqual(url, Aparelho.Web.Url);
			Assert.Equal(token, Aparelho.Preferencias["push"]);
		}

		[Fact]
		public void LoginComCampoVazioSenhaErradaOuSemRede()
		{
			Iniciar();
			// An empty password is expected to bring up the app's own USUARIO_SENHA_INVALIDO text,
			// whereas a wrong password shows the service's own message.
			Entrar("maria", "");
			Assert.Equal(ConstantesGlobal.USUARIO_SENHA_INVALIDO, Mensagem);
			Aparelho.TocarDialogo();
			Entrar("maria", "errada");
			Assert.Equal("Login ou senha incorretos.", Mensagem);
			Assert.False(Carregando);

			// With the network off, the login leads to ErrorConexaoActivity. The retry only
			// returns to the login screen, and nothing gets stored.
			Aparelho.Rede = false;
			Entrar("maria", "maria123");
			Assert.Equal("ErrorConexaoActivity", Tela);
			Assert.Equal(ConstantesGlobal.Conexao, ((TextView)Aparelho.Vista("txConexao")).Text);
			Aparelho.Rede = true;
			Aparelho.Tocar("btnTentar");
			Assert.Equal("MainActivity", Aparelho.Pilha.Single().GetType().Name);
			Assert.Equal(0, Guardados);
		}

		[Fact]
		public async Task AutoLoginComTokenVencidoDesativaONIU()
		{
			Iniciar();
			Entrar("maria", "maria123");
			// A second login through MainLib gives maria a new token on the server, so the token
			// the app stored no longer matches. The next start must show the login screen and
			// empty the store.
			var activity = new Activity();
			await new MainLib(activity, activity).Login("maria", "maria123", ConstantesGlobal.URL_SERVICO_HOST, "obvivan", false, "", "57", "57");

			Iniciar();
			Assert.Equal("MainActivity", Tela);
			Assert.Equal(ConstantesGlobal.FACA_LOGIN_E_SENHA, Mensagem);
			Assert.Equal(0, Guardados);
		}

		[Fact]
		public void NotificacaoAbreAUrlDoPush()
		{
			Iniciar();
			Entrar("maria", "maria123");
			Iniciar(Notificacao());
			// The notification's Tip ("2") and Cont ("7") become recurso and controle, after a
			// 32-hex-digit key.
			Assert.Matches("^" + Regex.Escape(ConstantesGlobal.URL_PUSH_CONDOPRO) + "[0-9a-f]{32}&recurso=2&controle=7$", Aparelho.Web.Url);
		}

		[Fact]
		public void EsqueciASenha()
		{
			Iniciar();
			Aparelho.Tocar("btnEsqueci");
			Assert.Equal("LembrarSenhaActivity", Aparelho.Pilha.Single().GetType().Name);
			Aparelho.Tocar("btnEnviar");
			Assert.Equal(ConstantesGlobal.INFORMA_EMAIL, Mensagem);
			Aparelho.TocarDialogo();
			Aparelho.Digitar("txEmail", "ninguem@exemplo.com.br");
			Aparelho.Tocar("btnEnviar");
			// No user of the server has this e-mail, so Lembrete/Senha reports 0 sent.
			Assert.Equal(ConstantesGlobal.EMAIL_INEXISTENTE, Mensagem);
			Aparelho.TocarDialogo();
			Aparelho.Digitar("txEmail", "maria@exemplo.com.br");
			Aparelho.Tocar("btnEnviar");
			Assert.Equal((ConstantesGlobal.SUCESSO, string.Format(ConstantesGlobal.RECEBERA_EMAIL, "maria@exemplo.com.br")), (Aparelho.Alerta.Titulo, Mensagem));

			Aparelho.Voltar();
			Assert.Equal("MainActivity", Aparelho.Pilha.Single().GetType().Name);
		}

		[Fact]
		public void SobreECadastrarAbremOConteudo()
		{
			Web();
			Assert.Equal(Sobre, Aparelho.Web.Url);
			Assert.False(Carregando);
			Iniciar();
			Aparelho.Tocar("btnCadastrar");
			Assert.Equal(ConstantesGlobal.URL_CADASTRAR + "obvivan", Aparelho.Web.Url);
		}

		[Fact]
		public void LoginEmDesenvolvimentoNaoFicaGuardado()
		{
			Iniciar();
			// The tap switches the button to "desenv". A login made there reaches the Autentica
			// page but is not stored.
			Aparelho.Tocar("isProducao");
			Assert.Equal("desenv", ((Button)Aparelho.Vista("isProducao")).Text);
			Entrar("maria", "maria123");
			Assert.StartsWith("http://app.example/Account/Autentica", Aparelho.Web.Url);
			Assert.Equal(0, Guardados);
		}

		[Fact]
		public void LinksDoWebAppVaoParaOAparelho()
		{
			Web();
			Aparelho.TocarLink("tel:1133334444");
			Assert.Equal("android.intent.action.DIAL tel:1133334444", Ultimo);
			Aparelho.TocarLink("https://app.adm.example/Home/Boleto?copy=12345");
			Assert.Equal("12345", Aparelho.Clipe.Texto);
			Assert.False(Carregando);
			// %3f%3d decodes to "?=", so the path reads latitude?=-23.5?=-46.6?=Rua. The app turns
			// this into geo:-23.5,-46.6?q=Rua.
			Aparelho.TocarLink("https://app.adm.example/latitude%3f%3d-23.5%3f%3d-46.6%3f%3dRua");
			Assert.Equal("android.intent.action.VIEW geo:-23.5,-46.6?q=Rua", Ultimo);
			Aparelho.TocarLink("https://app.adm.example/chamarapp");
			Assert.Equal("android.intent.action.VIEW " + ConstantesGlobal.ABRIR_APP_LOJA, Ultimo);
			Assert.Equal("http://app.condo-portal.example/Home/Index", Aparelho.Web.Url);
		}

		[Fact]
		public void DownloadPedeAPermissaoQuandoNegada()
		{
			const string Pdf = "https://app.adm.example/arq_1_boleto.pdf?dl=1";
			// The permission is denied twice, before the launch and again once the page is open.
			// The first tap downloads nothing; after that each tap adds a download, titled from
			// the file name without its "arq_1_" part.
			Aparelho.Negadas.Add(Manifest.Permission.WriteExternalStorage);
			Web();
			Aparelho.Negadas.Add(Manifest.Permission.WriteExternalStorage);
			Aparelho.TocarLink(Pdf);
			Assert.Empty(Aparelho.Downloads);
			Aparelho.TocarLink(Pdf);
			Assert.Equal("boleto.pdf", Aparelho.Downloads.Single().Titulo);
			Aparelho.TocarLink(Pdf);
			Assert.Equal(2, Aparelho.Downloads.Count);
		}

		[Fact]
		public void PortalVoltaAoLoginEHomeFechaATela()
		{
			Web();
			// The portal's root returns to the login screen, while its Home/ path closes every
			// activity.
			Aparelho.TocarLink("http://app.condo-portal.example/");
			Assert.Equal("MainActivity", Tela);
			Web();
			Aparelho.TocarLink("http://app.condo-portal.example/Home/");
			Assert.Empty(Aparelho.Pilha);
		}

		[Fact]
		public void SemRedeOuComFalhaATelaDeErroRecarregaAUrl()
		{
			Web();
			Aparelho.Rede = false;
			Aparelho.TocarLink("https://app.adm.example/Home/Pagina");
			Assert.Equal("ErrorConexaoActivity", Aparelho.Pilha.Single().GetType().Name);
			Aparelho.Rede = true;
			Aparelho.Tocar("btnTentar");
			Assert.Equal("https://app.adm.example/Home/Pagina", Aparelho.Web.Url);

			// FalharCarga fails the current page. The retry button must reload that same URL, as
			// it does after a link tapped while offline.
			Aparelho.FalharCarga();
			Assert.Equal("ErrorConexaoActivity", Tela);
			Aparelho.Tocar("btnTentar");
			Assert.Equal("https://app.adm.example/Home/Pagina", Aparelho.Web.Url);
		}

		[Fact]
		public void VoltarPercorreOHistorico()
		{
			Web();
			Aparelho.TocarLink("https://app.adm.example/Home/A");
			Aparelho.TocarLink("https://app.adm.example/Home/B");
			// Back steps through the WebView's history; at the first page it closes the app.
			Aparelho.Voltar();
			Assert.Equal("https://app.adm.example/Home/A", Aparelho.Web.Url);
			Aparelho.Voltar();
			Assert.Equal(Sobre, Aparelho.Web.Url);
			Aparelho.Voltar();
			Assert.Empty(Aparelho.Pilha);
		}
	}
}
