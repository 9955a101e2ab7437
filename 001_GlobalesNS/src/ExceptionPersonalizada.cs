/*
 * A warning exception: LanzarExcepcionAviso throws it with the given text, so the operation that
 * calls it stops there.
 */
using System;

namespace GlobalesNS
{
	/// <summary>
	/// Excepción de aviso lanzada por la aplicación
	/// </summary>
	public class ExceptionPersonalizada : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ExceptionPersonalizada(String m) : base(m)
		{
		}

		/// <summary>
		/// Lanza una excepción de aviso con el texto indicado.
		/// </summary>
		/// <param name="m">Texto del aviso</param>
		public static void LanzarExcepcionAviso(String m)
		{
			throw new ExceptionPersonalizada(m);
		}
	}
}
