using System;
using System.IO;
using GlobalesNS;
using SeguridadNS;
using Xunit;

namespace SecurityTests
{
	public class SeguridadTests : Aislado
	{
		[Fact]
		public void PrimerUsoCreaAdministradorQueSeAutentica()
		{
			Ejecutar("es-ES", () =>
			{
				Usuario admin = RepositorioSeguridad.Autenticar("Administrador", "admin");
				Assert.NotNull(admin);
				Assert.Equal(0, admin.IdUsuario);
				Assert.Null(RepositorioSeguridad.Autenticar("Administrador", "otra"));
			});
		}
	}
}
