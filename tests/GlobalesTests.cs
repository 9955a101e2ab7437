/*
 * Tests the GlobalesNS helpers in the test's own AppDomain: the module and function catalogues,
 * translation by culture, the message box, the warning exception, the menu holder and a few small
 * utilities. Several calls are expected to show a message box instead of throwing. CerrarMensajes
 * runs such calls with a Windows Forms timer that closes the open forms and counts them, so a test
 * neither blocks nor loses track of how many boxes appeared. Cultura changes only the thread's UI
 * culture, and the translated names follow it.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GlobalesNS;
using Xunit;

namespace SecurityTests
{
	public class GlobalesTests
	{
		private static void Cultura(String nombre)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(nombre);
		}

		/// <summary>
		/// This implementation does nothing. It serves only to check which instance
		/// FuncionesMenu.MenuGeneral returns.
		/// </summary>
		private class Menu : IMenuGeneral
		{
			public void FuncionMenuSalir() { }
			public void FuncionMenuAcercaDe() { }
			public void FuncionMenuAbrirFormularioPersonalizador() { }
			public void FuncionMenuAbrirFormularioConfigurador() { }
		}

		/// <summary>
		/// Runs accion and closes each message box that it opens; returns how many were closed.
		/// </summary>
		private static int CerrarMensajes(Action accion)
		{
			int cerrados = 0;
			using (System.Windows.Forms.Timer reloj = new System.Windows.Forms.Timer { Interval = 100 })
			{
				reloj.Tick += (s, e) =>
				{
					// The loop runs backwards because a closed form leaves Application.OpenForms.
					// The timer still ticks while a modal message box is open, because the box
					// runs its own message loop.
					for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
					{
						Application.OpenForms[i].Close();
						cerrados++;
					}
				};
				// The timer is started before accion, so a box that accion opens is closed within
				// about 100 ms. Leaving the using block disposes the timer and stops further
				// ticks.
				reloj.Start();
				accion();
			}
			// The result is, for example, 1 when accion showed one box and 0 when it showed none.
			return cerrados;
		}

		[Fact]
		public void MostrarAbreUnCuadroDeMensaje()
		{
			Assert.Equal(1, CerrarMensajes(() => CuadroMensajeBasico.Mostrar("Hola")));
		}

		[Fact]
		public void CatalogoDeModulos()
		{
			Cultura("es-ES");
			Assert.Equal(1, Modulo.Count);
			Assert.Equal(new[] { "SEGURIDAD" }, Modulo.Codigos());
			Assert.Equal(new[] { "Seguridad" }, Modulo.Nombres());
			Modulo m = Modulo.Modulos[0];
			Assert.Same(m, Modulo.PorCodigo("SEGURIDAD"));
			Assert.Same(m, Modulo.PorNombre("Seguridad"));
			Assert.Equal("Usuarios, grupos, privilegios y protección de datos", m.GetTip());
			Assert.Equal(31, m.GetNivelPrivilegiosMinimo());
			// Switching the culture changes the name returned without reloading anything: the same
			// Modulo instance is also found by its English name.
			Cultura("en-US");
			Assert.Equal("Security", m.GetNombre());
			Assert.Same(m, Modulo.PorNombre("Security"));
		}

		[Fact]
		public void ModuloDesconocidoMuestraMensajeYDaNull()
		{
			Cultura("es-ES");
			Modulo m = Modulo.Modulos[0];
			// An unknown code or name shows one message box and gives null instead of throwing. m
			// is set to a real module beforehand, so a null result proves that the assignment
			// happened.
			Assert.Equal(1, CerrarMensajes(() => m = Modulo.PorCodigo("NOEXISTE")));
			Assert.Null(m);
			m = Modulo.Modulos[0];
			Assert.Equal(1, CerrarMensajes(() => m = Modulo.PorNombre("No existe")));
			Assert.Null(m);
		}

		[Fact]
		public void ArbolDeFunciones()
		{
			Cultura("es-ES");
			Modulo m = Modulo.PorCodigo("SEGURIDAD");
			Funcion[] funciones = Funcion.Funciones(m);
			// The tree has SEGURIDAD as root with USUARIOS and LOPD as children. A leaf's
			// FuncionesHija is null, not an empty array.
			Assert.Equal(new[] { "SEGURIDAD", "USUARIOS", "LOPD" }, Array.ConvertAll(funciones, f => f.codigo));
			Assert.Equal(3, Funcion.Count);
			Assert.Equal(new[] { "SEGURIDAD", "USUARIOS", "LOPD" }, Funcion.Codigos());
			Assert.Equal(new[] { "Seguridad", "Usuarios", "Protección de datos (LOPD)" }, Funcion.Nombres());
			Funcion raiz = funciones[0];
			Assert.True(raiz.EsRaiz);
			Assert.Same(m, raiz.ModuloRaiz);
			Assert.Equal(new[] { Funcion.PorCodigo("USUARIOS"), Funcion.PorCodigo("LOPD") }, raiz.FuncionesHija);
			Assert.Same(funciones[1], raiz.FuncionesHija[0]);
			Assert.Null(funciones[1].FuncionesHija);
			Assert.Same(funciones[2], Funcion.PorNombre("Protección de datos (LOPD)"));
			Assert.Equal("Alta, modificación y baja de usuarios y grupos", funciones[1].GetTip());
			// ToString returns the code and the name separated by "\n".
			Assert.Equal("USUARIOS\nUsuarios", funciones[1].ToString());

			// Sin Funciones.xml el catálogo de funciones queda vacío
			String fichero = Aislado.RutaFichero("Funciones.xml");
			// Funciones.xml is moved aside and the check runs in a fresh AppDomain because this
			// domain has already loaded the catalogue. The finally block puts the file back for
			// later tests.
			System.IO.File.Move(fichero, fichero + ".aparte");
			try
			{
				Aislado.Ejecutar("es-ES", () =>
				{
					Assert.Equal(0, Funcion.Count);
					Assert.Empty(Funcion.Funciones(Modulo.Modulos[0]));
				});
			}
			finally
			{
				System.IO.File.Move(fichero + ".aparte", fichero);
			}
		}

		[Fact]
		public void TraduceSegunLaCultura()
		{
			Cultura("es-ES");
			Assert.Equal("Usuarios", Traductor.Traducir("NOMBREFUNCIONUSUARIOS"));
			// The suffixes are "" for Spanish, "_en" for English and "_ca" for Catalan. They match
			// the Seguridad.xml, Seguridad_en.xml and Seguridad_ca.xml files used by
			// SeguridadTests.
			Assert.Equal("", Traductor.Sufijo);
			Assert.Equal(Idiomas.ESPAÑOL, Traductor.IdiomaActivo);
			Cultura("en-US");
			Assert.Equal("Users", Traductor.Traducir("NOMBREFUNCIONUSUARIOS"));
			Assert.Equal("_en", Traductor.Sufijo);
			Assert.Equal(Idiomas.INGLES, Traductor.IdiomaActivo);
			Cultura("ca-ES");
			Assert.Equal("Usuaris", Traductor.Traducir("NOMBREFUNCIONUSUARIOS"));
			Assert.Equal("_ca", Traductor.Sufijo);
			Assert.Equal(Idiomas.CATALAN, Traductor.IdiomaActivo);
		}

		[Fact]
		public void IdiomaNoSoportadoMuestraMensaje()
		{
			// For an unsupported culture, reading Sufijo and reading IdiomaActivo each show one
			// message box. They give null and SINESTABLECER respectively.
			Cultura("fr-FR");
			String sufijo = "";
			Idiomas idioma = Idiomas.ESPAÑOL;
			Assert.Equal(1, CerrarMensajes(() => sufijo = Traductor.Sufijo));
			Assert.Equal(1, CerrarMensajes(() => idioma = Traductor.IdiomaActivo));
			Assert.Null(sufijo);
			Assert.Equal(Idiomas.SINESTABLECER, idioma);
		}

		[Fact]
		public void TraducirControlCambiaElTag()
		{
			Cultura("en-US");
			using (Label etiqueta = new Label { Text = "NOMBREMODULOSEGURIDAD" })
			using (Label vacia = new Label { Text = "" })
			{
				// The control's Text is read as a key and replaced by its translation. An empty
				// Text stays empty.
				Traductor.TraducirControl(etiqueta);
				Traductor.TraducirControl(vacia);
				Assert.Equal("Security", etiqueta.Text);
				Assert.Equal("", vacia.Text);
			}
		}

		[Fact]
		public void AvisoLanzaExcepcion()
		{
			ExceptionPersonalizada e = Assert.Throws<ExceptionPersonalizada>(() => ExceptionPersonalizada.LanzarExcepcionAviso("Aviso"));
			Assert.Equal("Aviso", e.Message);
		}

		[Fact]
		public void MenuGeneralGuardaLaVentana()
		{
			IMenuGeneral leido = new Menu();
			// Before any menu is set, reading MenuGeneral shows one box and gives null. Once a
			// menu is set, it is returned with no box. The finally block resets the static to null
			// for the other tests in this domain.
			Assert.Equal(1, CerrarMensajes(() => leido = FuncionesMenu.MenuGeneral));
			Assert.Null(leido);
			Menu menu = new Menu();
			FuncionesMenu.MenuGeneral = menu;
			try
			{
				Assert.Equal(0, CerrarMensajes(() => leido = FuncionesMenu.MenuGeneral));
				Assert.Same(menu, leido);
			}
			finally
			{
				FuncionesMenu.MenuGeneral = null;
			}
		}

		[Fact]
		public void AyudantesPequeños()
		{
			// Ruta.Actual is the folder of the assembly that holds Modulo, and ExcepcionDiseñador
			// puts "Excepcion de diseñador:" in front of its message.
			Assert.Equal("Empleados", CadenasTexto.Plural("Empleado"));
			Assert.Equal(System.IO.Path.GetDirectoryName(typeof(Modulo).Assembly.Location), Ruta.Actual);
			Assert.Equal("Excepcion de diseñador:fallo", new ExcepcionDiseñador("fallo").Message);
		}
	}
}
