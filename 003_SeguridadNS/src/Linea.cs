/*
 * Converts text to an array of Linea and back, splitting on "\r\n" and joining with it.
 */
using System;

namespace SeguridadNS
{
	public class Linea
	{
		public string Contenido;
		public static string TextoDeLineas(Linea[] l)
		{
			string t = "";
			for (int j=0; j<l.Length; j++)
			{
				t = t + l[j].Contenido;
				if (j<l.Length-1)
					t = t + "\r\n";
			}
			return t;
		}
		private static Linea[] LineasDeArray(String[] lt)
		{
			Linea[] l = new Linea[lt.Length];
			for (int i=0; i<lt.Length; i++)
			{
				l[i] = new Linea();
				l[i].Contenido = lt[i];
			}
			return l;
		}
		public static Linea[] LineasDeTexto(string texto)
		{
			// StringSplitOptions.None keeps empty pieces, so an empty string yields one empty
			// Linea.
			return LineasDeArray(texto.Split(new string[] { "\r\n" }, StringSplitOptions.None));
		 }
	}

}
