/*
 * Gathers declarations shared across the application. These are the event delegate signatures for
 * changes to configuration, company, groups, users and personalization, and for record
 * manipulation. There is also a designer exception, static holders for the current module and
 * function, and enumerations for exception classification, languages, comparison operators and
 * command types. Apart from the message prefix of ExcepcionDiseñador, none of these types carries
 * behaviour. EstadoAplicacion is plain static state that any code may read or overwrite.
 */
using System;
using GlobalesNS;
using System.Windows.Forms;

namespace GlobalesNS
{
	/// <summary>
	/// The change delegates all have the standard handler shape: a sender plus EventArgs.
	/// </summary>
	public delegate void CambioConfiguracion(Object sender, EventArgs e);

	public delegate void CambioEmpresa(Object sender, EventArgs e);

	public delegate void CambioListaGrupos(Object sender, EventArgs e);

	public delegate void CambioListaUsuarios(Object sender, EventArgs e);

	public delegate void CambioPersonalizacion(Object sender, EventArgs e);

	/// <summary>
	/// Eventos:
	/// 1 Nuevo
	/// 2 Modificar
	/// 3 Consultar
	/// 4 Borrar
	/// </summary>
	public delegate void ManipulacionRegistro(Object sender, Int32 id, Type tipoRegistro, TipoComando comando, System.Drawing.Point pos);

	/// <summary>
	/// Diseñador genera la excepción
	/// </summary>
	public class ExcepcionDiseñador : Exception
	{

		/// <summary>
		/// Constructor
		/// </summary>
		public ExcepcionDiseñador(String m) : base("Excepcion de diseñador:" + m)
		{
		}
	}

	///<summary>
	///Guarda las variables de la aplicación que el movimiento del interfaz gráfico cambia.
	///Como nota adicional hay que decir que el siguiente estado de la aplicación se indica con el mensaje de "estado"
	///</summary>
	/// <remarks>
	///Se puede hacer un mensaje de estar para indicar el estado en el que se encuentra la aplicación.
	///</remarks>
	public class EstadoAplicacion
	{
		/// <summary>
		/// Contien el modulo actual
		/// </summary>
		/// <remarks>La culpa es del formulario de la seleccion de modulos</remarks>
		public static Modulo ModuloActual;
		/// <summary>
		/// Contien la Funcion actual
		/// </summary>
		public static Funcion FuncionActual;

	}

	/// <summary>
	/// Has no explicit values, so the members are numbered from zero: SINESTABLECER is 0 and AYUDA
	/// is 7.
	/// </summary>
	public enum AccionInterceptaExcepcion
	{
		SINESTABLECER,
		NUEVO,
		MODIFICAR,
		CONSULTAR,
		ELIMINAR,
		LISTAR,
		IMPRIMIR,
		AYUDA
	}

	public enum CapaGeneraExcepcion
	{
		SINESTABLECER = 0,
		ADO = 1,
		GRAFICOS = 2,
		BINDING = 3,
		OBJETOS = 4,
		FORMULARIOS = 5,
		SEGURIDAD = 6
	};

	/// <summary>
	/// Excepciones de Módulo de Seguridad
	/// </summary>
	public enum FuncionInterceptaExcepcion
	{
		SINESTABLECER = 0,
		SEGURIDAD = 1,
		LOPD = 2,
		USUARIOS = 3,
		EMPRESA = 4,
		NIVELES = 5,
		PUESTOS = 6,
		AREAS = 7,
		DEPARTAMENTOS = 8,
		UNIDADESNEGOCIO = 9,
		EQUIPOS = 10,
		ORGANIGRAMA = 11,
		MAPAOCUPATIONES = 12,
		PERFILES = 13,
		MODELOCOMPETENCIAS = 14,
		COMPETENCIAS = 15,
		DICCIONARIOCOMPETENCIAS = 16,
		PONDERACIONCOMPETENCIAL = 17,
		MAPACOMPETENCIAS = 18,
		OBEJTIVOSCORE = 19,
		OBJETIVOSAREA = 20,
		OBJETIVOSESPECIFICOS = 21,
		PONDERACIONOBJETIVOS = 22,
		EMPLEADOS = 23,
		ASIGNACIONES = 24,
		GRAFICOSALARIAL = 25,
		EVALUACIONES = 26
	}

	/// <summary>
	///  Enumerado de idiomas en la aplicacion
	///  estos idiomas se corresponden con los sufijos de distrinto idioma
	/// </summary>
	public enum Idiomas
	{
		/// <summary>
		/// Traductor.IdiomaActivo returns this zero value for an unsupported culture, so it also
		/// stands for an unrecognised language.
		/// </summary>
		SINESTABLECER = 0,
		ESPAÑOL = 1,
		INGLES = 2,
		CATALAN = 3
	};

	public enum ModuloInterceptaExcepcion 
	{
		SINESTABLECER = 0,
		SEGURIDAD = 1,
		EMPRESA = 2,
		ESTRUCTURA = 3,
		PERFILES = 4,
		COMPETENCIAS = 5,
		OBJETIVOS = 6,
		EMPLEADOS = 7,
		EVALUACION = 8
	}

	public enum OperacionComparacion
	{
		/// <summary>
		/// Implicit values run from IGUAL 0 to COMO 6.
		/// </summary>
		IGUAL,
		DIFERENTE,
		MAYOR,
		MAYOROIGUAL,
		MENOR,
		MENOROIGUAL,
		COMO
	}

	public enum SeveridadExcepcion
	{		
		/// <summary>
		/// Values rise with severity, so AVISO, ERROR and ERRORFATAL can be compared numerically.
		/// </summary>
		SINESTABLECER = 0,
		AVISO = 1,
		ERROR = 2,
		ERRORFATAL = 3
	}

	public enum TipoComando
	{
		/// <summary>
		/// Starts at 1, so default(TipoComando) is 0 and matches no member; the first four values
		/// follow the numbering in the ManipulacionRegistro remarks.
		/// </summary>
		NUEVO = 1,
		MODIFICAR = 2,
		CONSULTAR = 3,
		BORRAR = 4,
		MOSTRARMENU = 5
	}

	public enum TipoExcepcion
	{
		ERRORTIPADOIDENTIFICADO = 0,
		ERRORTIPADONOIDENTIFICADO = 1,
		ERRORGENERICO = 2
	};

	
}
