#region

using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using ConfiguradorNS;
using GlobalesNS;

#endregion

namespace SeguridadNS {
    /// <summary>
    /// Lleva el control sobre la lista de todos los usuarios del sistema y
    /// sus respectivas configuraciones de seguridad.
    /// </summary>
    public class RepositorioSeguridad {
        private static GrupoUsuarios[] m_grupos;
        private static Usuario[] m_usuarios;
        private static int m_idUsuarioActual = -1;
        private static int m_caducidadContraseñas = -1;

        /// <summary>
        /// Almacena el grupo administrativo asociado al usuario administrador.
        /// </summary>
        public static GrupoUsuarios GrupoAdmin;

        /// <summary>
        /// Almacena el usuario Administrativo
        /// </summary>
        public static Usuario UsuarioAdmin;

        /// <summary>
        /// Lee los datos de seguridad de la base de datos
        /// </summary>
        private static void cargar() {
            Trace.TraceInformation("Carga de fichero de seguridad iniciada...");
            bool volverAGrabar = false;
            try {
                DeSerializar();
                if (m_grupos != null) {
                    foreach (GrupoUsuarios gu in m_grupos) {
                        string chequeoActual = gu.GenerarCheckSum();
                        string chequeoAlmacenado = gu.CheckSum;
                        if (chequeoActual != chequeoAlmacenado) {
                            // la seguridad ha sido violada
                            // se pierden todos los datos de seguridad para forzar el uso del administrador
                            // y configurar de nuevo toda la seguridad
                            m_grupos = null;
                            break;
                        }
                    }
                }
                if (m_grupos == null) {
                    crearGruposUsuarios();
                    volverAGrabar = true;
                }

                foreach (GrupoUsuarios g in m_grupos) {
                    if (g.IdGrupo == 0) {
                        GrupoAdmin = g;
                    }
                }

                if (GrupoAdmin == null) {
                    crearGrupoAdministrativo();
                    volverAGrabar = true;
                }

                if (m_usuarios != null) {
                    foreach (Usuario u in m_usuarios) {
                        if (u.IdUsuario == 0) {
                            UsuarioAdmin = u;
                        }
                    }
                }

                if (UsuarioAdmin == null) {
                    crearUsuarioAdministrativo();
                    volverAGrabar = true;
                }

                if (m_idUsuarioActual == -1 || UsuarioPorId(m_idUsuarioActual) == null) {
                    // arreglar incidencia
                    m_idUsuarioActual = 0;
                    volverAGrabar = true;
                }
            }
            finally {
                if (volverAGrabar) {
                    //en caso de ser necesario volver a grabar para incluir los datos nuevos
                    guardar();
                }
            }
            Trace.TraceInformation("Carga de fichero de seguridad completada.");
        }

        /// <summary>
        /// Obliga a todos los usuarios a actualizarse con los datos de la
        /// base de datos.
        /// </summary>
        public static void ActualizarUsuarios() {
            OnCambioListaUsuarios(new EventArgs());
        }

        /// <summary>
        /// Ocurre cuando cambia los datos de los usuarios.
        /// </summary>
        public static event CambioListaUsuarios eventoCambioListaUsuarios;

        protected static void OnCambioListaUsuarios(EventArgs e) {
            if (eventoCambioListaUsuarios != null)
                eventoCambioListaUsuarios(new RepositorioSeguridad(), e);
        }

        /// <summary>
        /// Elimina un usuario de la lista.
        /// </summary>
        /// <param name="u">Usuario a eliminar</param>
        public static void EliminarUsuario(Usuario u) {
            ArrayList a = new ArrayList();
            a.AddRange(m_usuarios);
            a.Remove(u);
            m_usuarios = (Usuario[]) a.ToArray(typeof (Usuario));
            guardar();
            ActualizarUsuarios();
        }

        /// <summary>
        /// Modifica un usuario de la lista
        /// </summary>
        /// <param name="uModificar">Usuario a modificar</param>
        /// <param name="claveIntro">Clave introducida sin encriptar</param>
        /// <returns>1 si la operación se completa satisfactoriamente</returns>
        public static int ModificarUsuario(Usuario uModificar, string claveIntro) {
            //Es necesario recalcular la clave cifrada
            uModificar.Clave = uModificar.generarClaveCifrada(claveIntro);
            guardar();
            ActualizarUsuarios();
            return 1;
        }

