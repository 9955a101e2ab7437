/*
 * Example program: uses the three libraries as the application would. It prints the
 * configuration and the module catalogue, signs in with the alias and password given on the
 * command line, and then prints the user listing, the current user's privileges and the incident
 * log after reporting one incident.
 */
using System;
using System.Text;
using ConfiguradorNS;
using GlobalesNS;
using SeguridadNS;

namespace Ejemplo
{
	public class Program
	{
		public static int Main(String[] args)
		{
			// Exactly two arguments are required, the alias and then the password. Any other count
			// prints the usage line and returns 2, which is kept apart from the 1 returned for a
			// failed sign-in.
			if (args.Length != 2)
			{
				Console.WriteLine("Uso: Ejemplo.exe alias clave");
				return 2;
			}

			// Passing false gives UTF-8 output without a byte-order mark, so accented text such as
			// "Autenticación" is written as UTF-8.
			Console.OutputEncoding = new UTF8Encoding(false);
			General general = Configurador.Configuracion.General;
			Console.WriteLine("Autenticación: " + general.Autenticacion);
			Console.WriteLine("Nivel de seguridad LOPD: " + Seguridad.NivelSeguridadLOPD);
			Console.WriteLine("Carpeta de empresas: " + general.RutaEmpresas);

			Console.WriteLine();
			// Each module's name is followed by the functions that Funcion.Funciones returns for
			// it, each indented by two spaces.
			foreach (Modulo m in Modulo.Modulos)
			{
				Console.WriteLine(m.GetNombre());
				foreach (Funcion f in Funcion.Funciones(m))
				{
					Console.WriteLine("  " + f.GetNombre());
				}
			}

			Console.WriteLine();
			Usuario usuario = RepositorioSeguridad.Autenticar(args[0], args[1]);
			// Autenticar gives null when the alias and password do not match. The program then
			// returns 1 before any user is made current.
			if (usuario == null)
			{
				Console.WriteLine("Acceso denegado a " + args[0]);
				return 1;
			}
			// This must come before the lines that follow, because Seguridad.UsuarioActual and
			// every PermisoPara check answer for the user made current here.
			RepositorioSeguridad.CambiarUsuarioActual(usuario);
			Console.WriteLine("Usuario actual: " + Seguridad.UsuarioActual().Nombre + " (" + usuario.Grupo().Nombre + ")");

			Console.WriteLine();
			foreach (String linea in Usuario.LeerFicheroUsuarios())
			{
				Console.WriteLine(linea);
			}

			Console.WriteLine();
			Console.WriteLine("Ver datos empresariales: " + Seguridad.PermisoPara(TipoDatoPrivilegios.DatosEmpresariales, TipoAccionPrivilegios.Ver));
			Console.WriteLine("Editar datos empresariales: " + Seguridad.PermisoPara(TipoDatoPrivilegios.DatosEmpresariales, TipoAccionPrivilegios.Editar));
			Console.WriteLine("Ver datos personales: " + Seguridad.PermisoPara(TipoDatoPrivilegios.DatosPersonales, TipoAccionPrivilegios.Ver));
			Console.WriteLine("Editar datos personales: " + Seguridad.PermisoPara(TipoDatoPrivilegios.DatosPersonales, TipoAccionPrivilegios.Editar));
			Console.WriteLine("Gestionar usuarios: " + Seguridad.PermisoPara(Privilegios.GestionUsuarios));

			Console.WriteLine();
			// The incident is reported before the log is read back, so this run's entry is part of
			// the listing.
			Incidencia.ReportarIncidencia(new Incidencia("EMPRESA EJEMPLO", TipoIncidencia.GUARDARBASEDATOS, "Copia de seguridad"));
			foreach (Incidencia i in Incidencia.LeerIncidenciasFicheroSeguridad())
			{
				// Each incident is one line, with its fields joined by " | ".
				Console.WriteLine(i.CodigoEmpresa + " | " + i.TextoTipoIncidencia + " | " + i.TextoFecha + " " + i.TextoHora
					+ " | " + i.NombreYApellidosUsuario + " | " + i.Datos);
			}
			return 0;
		}
	}
}
