/*
 * Tests RepositorioSeguridad, Seguridad, Usuario and Incidencia, with each step run in a fresh
 * AppDomain so that the security store is read back from the culture's Seguridad file as a new
 * process would read it. The first access with no file creates an administrator with id 0 and four
 * groups, and writes that file. A later Ejecutar in the same test sees what an earlier one saved,
 * while the base class clears all files between tests. The checks cover authentication, the rules
 * for adding and removing users, change events, permissions by group level, password expiry, the
 * fixed-width user listing and the Seg.txt incident log.
 */
using System;
using System.Globalization;
using System.IO;
using GlobalesNS;
using SeguridadNS;
using Xunit;

namespace SecurityTests
{
	public class SeguridadTests : Aislado
	{
		/// <summary>
		/// The count is kept in the domain where the handler is attached, so it starts at zero in
		/// each Ejecutar call.
		/// </summary>
		private static int avisos;

		[Theory]
		[InlineData("es-ES", "Seguridad.xml", "Administrador", "Administradores")]
		[InlineData("en-US", "Seguridad_en.xml", "Administrator", "Administrators")]
		[InlineData("ca-ES", "Seguridad_ca.xml", "Administrador", "Administradors")]
		public void PrimerUsoCreaAdministradorYGruposQueSeReleen(String cultura, String fichero, String alias, String grupo)
		{
			// The theory's values reach the lambda through Datos: [0] is the file name, [1] the
			// administrator's alias and [2] the name of group 0.
			Ejecutar(cultura, () =>
			{
				Usuario admin = RepositorioSeguridad.Autenticar(Datos[1], "admin");
				Assert.Equal(0, admin.IdUsuario);
				Assert.Null(RepositorioSeguridad.Autenticar(Datos[1], "otra"));
				Assert.Single(RepositorioSeguridad.Usuarios);
				Assert.Equal(4, RepositorioSeguridad.Grupos.Count);
				Assert.Equal(Datos[2], RepositorioSeguridad.GrupoPorId(0).Nombre);
				Assert.True(File.Exists(RutaFichero(Datos[0])));
				// The value is set here so that the second run can confirm it was saved to the
				// file.
				RepositorioSeguridad.CambiarCaducidadContraseñas(30);
			}, fichero, alias, grupo);
			// The second run reads the file the first run wrote. The expiry is still 30, the
			// administrator still signs in, and group 3 has NivelSupervisor and a two-line
			// description.
			Ejecutar(cultura, () =>
			{
				Assert.Equal(30, RepositorioSeguridad.CaducidadContraseñasActual());
				Assert.NotNull(RepositorioSeguridad.Autenticar(Datos[1], "admin"));
				GrupoUsuarios supervisores = RepositorioSeguridad.GrupoPorId(3);
				Assert.Equal(NivelesPrivilegios.NivelSupervisor, supervisores.NivelPrivilegios);
				Assert.Equal(2, supervisores.Descripcion.Length);
			}, fichero, alias, grupo);
		}

		[Fact]
		public void GrupoManipuladoRestableceLosGrupos()
		{
			Ejecutar("es-ES", () => Assert.NotEmpty(RepositorioSeguridad.Usuarios));
			String fichero = RutaFichero("Seguridad.xml");
			// After group 3's level is edited in the saved file, the next load still has four
			// groups, with group 3 back at NivelSupervisor.
			File.WriteAllText(fichero, File.ReadAllText(fichero).Replace("NivelSupervisor", "NivelAdministrativo"));
			Ejecutar("es-ES", () =>
			{
				Assert.Equal(4, RepositorioSeguridad.Grupos.Count);
				Assert.Equal(NivelesPrivilegios.NivelSupervisor, RepositorioSeguridad.GrupoPorId(3).NivelPrivilegios);
			});
		}