        /// <summary>
        /// Modifica la Clave de un usuario de la lista
        /// </summary>
        /// <param name="uModificar">Usuario a modificar</param>
        /// <param name="claveIntro">Clave introducida sin encriptar</param>
        /// <returns>1 si la operación se completa satisfactoriamente</returns>
        public static int ModificarClaveUsuario(Usuario uModificar, string claveIntro) {
            //Es necesario recalcular la clave cifrada
            uModificar.Fecha = DateTime.Now.ToString("dd-MM-yyyy");
            uModificar.Clave = uModificar.generarClaveCifrada(claveIntro);
            guardar();
            ActualizarUsuarios();
            return 1;
        }

        /// <summary>
        /// Desactiva un usuario de la lista
        /// </summary>
        /// <param name="uModificar">Usuario a modificar</param>
        public static void DesactivarUsuario(Usuario uModificar) {
            uModificar.Activo = false;
            guardar();
            ActualizarUsuarios();
        }

        /// <summary>
        /// Activa un usuario de la lista
        /// </summary>
        /// <param name="uModificar">Usuario a modificar</param>
        public static void ActivarUsuario(Usuario uModificar) {
            uModificar.Activo = true;
            guardar();
            ActualizarUsuarios();
        }

        /// <summary>
        /// Anade un nuevo usuario a la lista.
        /// </summary>
        /// <param name="uNuevo">Nuevo usuario a añadir</param>
        /// <param name="claveIntro">Clave introducida sin encriptar</param>
        /// <returns>1 si la operación se completa satisfactoriamente</returns>
        public static int AgregarUsuario(Usuario uNuevo, string claveIntro) {
            if (m_usuarios == null) {
                cargar();
            }

            foreach (Usuario u in m_usuarios) {
                if (u.Nombre.ToUpper() == uNuevo.Nombre.ToUpper()) {
                    ExceptionPersonalizada.LanzarExcepcionAviso("La operación no se ha podido completar.\r\nEl Nombre introducido ya existe en la base de datos.");
                    return 0;
                }

                if (u.NombreYApellidos.ToUpper() == uNuevo.NombreYApellidos.ToUpper()) {
                    ExceptionPersonalizada.LanzarExcepcionAviso("La operación no se ha podido completar.\r\nEl Nombre Completo introducido ya existe en la base de datos.");
                    return 0;
                }

                if (u.Puesto != null && uNuevo.Puesto != null && u.Puesto.ToUpper() == uNuevo.Puesto.ToUpper()) {
                    ExceptionPersonalizada.LanzarExcepcionAviso("La operación no se ha podido completar.\r\nEl Puesto introducido ya existe en la base de datos.");
                    return 0;
                }
            }

            //localizar el primer id libre
            int candidato = 0;
            bool repetido = true;
            while (repetido) {
                repetido = false;
                foreach (Usuario u in m_usuarios) {
                    if (u.IdUsuario == candidato + 1) {
                        repetido = true;
                        break;
                    }
                }
                candidato++;
            }

            uNuevo.IdUsuario = candidato;
            // 1 El grupo (como referencia) de este usuario debe de estar ya dentro de los
            // grupos conocidos por este repositorio antes de crear un nuevo usuario
            if (GrupoPorId(uNuevo.IdGrupo) == null) {
                ExceptionPersonalizada.LanzarExcepcionAviso("Primero debes guardar el nuevo grupo");
            }

            //2 Es necesario calcular la clave cifrada
            uNuevo.Clave = uNuevo.generarClaveCifrada(claveIntro);

            //3 Añadir a la lista de usuarios
            ArrayList a = new ArrayList();
            a.AddRange(m_usuarios);
            a.Add(uNuevo);
            m_usuarios = (Usuario[]) a.ToArray(typeof (Usuario));
            guardar();
            ActualizarUsuarios();

            return 1;
        }

        /// <summary>
        /// Cambia el número de días que tiene que cambiar los usuarios su contraseña.
        /// </summary>
        /// <param name="nuevoValor"></param>
        public static void CambiarCaducidadContraseñas(int nuevoValor) {
            if (m_caducidadContraseñas != nuevoValor) {
                m_caducidadContraseñas = nuevoValor;
                guardar();
                ActualizarUsuarios();
            }
        }

