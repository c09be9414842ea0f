/*
 * Tests of AuxiliarLib's device actions. Each test calls one method on a library bound to a new
 * Activity, then reads what the shared Aparelho state recorded: delivered intents, clipboard text,
 * toasts, downloads and dialogs. Where a result depends on installed apps or on the network, the
 * test first sets Aparelho.Pacotes or Aparelho.Rede.
 */
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using ClassLibraryAndroid;
using ClassLibraryAndroid.ClassActivity;
using Xunit;

namespace ObviVan.Tests
{
	public class AuxiliarLibTeste : Teste
	{
		readonly AuxiliarLib auxLib = new AuxiliarLib(new Activity());

		/// <summary>
		/// Fails unless exactly one intent was delivered, then returns its text form: action, data
		/// and, for a PDF, the MIME type, separated by spaces.
		/// </summary>
		static string Entregue() => Aparelho.Entregues.Single().ToString();

		[Theory]
		[InlineData("https://app.adm.example/Home/Boleto?copy=1234%20%20%5678", "1234 5678")]
		[InlineData("https://app.adm.example/Boleto?copy=999", "999")]
		public void CopiarBoletoUrlPoeALinhaNaAreaDeTransferencia(string url, string linha)
		{
			// The copy query value is expected on the clipboard as the boleto line, with one
			// success toast.
			auxLib.CopiarBoletoUrl(url);
			Assert.Equal(linha, Aparelho.Clipe.Texto);
			Assert.Equal(ConstantesGlobal.COPIADO_SUCESSO, Aparelho.Toasts.Single());
		}

		[Fact]
		public void MapsTelefoneENavegadorVaoParaOsAppsDoAparelho()
		{
			// The encoded separators split out latitude, longitude and address, so -23.5, -46.6
			// and Rua become geo:-23.5,-46.6?q=Rua.
			auxLib.ChamarMaps("https://app.adm.example/latitude%3f%3d-23.5%3f%3d-46.6%3f%3dRua");
			Assert.Equal(Intent.ActionView + " geo:-23.5,-46.6?q=Rua", Entregue());
			// Entregues is cleared between steps so that each Entregue call sees only the newest
			// intent.
			Aparelho.Entregues.Clear();

			auxLib.ChamarTelefone("tel:1133334444");
			Assert.Equal(Intent.ActionDial + " tel:1133334444", Entregue());
			Aparelho.Entregues.Clear();

			// Only a tel: number opens the dialer; a sip: one delivers nothing.
			auxLib.ChamarTelefone("sip:1133334444");
			Assert.Empty(Aparelho.Entregues);

			auxLib.ChamarNavegadorExterno("https://outro.example/");
			Assert.Equal(Intent.ActionView + " https://outro.example/", Entregue());
		}

		[Fact]
		public void ChamarPDFAbreOVisualizadorInstalado()
		{
			// With this viewer package installed, the PDF opens directly and nothing is
			// downloaded.
			Aparelho.Pacotes.Add("com.google.android.apps.docs");
			auxLib.ChamarPDF("https://app.adm.example/arq_1_boleto.pdf?dl=1");
			Assert.Equal(Intent.ActionView + " https://app.adm.example/arq_1_boleto.pdf?dl=1 application/pdf", Entregue());
			Assert.Empty(Aparelho.Downloads);
		}

		[Fact]
		public void SemVisualizadorOArquivoEBaixado()
		{
			// Without the viewer each call downloads the file. The titles come from the URL:
			// boleto.pdf and relatorio.doc. startDownload, given no file name, gets a title
			// starting with arquivo.
			auxLib.ChamarPDF("https://app.adm.example/arq_1_bole_to.pdf?dl=1");
			auxLib.ChamarPDF("https://app.adm.example/Arquivo?dl=1&relatorio.doc");
			auxLib.startDownload("https://app.adm.example/x");
			Assert.Equal(new[] { "boleto.pdf", "relatorio.doc" }, Aparelho.Downloads.Take(2).Select(d => d.Titulo));
			Assert.Equal("Download/boleto.pdf", Aparelho.Downloads[0].Destino);
			Assert.StartsWith("arquivo", Aparelho.Downloads[2].Titulo);
			Assert.Equal("https://app.adm.example/x", Aparelho.Downloads[2].Uri.ToString());
			Assert.Equal(3, Aparelho.Toasts.Count(t => t == ConstantesGlobal.DOWNLOAD_INICIADO));
			Assert.Empty(Aparelho.Entregues);
		}

		[Fact]
		public void ChamarIcondominioAbreOAppOuSuaLoja()
		{
			auxLib.ChamarIcondominio();
			Assert.Equal(Intent.ActionView + " " + ConstantesGlobal.ABRIR_APP_LOJA, Entregue());
			Aparelho.Entregues.Clear();

			// Without the app the store link opens; once its package is listed, the intent targets
			// that package.
			Aparelho.Pacotes.Add(ConstantesGlobal.ABRIR_APP_ICONDOMINIO);
			auxLib.ChamarIcondominio();
			Assert.Equal(ConstantesGlobal.ABRIR_APP_ICONDOMINIO, Aparelho.Entregues.Single().Package);
		}

		[Fact]
		public void MostrarMensagemOkAbreUmDialogoQueOBotaoFecha()
		{
			auxLib.MostrarMensagemOk("Título", "Mensagem");
			var dialogo = (AlertDialog)Aparelho.Dialogos.Single();
			Assert.Equal(("Título", "Mensagem", ConstantesGlobal.OK), (dialogo.Titulo, dialogo.Mensagem, dialogo.Botao));
			// Tapping OK dismisses the dialog and removes it from Aparelho.Dialogos.
			dialogo.Tocar();
			Assert.Empty(Aparelho.Dialogos);
		}

		[Fact]
		public void ValidarConexaoSegueARede()
		{
			Assert.True(auxLib.ValidarConexao());
			Aparelho.Rede = false;
			Assert.False(auxLib.ValidarConexao());
		}

		[Fact]
		public void RetornarAppsDaUmaListaNovaACadaChamada()
		{
			var apps = new ConstantesGlobal().RetornarApps();
			Assert.All(apps, a => Assert.Equal(a.Package, a.UrlAbrirApp));
			Assert.Equal(ConstantesGlobal.ABRIR_APP_LOJA, apps.Single(a => a.Package == ConstantesGlobal.ABRIR_APP_ICONDOMINIO).UrlLoja);
			// Clearing the returned list must not affect the next call, which still yields two
			// apps.
			apps.Clear();
			Assert.Equal(2, new ConstantesGlobal().RetornarApps().Count);
		}
	}
}