		[Fact]
		public void UsuarioActualTrasAutenticarYConOtroModo()
		{
			Ejecutar("es-ES", () =>
			{
				Usuario ana = new Usuario(0, "ana", "Ana López", "Contable", "", 2);
				Usuario luis = new Usuario(0, "luis", "Luis Pérez", "Jefe", "", 1);
				Assert.NotEmpty(RepositorioSeguridad.Usuarios);
				// Ids are handed out in order after the administrator's 0, so the first user added
				// gets 1 and the second gets 2. Deleting the first leaves the second with id 2.
				RepositorioSeguridad.AgregarUsuario(luis, "clave");
				RepositorioSeguridad.AgregarUsuario(ana, "clave");
				RepositorioSeguridad.EliminarUsuario(luis);
				Assert.Same(ana, RepositorioSeguridad.Autenticar("ana", "clave"));
				Assert.Null(RepositorioSeguridad.Autenticar("ana", "admin"));
				RepositorioSeguridad.CambiarUsuarioActual(ana);
				Assert.Same(ana, Seguridad.UsuarioActual());
				Assert.Same(ana, RepositorioSeguridad.UsuarioActual());
				RepositorioSeguridad.DesactivarUsuario(ana);
				// After deactivation the same alias and password no longer authenticate.
				Assert.Null(RepositorioSeguridad.Autenticar("ana", "clave"));
			});
			// ana (id 2) sigue siendo la actual aunque solo queden dos usuarios
			Ejecutar("es-ES", () => Assert.Equal("ana", RepositorioSeguridad.UsuarioActual().Nombre));
			// With the Version2 configuration in place, the current user is expected to be the one
			// with id 0 and to have user-management permission, and the LOPD level is the file's
			// Alta.
			File.WriteAllText(RutaFichero("Configuracion.xml"), ConfiguradorTests.Version2);
			Ejecutar("es-ES", () =>
			{
				Assert.Equal(0, Seguridad.UsuarioActual().IdUsuario);
				Assert.True(Seguridad.PermisoPara(Privilegios.GestionUsuarios));
				Assert.Equal(NivelesSeguridadLOPD.Alta, Seguridad.NivelSeguridadLOPD);
			});
		}

		[Fact]
		public void AgregarUsuarioRechazaRepetidosYUsaElPrimerIdLibre()
		{
			Ejecutar("es-ES", () =>
			{
				Assert.NotEmpty(RepositorioSeguridad.Usuarios);
				Usuario ana = new Usuario(0, "ana", "Ana López", "Contable", "", 2);
				// AgregarUsuario returns the assigned id and sets it on the object. The stored
				// password is generarClaveCifrada's result, not the text given.
				Assert.Equal(1, RepositorioSeguridad.AgregarUsuario(ana, "clave"));
				Assert.Equal(1, ana.IdUsuario);
				Assert.Equal(ana.generarClaveCifrada("clave"), ana.Clave);
				Assert.NotEqual("clave", ana.Clave);
				RepositorioSeguridad.AgregarUsuario(new Usuario(0, "luis", "Luis Pérez", "Jefe", "", 1), "clave");
				// Each of these four calls repeats an alias, full name or post of an existing user
				// in different letter case, or names group 9, which is not among the four groups.
				// Each is rejected with ExceptionPersonalizada, and the user count stays at 3.
				Assert.Throws<ExceptionPersonalizada>(() => RepositorioSeguridad.AgregarUsuario(new Usuario(0, "ANA", "Otra", "Otro", "", 2), "c"));
				Assert.Throws<ExceptionPersonalizada>(() => RepositorioSeguridad.AgregarUsuario(new Usuario(0, "otra", "ana lópez", "Otro", "", 2), "c"));
				Assert.Throws<ExceptionPersonalizada>(() => RepositorioSeguridad.AgregarUsuario(new Usuario(0, "otra", "Otra", "JEFE", "", 2), "c"));
				Assert.Throws<ExceptionPersonalizada>(() => RepositorioSeguridad.AgregarUsuario(new Usuario(0, "otra", "Otra", "Otro", "", 9), "c"));
				Assert.Equal(3, RepositorioSeguridad.Usuarios.Count);
				RepositorioSeguridad.EliminarUsuario(ana);
				Usuario eva = new Usuario(0, "eva", "Eva Ruiz", "Analista", "", 2);
				RepositorioSeguridad.AgregarUsuario(eva, "clave");
				// The new user takes the freed id 1, so ids are the first free number rather than
				// the highest plus one.
				Assert.Equal(1, eva.IdUsuario);

				// Un fallo al guardar llega a quien llama
				File.Delete(RutaFichero("Seguridad.xml"));
				// A directory at the file's path makes the save fail. It is removed in finally
				// because Limpiar's File.Delete cannot delete a directory.
				Directory.CreateDirectory(RutaFichero("Seguridad.xml"));
				try
				{
					Assert.ThrowsAny<Exception>(() => RepositorioSeguridad.AgregarUsuario(new Usuario(0, "leo", "Leo Gil", "Otro", "", 2), "c"));
				}
				finally
				{
					Directory.Delete(RutaFichero("Seguridad.xml"));
				}
			});
		}

