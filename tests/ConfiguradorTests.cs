/*
 * Tests Configurador's loading, saving and path-token translation, with each check run through
 * Aislado.Ejecutar in a fresh AppDomain so that the configuration is read from disk anew. A test
 * that needs a file writes Configuracion.xml beside the libraries before calling Ejecutar, and the
 * base class deletes it before and after. The checks cover the defaults used when the file is
 * missing or malformed, the expansion and contraction of %...% tokens, the change event, failed
 * saves, and the upgrade of a file in the first format to version 2.
 */
using System;
using System.IO;
using System.Xml;
using ConfiguradorNS;
using GlobalesNS;
using Xunit;

namespace SecurityTests
{
	public class ConfiguradorTests : Aislado
	{
		/// <summary>
		/// This is a file in the first format: it has no Version element, and its paths use the
		/// %RUTAAPLICACION% token.
		/// </summary>
		private const String Version1 = "<?xml version=\"1.0\"?>\n<Configuracion xmlns=\"http://www.solravik.com\">\n  <General>\n"
			+ "    <RutaEmpresas>%RUTAAPLICACION%\\Empresas</RutaEmpresas>\n    <RutaPlantillas>%RUTAAPLICACION%\\Plantillas</RutaPlantillas>\n"
			+ "    <RutaBaseCarpetaAyuda>%RUTAAPLICACION%\\Ayuda</RutaBaseCarpetaAyuda>\n    <NivelSeguridadLOPD>Alta</NivelSeguridadLOPD>\n"
			+ "    <Autenticacion>Windows</Autenticacion>\n    <MostrarSplashBienvenida>false</MostrarSplashBienvenida>\n  </General>\n</Configuracion>\n";

		/// <summary>
		/// Version2 is the same file with &lt;Version&gt;2&lt;/Version&gt; inserted before General.
		/// SeguridadTests reuses it as a configuration with Windows authentication and LOPD level
		/// Alta.
		/// </summary>
		internal static readonly String Version2 = Version1.Replace("  <General>", "  <Version>2</Version>\n  <General>");

		/// <summary>
		/// The handler runs inside the new AppDomain, which has its own copy of this static field.
		/// The count therefore starts at zero in every Ejecutar call.
		/// </summary>
		private static int avisos;

		[Fact]
		public void CargaExpandeLasRutas()
		{
			File.WriteAllText(RutaFichero("Configuracion.xml"), Version2);
			Ejecutar("es-ES", () =>
			{
				// The first access loads the file. CargaValoresDefecto being false shows that the
				// file was read rather than replaced by defaults.
				Configuracion c = Configurador.Configuracion;
				Assert.False(Configurador.CargaValoresDefecto);
				// The token expands to Ruta.Actual, so "%RUTAAPLICACION%\Empresas" becomes
				// Ruta.Actual + "\Empresas".
				Assert.Equal(Ruta.Actual + "\\Empresas", c.General.RutaEmpresas);
				Assert.Equal(Ruta.Actual + "\\Ayuda", c.General.RutaBaseCarpetaAyuda);
				Assert.Equal("Windows", c.General.Autenticacion);
				Assert.Equal("Alta", c.General.NivelSeguridadLOPD);
			});
		}

		[Fact]
		public void FicheroAusenteOMalFormadoDaLosValoresPorDefecto()
		{
			// The same checks run twice, once with no file and once with the unparsable text
			// "<Configuracion". Both runs must give the defaults: LOPD level Media, the splash
			// screen shown, and paths under the application folder.
			CrossAppDomainDelegate comprobar = () =>
			{
				Configuracion c = Configurador.Configuracion;
				Assert.True(Configurador.CargaValoresDefecto);
				Assert.StartsWith(Ruta.Actual + "\\", c.General.RutaEmpresas);
				Assert.EndsWith("\\Plantillas", c.General.RutaPlantillas);
				Assert.Equal("Media", c.General.NivelSeguridadLOPD);
				Assert.True(c.General.MostrarSplashBienvenida);
				// El fichero leído no queda abierto: se puede guardar encima
				Configurador.Configuracion = c;
			};
			Ejecutar("es-ES", comprobar);
			File.WriteAllText(RutaFichero("Configuracion.xml"), "<Configuracion");
			Ejecutar("es-ES", comprobar);
		}

