/*
 * Holds APP, Email and Administradora and turns them into a request parameter dictionary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ClassLibraryAndroid.Models
{
	public class EsqueciSenha
	{
		public string APP { get; set; }

		public string Email { get; set; }

		public string Administradora { get; set; }

		/// <summary>
		/// Keys are "APP", "email" and "administradora". Null properties are still added as entries
		/// with null values.
		/// </summary>
		public Dictionary<string, Object> parametros()
		{
			Dictionary<string, Object> list = new Dictionary<string, Object>();
			list.Add("APP", APP);
			list.Add("email", Email);
			list.Add("administradora", Administradora);
			return list;
		}
	}

}