		[Fact]
		public void CambiosDeUsuariosYGruposSeGuardanYAvisan()
		{
			Ejecutar("es-ES", () =>
			{
				// Each of the twelve changes below raises the event once: three adds, one modify,
				// one password change, two deactivations, one activation, one group change, one
				// delete, one added group and one expiry change.
				RepositorioSeguridad.eventoCambioListaUsuarios += (s, e) => avisos++;
				Assert.NotEmpty(RepositorioSeguridad.Usuarios);
				Usuario ana = new Usuario(0, "ana", "Ana López", "Contable", "Primera\r\nSegunda", 2);
				Usuario luis = new Usuario(0, "luis", "Luis Pérez", "Jefe", "", 1);
				Usuario eva = new Usuario(0, "eva", "Eva Ruiz", "Analista", "", 2);
				RepositorioSeguridad.AgregarUsuario(ana, "clave");
				RepositorioSeguridad.AgregarUsuario(luis, "clave");
				RepositorioSeguridad.AgregarUsuario(eva, "clave");
				luis.Nombre = "luisito";
				RepositorioSeguridad.ModificarUsuario(luis, "nueva");
				// The reload expects Fecha to be today's date, so the value assigned here is not
				// the one that is saved.
				luis.Fecha = "01-01-2020";
				RepositorioSeguridad.ModificarClaveUsuario(luis, "otra");
				RepositorioSeguridad.DesactivarUsuario(ana);
				RepositorioSeguridad.DesactivarUsuario(eva);
				RepositorioSeguridad.ActivarUsuario(eva);
				RepositorioSeguridad.CambiarGrupo(eva, RepositorioSeguridad.GrupoPorId(3));
				RepositorioSeguridad.EliminarUsuario(ana);
				// A description containing "\r\n" is read back as the two lines "Solo" and
				// "consulta".
				RepositorioSeguridad.AgregarGrupo(new GrupoUsuarios(4, "Invitados", "Solo\r\nconsulta", NivelesPrivilegios.NivelSupervisor));
				RepositorioSeguridad.CambiarCaducidadContraseñas(45);
				Assert.Equal(12, avisos);
			});
			Ejecutar("es-ES", () =>
			{
				// The repeat checks ignore letter case and look only at users still present. The
				// deleted user's alias, full name and post no longer count as repeated.
				Assert.True(RepositorioSeguridad.NombreRepetido("LUISITO"));
				Assert.Equal(3, RepositorioSeguridad.Usuarios.Count);
				Assert.Null(RepositorioSeguridad.UsuarioPorNombre("ana"));
				Usuario luis = RepositorioSeguridad.UsuarioPorId(2);
				Assert.Same(luis, RepositorioSeguridad.Autenticar("luisito", "otra"));
				Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), luis.Fecha);
				Usuario eva = RepositorioSeguridad.UsuarioPorNombre("eva");
				Assert.True(eva.Activo);
				Assert.Equal(3, eva.Grupo().IdGrupo);
				Assert.Same(eva, RepositorioSeguridad.UsuarioPorNombreCompleto("Eva Ruiz"));
				GrupoUsuarios invitados = RepositorioSeguridad.GrupoPorNombre("Invitados");
				Assert.Equal(new[] { "Solo", "consulta" }, Array.ConvertAll(invitados.Descripcion, l => l.Contenido));
				Assert.Same(invitados, RepositorioSeguridad.GrupoPorId(4));
				Assert.Equal(45, RepositorioSeguridad.CaducidadContraseñasActual());
				Assert.True(RepositorioSeguridad.NombreCompletoRepetido("luis pérez"));
				Assert.True(RepositorioSeguridad.PuestoRepetido("analista"));
				Assert.False(RepositorioSeguridad.NombreRepetido("ana"));
				Assert.False(RepositorioSeguridad.NombreCompletoRepetido("Ana López"));
				Assert.False(RepositorioSeguridad.PuestoRepetido("Contable"));
			});
		}

		[Fact]
		public void PermisosSegunElNivelDelGrupo()
		{
			Ejecutar("es-ES", () =>
			{
				// Ver y editar datos empresariales, ver y editar datos personales, usuarios
				String[] esperado = { "11111", "11110", "11000", "10100" };
				Usuario u = new Usuario(0, "prueba", "Prueba", "Prueba", "", 1);
				Assert.NotEmpty(RepositorioSeguridad.Usuarios);
				RepositorioSeguridad.AgregarUsuario(u, "clave");
				RepositorioSeguridad.CambiarUsuarioActual(u);
				// The expected string is picked by esperado[g.IdGrupo], so this relies on the
				// group ids being 0 to 3.
				foreach (GrupoUsuarios g in RepositorioSeguridad.Grupos)
				{
					RepositorioSeguridad.CambiarGrupo(u, g);
					Assert.Equal(g.NivelPrivilegios, Seguridad.NivelPrivilegiosUsuarioActual());
					String permisos = ""
						+ (Seguridad.PermisoPara(TipoDatoPrivilegios.DatosEmpresariales, TipoAccionPrivilegios.Ver) ? "1" : "0")
						+ (Seguridad.PermisoPara(TipoDatoPrivilegios.DatosEmpresariales, TipoAccionPrivilegios.Editar) ? "1" : "0")
						+ (Seguridad.PermisoPara(TipoDatoPrivilegios.DatosPersonales, TipoAccionPrivilegios.Ver) ? "1" : "0")
						+ (Seguridad.PermisoPara(TipoDatoPrivilegios.DatosPersonales, TipoAccionPrivilegios.Editar) ? "1" : "0")
						+ (Seguridad.PermisoPara(TipoDatoPrivilegios.Usuarios, TipoAccionPrivilegios.Ver) ? "1" : "0");
					Assert.Equal(esperado[g.IdGrupo], permisos);
					// SinTipoDato and SinPrivilegios are permitted at every group level.
					Assert.True(Seguridad.PermisoPara(TipoDatoPrivilegios.SinTipoDato, TipoAccionPrivilegios.Editar));
					Assert.True(Seguridad.PermisoPara(Privilegios.SinPrivilegios));
				}
				// With no Configuracion.xml, the LOPD level defaults to Media.
				Assert.Equal(NivelesSeguridadLOPD.Media, Seguridad.NivelSeguridadLOPD);
			});
		}

		[Fact]
		public void CaducidadDeLaContraseña()
		{
			// No AppDomain is needed here, since only the user's dd-MM-yyyy date is used.
			// FechaCaducidad is three months after Fecha, so a date long past is expired and
			// today's date is not.
			Usuario u = new Usuario { Fecha = "15-01-2020" };
			Assert.Equal(new DateTime(2020, 4, 15), u.FechaCaducidad);
			Assert.True(u.ContraCaducada());
			u.Fecha = DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
			Assert.Equal(DateTime.Today.AddMonths(3), u.FechaCaducidad);
			Assert.False(u.ContraCaducada());
		}

		[Fact]
		public void ListadoDeUsuarios()
		{
			Ejecutar("es-ES", () =>
			{
				Assert.NotEmpty(RepositorioSeguridad.Usuarios);
				// Overlong values are cut to fit their columns with "...": the 37 first characters
				// of the name plus "..." fill 40 columns, and the 27 first characters of the post
				// plus "..." fill 30.
				Usuario u = new Usuario(0, "ana", "Ana María de los Ángeles López de la Fuente", "Responsable de administración y finanzas", "", 2);
				RepositorioSeguridad.AgregarUsuario(new Usuario(0, "leo", "Leo Gil", null, "", 2), "clave");
				RepositorioSeguridad.AgregarUsuario(u, "clave");
				RepositorioSeguridad.DesactivarUsuario(u);
				Assert.False(RepositorioSeguridad.PuestoRepetido("Jefe"));
				String[] lineas = Usuario.LeerFicheroUsuarios();
				// The listing has a header, the administrator with the default full-name
				// placeholder, and the two added users, giving 4 lines.
				Assert.Equal(4, lineas.Length);
				Assert.StartsWith("ALIAS                NOMBRE COMPLETO", lineas[0]);
				Assert.StartsWith("Administrador        [Introduzca su nombre y apellidos]", lineas[1]);
				Assert.StartsWith(String.Format("{0,-20} {1,-40} {2,-30} ACTIVADO", "leo", "Leo Gil", ""), lineas[2]);
				// The columns are alias 20, name 40, post 30, status 12 and expiry date 10, each
				// separated by one space.
				Assert.Equal(String.Format("{0,-20} {1,-40} {2,-30} {3,-12} {4,-10}", "ana",
					"Ana María de los Ángeles López de la ...", "Responsable de administraci...", "DESACTIVADO",
					u.FechaCaducidad.ToShortDateString()), lineas[3]);
			});
		}

		[Fact]
		public void RegistroDeIncidencias()
		{
			Ejecutar("es-ES", () =>
			{
				// Limpiar has removed Seg.txt, so the log starts empty.
				Assert.Empty(Incidencia.LeerFicheroSeguridad());
				Incidencia asignacion = new Incidencia("EMPRESA UNO", TipoIncidencia.MODIFICARASIGNACION, "puesto 7");
				Incidencia.ReportarIncidencia(asignacion);
				Incidencia.ReportarIncidencia(new Incidencia("EMPRESA DOS", TipoIncidencia.NUEVOEMPLEADO, "empleado 3"));
				// A line appended by hand in the same fixed-width layout is parsed like those
				// ReportarIncidencia writes, and its type text is mapped back to
				// RESTAURARBASEDATOS.
				File.AppendAllText("Seg.txt", String.Format("{0,-30} {1,-40} {2,-10} {3,-8} {4,-40} {5}\n",
					"EMPRESA TRES", "Restauración de Base de datos", "24-12-2026", "15:42:10", "Otra Persona", "copia"));

				// LeerFicheroSeguridad includes the header line, so it returns 4 lines, while
				// LeerIncidenciasFicheroSeguridad returns only the 3 incidents.
				String[] lineas = Incidencia.LeerFicheroSeguridad();
				Assert.Equal(4, lineas.Length);
				Assert.StartsWith("EMPRESA                        TIPO INCIDENCIA", lineas[0]);
				Incidencia[] leidas = Incidencia.LeerIncidenciasFicheroSeguridad();
				Assert.Equal(3, leidas.Length);
				Assert.Equal("EMPRESA UNO", leidas[0].CodigoEmpresa);
				Assert.Equal(TipoIncidencia.MODIFICARASIGNACION, leidas[0].GetTipoIncidencia());
				Assert.Equal(asignacion.TextoFecha, leidas[0].TextoFecha);
				Assert.Equal(asignacion.TextoHora, leidas[0].TextoHora);
				Assert.Equal(asignacion.GetFecha().Hour, Int32.Parse(asignacion.TextoHora.Substring(0, 2)));
				Assert.Equal("[Introduzca su nombre y apellidos]", leidas[0].NombreYApellidosUsuario);
				Assert.Equal("puesto 7", leidas[0].Datos);
				Assert.Equal(TipoIncidencia.NUEVOEMPLEADO, leidas[1].GetTipoIncidencia());
				Assert.Equal(TipoIncidencia.RESTAURARBASEDATOS, leidas[2].GetTipoIncidencia());
				Assert.Equal("24-12-2026", leidas[2].TextoFecha);
				Assert.Equal("15:42:10", leidas[2].TextoHora);
				Assert.Equal("Otra Persona", leidas[2].NombreYApellidosUsuario);
				Assert.Equal("copia", leidas[2].Datos);

				// The log is replaced by 64001 characters of filler. After one more report,
				// exactly one incident is expected to be read back.
				File.WriteAllText("Seg.txt", new String('x', 64001));
				Incidencia.ReportarIncidencia(asignacion);
				Assert.Single(Incidencia.LeerIncidenciasFicheroSeguridad());
			});
			// Un proceso nuevo lee el registro antes de cualquier otra consulta
			Ejecutar("es-ES", () => Assert.Single(Incidencia.LeerIncidenciasFicheroSeguridad()));
		}
	}
}