        /// <summary>
        /// Cambia el usuario actual de la aplicación.
        /// </summary>
        /// <param name="u"></param>
        public static void CambiarUsuarioActual(Usuario u) {
            if (m_idUsuarioActual != u.IdUsuario) {
                m_idUsuarioActual = u.IdUsuario;
                guardar();
                ActualizarUsuarios();
            }
        }

        /// <summary>
        /// Cambia el grupo de un usuario en caso de ser necesario.
        /// </summary>
        /// <param name="u"></param>
        /// <param name="g">El grupo del Usuario</param>
        public static void CambiarGrupo(Usuario u, GrupoUsuarios g) {
            if (u.Grupo().IdGrupo != g.IdGrupo) {
                // 1 Asignamos el grupo en cuestion.
                u.AsignarAGrupo(g);
                guardar();
                ActualizarUsuarios();
            }
        }

        /// <summary>
        /// Añade un nuevo grupo en caso de no estar creado ya
        /// </summary>
        /// <param name="g">Grupo a añadir</param>
        public static void AgregarGrupo(GrupoUsuarios g) {
            if (GrupoPorId(g.IdGrupo) != null) {
                // 1 El Grupo YA está creado, salimos
                return;
            }
            // 2 Registramos el nuevo grupo, firmado para que la siguiente carga lo acepte
            g.CheckSum = g.GenerarCheckSum();
            ArrayList a = new ArrayList();
            a.AddRange(m_grupos);
            a.Add(g);
            m_grupos = (GrupoUsuarios[]) a.ToArray(typeof (GrupoUsuarios));
            guardar();
            ActualizarUsuarios();
        }

