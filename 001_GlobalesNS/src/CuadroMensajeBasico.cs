/*
 * A basic message box: shows a text to the user in a Windows Forms message box and waits until
 * it is closed.
 */
using System;
using System.Windows.Forms;

namespace GlobalesNS
{
	/// <summary>
	/// Cuadro de mensaje básico de la aplicación
	/// </summary>
	public class CuadroMensajeBasico
	{
		/// <summary>
		/// Muestra el texto en un cuadro de mensaje.
		/// </summary>
		/// <param name="texto">Texto del mensaje</param>
		public static void Mostrar(String texto)
		{
			MessageBox.Show(texto);
		}
	}
}
