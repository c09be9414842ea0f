/*
 * Manages an SQLite file in the app's personal folder that holds one Autologin table. The
 * constructor that takes a name opens or creates the file through CriarDatabase. Every other
 * method uses the sqldb handle set there, so opening must succeed first. SQLite errors are caught,
 * and their message is stored in Mensagem instead of being thrown. DatabaseDispoBanco turns true
 * only after the database opens.
 */
using Android.Database.Sqlite;
using System;
using System.IO;

using Android.Database;

namespace ClassLibraryAndroid.Dao.Conexao
{
	public class Database
	{
		private SQLiteDatabase sqldb;
		private string sqldb_query;
		private string sqldb_mensagem;
		private bool sqldb_dispobanco;

		// Construtor
		public Database()
		{
			// This constructor leaves sqldb null, so CriarDatabase must run before any record
			// method.
			sqldb_mensagem = "";
			sqldb_dispobanco = false;
		}

		public Database(string sqldb_nome)
		{
			try
			{
				sqldb_mensagem = "";
				sqldb_dispobanco = false;
				CriarDatabase(sqldb_nome);
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		// Métodos para acesso as propriedades de controle do banco
		public bool DatabaseDispoBanco
		{
			get { return sqldb_dispobanco; }
			set { sqldb_dispobanco = value; }
		}

		public string Mensagem
		{
			get { return sqldb_mensagem; }
			set { sqldb_mensagem = value; }
		}

		// Métodos para controle de registros do banco
		public void CriarDatabase(string sqldb_nome)
		{
			try
			{
				sqldb_mensagem = "";
				string sqldb_caminho = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal),sqldb_nome);
				// The table is created only when the file is absent. An existing file is opened as
				// it is, without checking for the Autologin table.
				if (!File.Exists(sqldb_caminho)) // SE O BANCO NÃO EXISTIR O CONTEÚDO
				{                                   // COMPILARÁ PARA CRIAÇÃO
					sqldb = SQLiteDatabase.OpenOrCreateDatabase(sqldb_caminho, null);
					sqldb_query = "CREATE TABLE IF NOT EXISTS Autologin (_IdBanco INTEGER PRIMARY KEY AUTOINCREMENT, NIU VARCHAR, Token VARCHAR, TokenRefresh VARCHAR, errorCode VARCHAR, message VARCHAR, status int, Id VARCHAR);";
					sqldb.ExecSQL(sqldb_query);
					sqldb_mensagem = "Banco de dados '" + sqldb_nome + "' criado com sucesso!";
				}
				else // SE NÃO... CARREGARÁ A INSTANCIA DO BANCO JÁ CRIADO
				{
					sqldb = SQLiteDatabase.OpenDatabase(sqldb_caminho, null, DatabaseOpenFlags.OpenReadwrite);
					sqldb_mensagem = "Banco de dados '" + sqldb_nome + "' carregado com sucesso!";
				}
				// Reached only if opening succeeded; an exception skips it and leaves the flag
				// false.
				sqldb_dispobanco = true;
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		public void AddRegistro(Models.Requisicao req)
		{
			try
			{
				sqldb_query = "INSERT INTO Autologin (NIU, Token) VALUES (?,?);";
				// A null NIU or Token is stored as an empty string. Other columns stay NULL, and
				// _IdBanco is assigned by AUTOINCREMENT.
				sqldb.ExecSQL(sqldb_query, new Java.Lang.Object[] { req.NIU ?? "", req.Token ?? "" });
				sqldb_mensagem = "Registro salvo com sucesso!";
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		public void AlterarRegistro(Models.Requisicao req)
		{
			try
			{
				sqldb_query = "UPDATE Autologin SET NIU = ?, Token = ?, TokenRefresh = ?, errorCode = ?, message = ?, status = ?, id = ? WHERE _IdBanco = ?;";
				// status and IDBanco are bound as text; the integer affinity of their columns
				// converts them for storage and for the WHERE match. Null strings become empty
				// strings.
				sqldb.ExecSQL(sqldb_query, new Java.Lang.Object[] { req.NIU ?? "", req.Token ?? "", req.TokenRefresh ?? "", req.errorCode ?? "", req.message ?? "", req.status.ToString(), req.Id ?? "", req.IDBanco.ToString() });
				sqldb_mensagem = "Registro (" + req.IDBanco.ToString() + ") alterado com sucesso!";
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		public void DeletarRegistro(int iId)
		{
			try
			{
				// iId is an int, so the quoted literal can hold only digits and a minus sign.
				sqldb_query = "DELETE FROM Autologin WHERE _IdBanco ='" + iId.ToString() + "';";
				sqldb.ExecSQL(sqldb_query);
				sqldb_mensagem = "Registro " + iId.ToString() + " deletado com sucesso!";
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		public void DeletarTodos()
		{
			try
			{
				sqldb_query = "DELETE FROM Autologin;";
				sqldb.ExecSQL(sqldb_query);
				sqldb_mensagem = "Todos Registros deletado com sucesso!";
			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
		}

		public ICursor GetRecordCursor()
		{
			// On an SQLite error the cursor stays null. Callers must check for null and close the
			// cursor they receive.
			ICursor cursor = null; // CURSOR CRIA UM PONTEIRO NULO
			try
			{
				sqldb_query = "SELECT * FROM Autologin;";
				cursor = sqldb.RawQuery(sqldb_query, null);
				if (cursor == null)
				{
					sqldb_mensagem = "Registro não encontrado!";
				}

			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
			return cursor;
		}

		public ICursor GetRecordCursor(string sColumn, string sValue)
		{
			ICursor cursor = null; // CURSOR CRIA UM PONTEIRO NULO
			try
			{
				// Only the value is a parameter; sColumn is inserted as SQL text. The appended "%"
				// makes this a prefix match: "12" matches "12" and "123", ignoring ASCII case.
				sqldb_query = "SELECT*FROM Autologin WHERE " + sColumn + " LIKE ?;";
				cursor = sqldb.RawQuery(sqldb_query, new string[] { sValue + "%" });
				if (cursor == null)
				{
					sqldb_mensagem = "Registro não encontrado!";
				}

			}
			catch (SQLiteException ex)
			{
				sqldb_mensagem = ex.Message;
			}
			return cursor;
		}
	}
}
