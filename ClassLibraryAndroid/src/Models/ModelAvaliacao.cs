/*
 * Holds a rating state for a Niu; outside code can only read Data.
 */
using System;

namespace ClassLibraryAndroid.Models
{
    public class ModelAvaliacao
    {
		public string Niu { get; set; }
		public int Status { get; set; }
		public DateTime ProximaDataExibicao { get; set; }
		public DateTime Data { get; private set; }

    }
}
