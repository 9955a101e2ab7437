/*
 * Seguridad answers permission questions for the signed-in user. It reads the configured
 * data-protection level from the configuration, and it fetches the current user and that user's
 * group from RepositorioSeguridad. PermisoPara turns a data type and action pair into one
 * Privilegios value, then tests it bit by bit against the group's privilege level.
 */
using System;
using ConfiguradorNS;

namespace SeguridadNS
{
	public class ExcepcionSeguridad : Exception
	{
		public ExcepcionSeguridad(string mens) : base(mens)
		{
		}
	}
	public class Seguridad
	{
		public static NivelesSeguridadLOPD NivelSeguridadLOPD {
			get
			{
				Configuracion cnf = Configurador.Configuracion;
				// Enum.Parse throws ArgumentException when the configured text names no
				// NivelesSeguridadLOPD member.
				return (NivelesSeguridadLOPD) Enum.Parse(
					typeof(NivelesSeguridadLOPD), cnf.General.NivelSeguridadLOPD);
			}
		}

		static public Usuario UsuarioActual() {
			return RepositorioSeguridad.UsuarioActual();
		}

		static public NivelesPrivilegios NivelPrivilegiosUsuarioActual()
		{
			return RepositorioSeguridad.UsuarioActual().Grupo().NivelPrivilegios;
		}

		static public bool PermisoPara(Privilegios p)
		{
			if (p == Privilegios.SinPrivilegios)
				return true;

			int np = (int) NivelPrivilegiosUsuarioActual();
			int pp = (int) p;
			// Any shared bit grants access: a level of 6 with a privilege of 2 gives 6 & 2 = 2, so
			// the result is true.
			return (np & pp) > 0;
		}
		static public bool PermisoPara(
			TipoDatoPrivilegios dp, TipoAccionPrivilegios ap)
		{
			// If no branch below matches, p stays SinPrivilegios and access is granted.
			Privilegios p = Privilegios.SinPrivilegios;
			if (dp == TipoDatoPrivilegios.DatosEmpresariales)
			{
				if (ap == TipoAccionPrivilegios.Ver)
				{
					p = Privilegios.VerDatosEmpresariales;
				}
				if (ap == TipoAccionPrivilegios.Editar)
				{
					p = Privilegios.EditarDatosEmpresariales;
				}
			}
			if (dp == TipoDatoPrivilegios.DatosPersonales)
			{
				if (ap == TipoAccionPrivilegios.Ver)
				{
					p = Privilegios.VerDatosPersonales;
				}
				if (ap == TipoAccionPrivilegios.Editar)
				{
					p = Privilegios.EditarDatosPersonales;
				}
			}
			
			// For Usuarios the action is ignored, so both viewing and editing map to
			// GestionUsuarios.
			if (dp == TipoDatoPrivilegios.Usuarios)
			{
				p = Privilegios.GestionUsuarios;
			}
			return PermisoPara(p);
		}
	}
}
