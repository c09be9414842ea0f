/*
 * Tests that drive MainLib, AuxiliarLib and LembrarSenhaLib against the web services. Each checks
 * the returned URL or constant together with what was left behind: rows in the Autologin database,
 * dialogs, preferences and delivered intents. Order matters within a test, because a saving login
 * stores the NIU that later AutoLogin, InativarNIU and AndroidInfo calls depend on.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.OS;
using ClassLibraryAndroid;
using ClassLibraryAndroid.ClassActivity;
using ClassLibraryAndroid.Dao.Conexao;
using ClassLibraryAndroid.Models;
using ClassLibraryAndroid.Services;
using RestSharp;
using Xunit;

namespace ObviVan.Tests
{
	/// <summary>The library's calls to the web services, through RestSharp and the replacement in stubs/Servidor.</summary>
	public class ServicosTeste : Teste
	{
		const string ADM = "obvivan";
		static readonly string Host = ConstantesGlobal.URL_SERVICO_HOST;
		readonly Activity activity = new Activity();
		readonly MainLib mainLib;

		public ServicosTeste()
		{
			mainLib = new MainLib(activity, activity);
		}

		Task<string> Login(string senha, bool grava = true) =>
			mainLib.Login("maria", senha, Host, ADM, grava, "push", ConstantesGlobal.APPIDCONDOPRO, ConstantesGlobal.APPIDCONDOPRO);

		Task<string> AutoLogin(Bundle push = null) => mainLib.AutoLogin(Host, "push", ConstantesGlobal.APPIDCONDOPRO, ADM, push);

		/// <summary>
		/// Opens the database named Autologin plus the admin name, where a saving login keeps its
		/// row.
		/// </summary>
		static Android.Database.ICursor Guardados() => new Database("Autologin" + ADM).GetRecordCursor();

		/// <summary>
		/// Reads the one open dialog's message and clears the list, so the next check starts empty.
		/// </summary>
		static string Dialogo()
		{
			string mensagem = ((AlertDialog)Aparelho.Dialogos.Single()).Mensagem;
			Aparelho.Dialogos.Clear();
			return mensagem;
		}

		/// <summary>
		/// An authenticated URL ends in a 32-character hex id, so URLs from different logins can be
		/// told apart.
		/// </summary>
		const string Autentica = "^http://app.example/Account/Autentica\\?template=condopro&id=[0-9a-f]{32}$";

		[Fact]
		public async Task LoginDaAUrlEGuardaONIUSoQuandoPedido()
		{
			Assert.Matches(Autentica, await Login("maria123"));
			Assert.Equal(1, Guardados().Count);
			Assert.False((bool)Aparelho.Preferencias["falha"]);
			// With grava false the login still returns a URL but adds no row.
			Assert.Matches(Autentica, await Login("maria123", grava: false));
			Assert.Equal(1, Guardados().Count);
		}

		[Fact]
		public async Task LoginRecusadoMostraAMensagemDoServico()
		{
			Assert.Null(await Login("errada"));
			Assert.Equal("Login ou senha incorretos.", Dialogo());
			Assert.Null(await Login(""));
			Assert.Equal("Informe o login e a senha.", Dialogo());
			Aparelho.Rede = false;
			// Without network the SEM_CONEXAO constant comes back instead of null, and nothing is
			// stored.
			Assert.Equal(ConstantesGlobal.SEM_CONEXAO, await Login("maria123"));
			Assert.Equal(0, Guardados().Count);
		}

		[Fact]
		public async Task AutoLoginDaUmaUrlNovaOuADoPush()
		{
			// Before any saving login there is no NIU to use.
			Assert.Equal(ConstantesGlobal.SEM_NIU, await AutoLogin());
			string url = await Login("maria123");
			string nova = await AutoLogin();
			Assert.Matches(Autentica, nova);
			Assert.NotEqual(url, nova);

			// Given the notification bundle, the result is the push URL with a fresh id, followed
			// by the recurso and controle values the test expects.
			Assert.Matches("^" + Regex.Escape(ConstantesGlobal.URL_PUSH_CONDOPRO) + "[0-9a-f]{32}&recurso=2&controle=7$", await AutoLogin(Notificacao()));
		}

		[Fact]
		public async Task AutoLoginComTokenVencidoOuNIUDesativado()
		{
			await Login("maria123");
			await Login("maria123", grava: false);
			// The test expects the unsaved second login to leave the stored token unusable, so
			// AutoLogin returns ERROR_HTTP but keeps the row; deactivating the NIU then removes
			// it.
			Assert.Equal(ConstantesGlobal.ERROR_HTTP, await AutoLogin());
			Assert.Equal(1, Guardados().Count);

			await mainLib.InativarNIU(ADM);
			Assert.Equal(ConstantesGlobal.SEM_NIU, await AutoLogin());
			Assert.Equal(0, Guardados().Count);
		}

		[Fact]
		public async Task LembrarSenha()
		{
			var lembrar = new LembrarSenhaLib(activity);
			Assert.Equal(ConstantesGlobal.RECEBERA_EMAIL, await lembrar.LembrarSenha("familia@exemplo.com.br", ADM));
			Assert.Empty(Aparelho.Dialogos);
			Assert.Null(await lembrar.LembrarSenha("pedro@exemplo.com.br", ADM));
			Assert.Equal(ConstantesGlobal.EMAIL_INEXISTENTE, Dialogo());
			Assert.Null(await lembrar.LembrarSenha("", ADM));
			Assert.Equal(ConstantesGlobal.INFORMA_EMAIL, Dialogo());
		}

		[Fact]
		public async Task AndroidInfoEnviaQuandoAlgoMudaOuOEnvioFalhou()
		{
			await Login("maria123");
			var cursor = Guardados();
			cursor.MoveToFirst();
			string niu = cursor.GetString(1);
			Assert.Equal(niu, Aparelho.Preferencias["NIU"]);
			var auxLib = new AuxiliarLib(activity);

			// From here the service refuses this NIU's device info: a send fails, no send succeeds.
			await mainLib.InativarNIU(ADM);
			// With the same push value as at login the result is false. A changed value gives true
			// twice, because the earlier send failed. After another login the test expects false.
			Assert.False(await auxLib.AndroidInfo(niu, Host, "push"));
			Assert.True(await auxLib.AndroidInfo(niu, Host, "outro"));
			Assert.True(await auxLib.AndroidInfo(niu, Host, "outro"));
			await Login("maria123", grava: false);
			Assert.False(await auxLib.AndroidInfo(niu, Host, "outro"));
		}

		[Fact]
		public void SoUrlsForaDosDominiosDaListaAbremForaDoApp()
		{
			var auxLib = new AuxiliarLib(activity);
			// Addresses on the domain list stay inside the app and deliver nothing.
			Assert.False(auxLib.abrirNavegadorExterno("https://app.adm.example/Home/Index"));
			Assert.Empty(Aparelho.Entregues);
			Assert.True(auxLib.abrirNavegadorExterno("https://www.outro.example/"));
			Assert.Equal("https://www.outro.example/", Aparelho.Entregues.Single().Data.ToString());
			Assert.Contains("\"CONDO-PORTAL.EXAMPLE\"", new ConsumoApi().Request("https://servicoacesso.example/Dominios/ListaDominios", Method.GET));
		}

		[Fact]
		public async Task AvaliacaoGuardadaELidaDeVolta()
		{
			string niu = Guid.NewGuid().ToString("N");
			Assert.Null(await mainLib.ObtemAvaliacaoApp(niu));
			Assert.False(await mainLib.ConfereAvaliacao(niu));

			// AvaliarApp is not awaited, so the test polls up to 100 times at 50 ms, about five
			// seconds, until the rating can be read.
			mainLib.AvaliarApp(niu, "2", DateTime.Today.AddDays(-1));
			ModelAvaliacao avaliacao = null;
			for (int i = 0; i < 100 && avaliacao == null; i++)
			{
				await Task.Delay(50);
				avaliacao = await mainLib.ObtemAvaliacaoApp(niu);
			}
			Assert.Equal((2, DateTime.Today.AddDays(-1)), (avaliacao.Status, avaliacao.ProximaDataExibicao.Date));
			// A next display date of yesterday counts as due. Moving it to tomorrow makes
			// ConfereAvaliacao false once that write lands.
			Assert.True(await mainLib.ConfereAvaliacao(niu));

			mainLib.AvaliarApp(niu, "2", DateTime.Today.AddDays(1));
			for (int i = 0; i < 100 && await mainLib.ConfereAvaliacao(niu); i++)
			{
				await Task.Delay(50);
			}
			Assert.False(await mainLib.ConfereAvaliacao(niu));
		}
	}
}