        /// <summary>
        /// Comprueba si el nombre y clave introducidos en una pantalla pertenece a un usuario conocido.
        /// </summary>
        /// <param name="nombreIntro">Nombre introducido en pantalla</param>
        /// <param name="claveIntro">Clave introducida sin encriptar</param>
        /// <returns>El usuario encontrado,null si no se ha encontrado el usuario por no existir o porque la clave no se correspondia o porque el usuario no estaba activo</returns>
        public static Usuario Autenticar(string nombreIntro, string claveIntro) {
            foreach (Usuario u in Usuarios) {
                if (u.Nombre == nombreIntro && u.Clave == u.generarClaveCifrada(claveIntro) && u.Activo) {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Devuelve quien es el usuario actual.
        /// </summary>
        /// <returns></returns>
        public static Usuario UsuarioActual() {
            if (Configurador.Configuracion.General.Autenticacion == "GestPeople") {
                if (m_idUsuarioActual == -1) {
                    cargar();
                }
                return UsuarioPorId(m_idUsuarioActual);
            }
            return UsuarioPorId(0);
        }

        /// <summary>
        /// Devuelve el numero de dias que se le da a los usuarios para cambiar su contraseña.
        /// </summary>
        /// <returns></returns>
        public static int CaducidadContraseñasActual() {
            if (m_caducidadContraseñas == -1) {
                cargar();
            }
            return m_caducidadContraseñas;
        }

        /// <summary>
        /// Busca el usuario con el id indicado.
        /// </summary>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public static Usuario UsuarioPorId(int idUsuario) {
            if (m_usuarios == null) {
                cargar();
            }

            if (idUsuario == 0) {
                return UsuarioAdmin;
            }

            foreach (Usuario u in m_usuarios) {
                if (u.IdUsuario == idUsuario) {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Busca el GRUPO con el id indicado.
        /// </summary>
        /// <param name="idGrupo"></param>
        /// <returns></returns>
        public static GrupoUsuarios GrupoPorId(int idGrupo) {
            if (m_grupos == null) {
                cargar();
            }

            if (idGrupo == 0) {
                return GrupoAdmin;
            }

            foreach (GrupoUsuarios g in m_grupos) {
                if (g.IdGrupo == idGrupo) {
                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// Busca el usuario con el nombre indicado.
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static Usuario UsuarioPorNombre(string nombre) {
            if (m_usuarios == null) {
                cargar();
            }

            if (nombre == UsuarioAdmin.Nombre) {
                return UsuarioAdmin;
            }
            foreach (Usuario u in m_usuarios) {
                if (u.Nombre == nombre) {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Busca el usuario con el nombre Completo indicado.
        /// </summary>
        /// <param name="nombreCompleto"></param>
        /// <returns></returns>
        public static Usuario UsuarioPorNombreCompleto(string nombreCompleto) {
            if (m_usuarios == null) {
                cargar();
            }

            if (nombreCompleto == UsuarioAdmin.NombreYApellidos) {
                return UsuarioAdmin;
            }
            else {
                foreach (Usuario u in m_usuarios) {
                    if (u.NombreYApellidos == nombreCompleto) {
                        return u;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Comprueba si un candidato de nombre para un usuario ya pertenece a un usuario registrado.
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static bool NombreRepetido(string nombre) {
            if (m_usuarios == null) {
                cargar();
            }

            foreach (Usuario u in m_usuarios) {
                if (u.Nombre.ToUpper() == nombre.ToUpper()) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Comprueba si un candidato de puesto para un usuario ya pertenece a un usuario registrado.
        /// </summary>
        /// <param name="puesto"></param>
        /// <returns></returns>
        public static bool PuestoRepetido(string puesto)
        {
            if (m_usuarios == null) {
                cargar();
            }

            foreach (Usuario u in m_usuarios)
            {
                if (u.Puesto != null && u.Puesto.ToUpper() == puesto.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Comprueba si un candidato de nombre completo para un usuario ya pertenece a un usuario registrado.
        /// </summary>
        /// <param name="nombreCompleto"></param>
        /// <returns></returns>
        public static bool NombreCompletoRepetido(string nombreCompleto)
        {
            if (m_usuarios == null) {
                cargar();
            }

            foreach (Usuario u in m_usuarios) {
                if (u.NombreYApellidos.ToUpper() == nombreCompleto.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Busca el grupo con el nombre indicado.
        /// </summary>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static GrupoUsuarios GrupoPorNombre(string nombre) {
            if (m_grupos == null) {
                cargar();
            }

            if (nombre == GrupoAdmin.Nombre) {
                return GrupoAdmin;
            }
            foreach (GrupoUsuarios g in m_grupos) {
                if (g.Nombre == nombre) {
                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// Devuelve la lista de Grupos.
        /// </summary>
        public static ArrayList Grupos {
            get {
                ArrayList aux = new ArrayList();
                //Lo primero es cargar la base de datos
                if (m_grupos == null) {
                    cargar();
                }
                aux.AddRange(m_grupos);
                return aux;
            }
        }

        /// <summary>
        /// Devuelve la lista de usuarios. En caso de no estar cargada la lista, se lee de la base de datos.
        /// </summary>
        public static ArrayList Usuarios {
            get {
                ArrayList aux = new ArrayList();
                //Lo primero es cargar la base de datos
                if (m_usuarios == null) {
                    cargar();
                }
                aux.AddRange(m_usuarios);
                return aux;
            }
        }

        /// <summary>
        /// Crea los grupos estandar en caso de que no existieran aún.
        /// </summary>
        private static void crearGruposUsuarios() {
            Idiomas idiomaActual = Traductor.IdiomaActivo;
            switch (idiomaActual) {
                case Idiomas.ESPAÑOL:
                    GrupoAdmin = new GrupoUsuarios(0, "Administradores",
                                                   "El Grupo de Administradores tiene acceso a todos las Funcionalidades incluyendo la Gestión\r\nCompleta de la Seguridad de la aplicación.",
                                                   NivelesPrivilegios.NivelAdministrativo);
                    m_grupos = new[] {
                                         GrupoAdmin,
                                         new GrupoUsuarios(1, "Usuarios Avanzados",
                                                           "El Grupo de Usuarios Avanzados corresponde con aquellos que pueden realizar\r\ntodas las operaciones de consulta,creación, edición y borrado de todos las entidades\r\norganizativas y de todos los datos relacionados con los empleados.",
                                                           NivelesPrivilegios.NivelEdicionAvanzada),
                                         new GrupoUsuarios(2, "Usuarios Básicos",
                                                           "El Grupo de Usuarios Básicos corresponde con aquellos que pueden realizar\r\ntodas las operaciones de consulta,creación, edición y borrado de todos las entidades\r\norganizativas excepto los datos relacionados con los empleados.",
                                                           NivelesPrivilegios.NivelEdicionBasica),
                                         new GrupoUsuarios(3, "Supervisores",
                                                           "El Grupo de Supervisores tiene acceso para su consulta a toda las Informacion\r\ntanto de Caracter General como específica de Empleados.",
                                                           NivelesPrivilegios.NivelSupervisor)
                                     };
                    break;
                case Idiomas.INGLES:
                    GrupoAdmin = new GrupoUsuarios(0, "Administrators",
                                                   "Administrators Group have access to all Functionalities including Full\r\nControl on the Security of the Application.",
                                                   NivelesPrivilegios.NivelAdministrativo);
                    m_grupos = new[] {
                                         GrupoAdmin,
                                         new GrupoUsuarios(1, "Advanced Users",
                                                           "This Group de Usuarios Avanzados corresponde con aquellos que pueden realizar\r\ntodas las operaciones de creación, edición y borrado de todos las entidades\r\norganizativas y de todos los conceptos de Gestión de Recursos Humanos.",
                                                           NivelesPrivilegios.NivelEdicionAvanzada),
                                         new GrupoUsuarios(2, "Basic Users",
                                                           "This Group de Usuarios Básicos tiene acceso para su consulta a toda las Informacion\r\nde Caracter General y acceso completo para la gestión específica de Empleados.",
                                                           NivelesPrivilegios.NivelEdicionBasica),
                                         new GrupoUsuarios(3, "Supervisors",
                                                           "This Group de Supervisors tiene acceso para su consulta a toda las Informacion\r\nde Caracter General y acceso completo para la gestión específica de Empleados.",
                                                           NivelesPrivilegios.NivelSupervisor)
                                     };
                    break;
                case Idiomas.CATALAN:
                    GrupoAdmin = new GrupoUsuarios(0, "Administradors",
                                                   "El Grup d'Administradors té acces a totes les Funcionalitats incloent la Gestió\r\nCompleta de la Seguretat de l'aplicació.",
                                                   NivelesPrivilegios.NivelAdministrativo);
                    m_grupos = new[] {
                                         GrupoAdmin,
                                         new GrupoUsuarios(1, "Usuarios Avanzados",
                                                           "El Grupo de Cargos Altos tiene acceso a todos la Información incluyendo los datos\r\ndel resto de cargos directivos.",
                                                           NivelesPrivilegios.NivelEdicionAvanzada),
                                         new GrupoUsuarios(2, "Usuarios Básicos",
                                                           "El Grupo de Cargos Medios tiene acceso a toda las Informacion de Caracter General y todos\r\nlos datos del Departamento que dirige.",
                                                           NivelesPrivilegios.NivelEdicionBasica),
                                         new GrupoUsuarios(3, "Supervisors",
                                                           "El Grupo de Supervisor tiene acceso a toda las Informacion de Caracter General y todos\r\nlos datos del Departamento que dirige.",
                                                           NivelesPrivilegios.NivelSupervisor)
                                     };
                    break;
            }
            m_grupos[0].CheckSum = m_grupos[0].GenerarCheckSum();
            m_grupos[1].CheckSum = m_grupos[1].GenerarCheckSum();
            m_grupos[2].CheckSum = m_grupos[2].GenerarCheckSum();
            m_grupos[3].CheckSum = m_grupos[3].GenerarCheckSum();

        }

        /// <summary>
        /// Crea el grupo administrativo en caso de que no existiera aún.
        /// </summary>
        private static void crearGrupoAdministrativo() {
            Idiomas idiomaActual = Traductor.IdiomaActivo;
            switch (idiomaActual) {
                case Idiomas.ESPAÑOL:
                    GrupoAdmin = new GrupoUsuarios(0, "Administradores",
                                                   "El Grupo de Administradores tiene acceso a todos las Funcionalidades incluyendo la Gestión\r\nCompleta de la Seguridad de la aplicación.",
                                                   NivelesPrivilegios.NivelAdministrativo);

                    break;
                case Idiomas.INGLES:
                    GrupoAdmin = new GrupoUsuarios(0, "Administrators",
                                                   "Administrators Group have access to all Functionalities including Full\r\nControl on the Security of the Application.",
                                                   NivelesPrivilegios.NivelAdministrativo);
                    break;
                case Idiomas.CATALAN:
                    GrupoAdmin = new GrupoUsuarios(0, "Administradors",
                                                   "El Grup d'Administradors té acces a totes les Funcionalitats incloent la Gestió\r\nCompleta de la Seguretat de l'aplicació.",
                                                   NivelesPrivilegios.NivelAdministrativo);
                    break;
            }
            GrupoAdmin.CheckSum = GrupoAdmin.GenerarCheckSum();

            if (m_grupos == null) {
                m_grupos = new[] {GrupoAdmin};
            }
            else {
                GrupoUsuarios[] aux = new GrupoUsuarios[m_grupos.Length];
                Array.Copy(m_grupos, aux, m_grupos.Length);
                m_grupos = new GrupoUsuarios[m_grupos.Length + 1];
                m_grupos[0] = GrupoAdmin;
                for (int i = 0; i < aux.Length; i++) {
                    m_grupos[i + 1] = aux[i];
                }
            }
        }

        /// <summary>
        /// Crea el usuario administrativo en caso de que no exista ya.
        /// </summary>
        private static void crearUsuarioAdministrativo() {
            Idiomas idiomaActual = Traductor.IdiomaActivo;
            switch (idiomaActual) {
                case Idiomas.ESPAÑOL:
                    UsuarioAdmin = new Usuario(0,
                                               "Administrador",
                                               "[Introduzca su nombre y apellidos]",
                                               "[Su puesto]",
                                               "El Administrador tiene acceso a todos las Funcionalidades incluyendo la Gestión\r\nCompleta de la Seguridad de la aplicación.",
                                               0);
                    break;
                case Idiomas.INGLES:
                    UsuarioAdmin = new Usuario(
                        0,
                        "Administrator",
                        "<Enter your name>",
                        "<Your job>",
                        "The Administrator can access all   Functionalities including Full\r\nControl on the Security of the Application.",
                        0);
                    break;
                case Idiomas.CATALAN:
                    UsuarioAdmin = new Usuario(
                        0,
                        "Administrador",
                        "<Introdueixi el seu nom i cognom>",
                        "<El seu lloc>",
                        "L'Administrador té acces a totes las Funcionalitats incloent la Gestió\r\nCompleta de la Seguretat de l'aplicació.",
                        0);
                    break;
            }
            UsuarioAdmin.Clave = UsuarioAdmin.generarClaveCifrada("admin");

            if (m_usuarios == null) {
                m_usuarios = new[] {UsuarioAdmin};
            }
            else {
                Usuario[] aux = new Usuario[m_usuarios.Length];
                Array.Copy(m_usuarios, aux, m_usuarios.Length);
                m_usuarios = new Usuario[m_usuarios.Length + 1];
                m_usuarios[0] = UsuarioAdmin;
                for (int i = 0; i < aux.Length; i++) {
                    m_usuarios[i + 1] = aux[i];
                }
            }
        }

        /// <summary>
        /// Leer los datos de los usuarios desde el XML
        /// </summary>
        private static void DeSerializar() {
            ContenedorSeguridad contenedor = null;
            // Crea las variables necesarias para poder realizar el evento de deserializacion
            XmlSerializer s = new XmlSerializer(typeof (ContenedorSeguridad));
            try {
                string ruta = Ruta.Actual;
                string sufijo = Traductor.Sufijo;
                FileStream fs = new FileStream(ruta + @"\Seguridad" + sufijo + ".xml", FileMode.Open, FileAccess.Read,
                                               FileShare.Read);
                try {
                    contenedor = (ContenedorSeguridad) s.Deserialize(fs);
                }
                finally {
                    fs.Close();
                }
                m_grupos = contenedor.Grupos;
                m_usuarios = contenedor.Usuarios;
                m_idUsuarioActual = contenedor.IdUsuarioActual;
                m_caducidadContraseñas = contenedor.CaducidadContraseñas;
            }
            catch (Exception e) {
                Trace.Write(e.Message);
            }
        }


        /// <summary>
        /// Guardar los datos de usuario en el XML
        /// </summary>
        public static void guardar() {
            Serializar();
        }

        private static void Serializar() {
            // Crea las variables necesarias para poder realizar el evento de serializacion
            XmlSerializer s = new XmlSerializer(typeof (ContenedorSeguridad));
            try {
                string ruta = Ruta.Actual;
                string sufijo = Traductor.Sufijo;
                FileStream fs = new FileStream(ruta + @"\Seguridad" + sufijo + ".xml", FileMode.Create);
                ContenedorSeguridad contenedor = new ContenedorSeguridad();
                contenedor.Grupos = m_grupos;
                contenedor.Usuarios = m_usuarios;
                contenedor.IdUsuarioActual = m_idUsuarioActual;
                contenedor.CaducidadContraseñas = m_caducidadContraseñas;
                try {
                    s.Serialize(fs, contenedor);
                }
                finally {
                    fs.Close();
                }
            }
            catch (Exception e) {
                Trace.Write(e.Message);
                throw;
            }
        }
    }
}
