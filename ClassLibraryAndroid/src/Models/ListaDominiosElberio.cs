/*
 * Holds the domain list that abrirNavegadorExterno checks URLs against.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ClassLibraryAndroid.Models
{
    public class ListaDominiosElberio
    {
        public List<string> ListaDominios { get; set; }
    }
}
