/*
 * Builds a plural by appending "s" to the given text.
 */
using System;

namespace GlobalesNS
{
	public class CadenasTexto
	{
		/// <summary>
		/// Devuelve la cadena pasada como parámetro en plural.
		/// </summary>
		/// <remarks>Las transformaciones se hacen del castellano no se ha previsto la transformación
		/// para múltiples idiomas</remarks>
		/// <param name="s">Cadena a la que se le quiere crear el plurar</param>
		/// <returns>La cadena en plural</returns>
		public static String Plural(String s)
		{
			// For example, "Empleado" gives "Empleados"; a null argument gives "s".
			return s + "s";
		}
	}
}
