/*
 * Tests of the Database wrapper: records are added, read through cursors, changed and removed, and
 * failures leave their text in Mensagem instead of throwing.
 */
using ClassLibraryAndroid.Dao.Conexao;
using ClassLibraryAndroid.Models;
using Xunit;

namespace ObviVan.Tests
{
	public class BancoTeste : Teste
	{
		[Fact]
		public void RegistrosSaoGravadosListadosAlteradosEApagados()
		{
			var db = new Database("Autologinteste");
			Assert.True(db.DatabaseDispoBanco);
			db.AddRegistro(new Requisicao { NIU = "niu-1", Token = "t1" });
			db.AddRegistro(new Requisicao { NIU = "niu-2", Token = null });
			var cursor = db.GetRecordCursor();
			Assert.Equal(2, cursor.Count);
			cursor.MoveToFirst();
			// Cursor columns are id, NIU and Token, in that order.
			int id = cursor.GetInt(0);
			Assert.Equal("t1", cursor.GetString(2));

			db.AlterarRegistro(new Requisicao { IDBanco = id, NIU = "outro", Token = "t9" });
			Assert.Equal("Registro (" + id + ") alterado com sucesso!", db.Mensagem);
			// The filter matches partial values: out finds outro, and an empty value matches both
			// rows.
			Assert.Equal(1, db.GetRecordCursor("NIU", "out").Count);
			Assert.Equal(2, db.GetRecordCursor("NIU", "").Count);

			db.DeletarRegistro(id);
			// A fresh instance with the same name sees the delete, so the data lives under that
			// name.
			cursor = new Database("Autologinteste").GetRecordCursor();
			Assert.Equal(1, cursor.Count);
			cursor.MoveToFirst();
			Assert.Equal("niu-2", cursor.GetString(1));
			// A null Token reads back as an empty string.
			Assert.Equal("", cursor.GetString(2));

			db.DeletarTodos();
			Assert.Equal(0, db.GetRecordCursor().Count);
		}

		[Fact]
		public void UmErroFicaEmMensagem()
		{
			var db = new Database();
			db.CriarDatabase("Autologinteste");
			Assert.Contains("criado", db.Mensagem);
			db.CriarDatabase("Autologinteste");
			Assert.Contains("carregado", db.Mensagem);

			// An unknown column yields a null cursor and the SQLite error in Mensagem.
			Assert.Null(db.GetRecordCursor("semColuna", "x"));
			Assert.Contains("no such column", db.Mensagem);
		}
	}
}