		[Fact]
		public void GuardarContraeLasRutasYAvisa()
		{
			Ejecutar("es-ES", () =>
			{
				Configurador.eventoCambioConfiguracion += (s, e) => avisos++;
				String empresas = Ruta.Actual + "\\Empresas";
				// A single assignment both writes the file and raises the change event once.
				Configurador.Configuracion = new Configuracion(empresas, Ruta.Actual + "\\Plantillas", Ruta.Actual + "\\Ayuda", "Baja", "Windows", false);
				Assert.Equal(1, avisos);
				Assert.Equal(empresas, Configurador.Configuracion.General.RutaEmpresas);

				XmlDocument fichero = new XmlDocument();
				fichero.Load(RutaFichero("Configuracion.xml"));
				// The file stores the path in contracted form, starting with a % token, while the
				// loaded object keeps it expanded.
				String guardada = fichero.DocumentElement["General"]["RutaEmpresas"].InnerText;
				Assert.Equal(TraductorRuta.ContraerRutaConfiguracion(empresas), guardada);
				Assert.StartsWith("%", guardada);
				Assert.Equal("Baja", fichero.DocumentElement["General"]["NivelSeguridadLOPD"].InnerText);

				byte[] antes = File.ReadAllBytes(RutaFichero("Configuracion.xml"));
				// Assigning null leaves the file byte-for-byte unchanged and raises no event.
				Configurador.Configuracion = null;
				Assert.Equal(antes, File.ReadAllBytes(RutaFichero("Configuracion.xml")));
				Assert.Equal(1, avisos);

				// Un fallo al guardar llega a quien asigna, sin aviso de cambio
				File.Delete(RutaFichero("Configuracion.xml"));
				// A directory with the file's name makes the write fail. It is removed in finally
				// because Limpiar's File.Delete cannot delete a directory.
				Directory.CreateDirectory(RutaFichero("Configuracion.xml"));
				try
				{
					Assert.ThrowsAny<Exception>(() => Configurador.Configuracion = Configurador.Configuracion);
				}
				finally
				{
					Directory.Delete(RutaFichero("Configuracion.xml"));
				}
				// After the failed save the event count stays at 1, and the configuration in
				// memory keeps its earlier paths.
				Assert.Equal(1, avisos);
				Assert.Equal(empresas, Configurador.Configuracion.General.RutaEmpresas);
			});
		}

		[Fact]
		public void ActualizaUnFicheroDelPrimerFormato()
		{
			// Loading the first format rewrites the file as version 2 and adds an empty Empleados
			// element.
			File.WriteAllText(RutaFichero("Configuracion.xml"), Version1);
			Ejecutar("es-ES", () =>
			{
				Assert.Equal("2", Configurador.Configuracion.Version);
				XmlDocument fichero = new XmlDocument();
				fichero.Load(RutaFichero("Configuracion.xml"));
				Assert.Equal("2", fichero.DocumentElement["Version"].InnerText);
				Assert.Equal("", fichero.DocumentElement["Empleados"].InnerXml);
			});
			File.WriteAllText(RutaFichero("Configuracion.xml"), Version2);
			Ejecutar("es-ES", () => Assert.Equal("2", Configurador.Configuracion.Version));
			// A file already at version 2 is loaded without being rewritten, so its text stays
			// exactly as it was written.
			Assert.Equal(Version2, File.ReadAllText(RutaFichero("Configuracion.xml")));
		}

		[Fact]
		public void TraduceLosTokensDeRuta()
		{
			File.WriteAllText(RutaFichero("Configuracion.xml"), Version2);
			Ejecutar("es-ES", () =>
			{
				String misDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				Assert.Equal(Ruta.Actual + "\\Datos", TraductorRuta.ExpandirRutaConfiguracion("%RUTAAPLICACION%\\Datos"));
				Assert.Equal(misDocs + "\\Datos", TraductorRuta.ExpandirRutaConfiguracion("%MISDOCS%\\Datos"));
				Assert.Equal("%MISDOCS%\\Datos", TraductorRuta.ContraerRutaConfiguracion(misDocs + "\\Datos"));
				// This check runs only when the application folder is not under My Documents.
				// Otherwise the path also starts with the %MISDOCS% folder, and the test asserts
				// no form for it.
				if (!Ruta.Actual.StartsWith(misDocs))
				{
					Assert.Equal("%RUTAAPLICACION%\\Datos", TraductorRuta.ContraerRutaConfiguracion(Ruta.Actual + "\\Datos"));
				}
				// A path that starts with no known folder passes through expansion and contraction
				// unchanged.
				Assert.Equal("/otra/ruta", TraductorRuta.ExpandirRutaConfiguracion("/otra/ruta"));
				Assert.Equal("/otra/ruta", TraductorRuta.ContraerRutaConfiguracion("/otra/ruta"));

				// %RUTAEMPRESAS% and %RUTAPLANTILLAS% map to the loaded Version2 values, which are
				// Ruta.Actual + "\Empresas" and Ruta.Actual + "\Plantillas".
				Assert.Equal(Ruta.Actual + "\\Empresas\\E1", TraductorRuta.ExpandirRutaEmpresas("%RUTAEMPRESAS%\\E1"));
				Assert.Equal(Ruta.Actual + "\\Plantillas\\P1", TraductorRuta.ExpandirRutaEmpresas("%RUTAPLANTILLAS%\\P1"));
				Assert.Equal("%RUTAEMPRESAS%\\E1", TraductorRuta.ContraerRutaEmpresas(Ruta.Actual + "\\Empresas\\E1"));
				Assert.Equal("%RUTAPLANTILLAS%\\P1", TraductorRuta.ContraerRutaEmpresas(Ruta.Actual + "\\Plantillas\\P1"));
				Assert.Equal("/otra/ruta", TraductorRuta.ExpandirRutaEmpresas("/otra/ruta"));
				Assert.Equal("/otra/ruta", TraductorRuta.ContraerRutaEmpresas("/otra/ruta"));
			});
		}
	}
}
