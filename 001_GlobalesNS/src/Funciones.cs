/*
 * Keeps one application-wide IMenuGeneral, the object that handles the exit, about,
 * personalization and configuration menu actions; a window sets it and other code reads it.
 */
using System.Windows.Forms;
using GlobalesNS;


namespace GlobalesNS
{
	public interface IMenuGeneral
	{
		void FuncionMenuSalir();
		void FuncionMenuAcercaDe();
		void FuncionMenuAbrirFormularioPersonalizador();
		void FuncionMenuAbrirFormularioConfigurador();
	}

	public class FuncionesMenu
	{
		private static IMenuGeneral menuGeneral;


		public static IMenuGeneral MenuGeneral
		{
			get
			{
				// Reading it before it has been set shows a message box and still returns null.
				if (menuGeneral == null)
				{
					CuadroMensajeBasico.Mostrar("La ventana debe establecerse previamente como objeto MenuGeneral");
				}

				return menuGeneral;
			}

			set
			{
				menuGeneral = value;
			}
		}



	}
}
