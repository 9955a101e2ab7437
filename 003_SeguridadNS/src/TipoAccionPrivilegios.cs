namespace SeguridadNS {
    public enum TipoAccionPrivilegios {
        /// <summary>
        /// Ver un dato de la db
        /// </summary>
        Ver,

        /// <summary>
        /// Editar un dato en la db
        /// </summary>
        Editar
    }
}
