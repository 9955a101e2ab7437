/*
 * Holds one user group and derives a digit string from its id, name and privilege level through
 * keyed HMAC-SHA1, so a stored CheckSum can be compared with a freshly computed one.
 */
#region

using System.Security.Cryptography;
using System.Text;

#endregion

namespace SeguridadNS {
    /// <summary>
    /// Almacena la informacion de los Grupos de Usuarios.
    /// </summary>
    public class GrupoUsuarios {
        public int IdGrupo;
        public string Nombre;
        public Linea[] Descripcion;
        public NivelesPrivilegios NivelPrivilegios;
        public string CheckSum;

        public GrupoUsuarios() {
        }

        public GrupoUsuarios(int idGrupo, string nombre, string descripcion, NivelesPrivilegios nivelSeg) {
            IdGrupo = idGrupo;
            Nombre = nombre;
            Descripcion = Linea.LineasDeTexto(descripcion);
            NivelPrivilegios = nivelSeg;
        }

        public string GenerarCheckSum() {
            // The enum appends by name, e.g. "0AdministradoresNivelAdministrativo"; Descripcion is
            // not part of the signature.
            string Flujo = IdGrupo + Nombre + NivelPrivilegios;
            byte[] bytearray = new byte[Flujo.Length];
            for (int n = 0; n < Flujo.Length; n++) {
                // Each char keeps only its low byte.
                bytearray[n] = (byte) Flujo[n];
            }
            HMACSHA1 hmacsha1 = new HMACSHA1(Encoding.ASCII.GetBytes("CHECKSUM_HMAC_KEY_PLACEHOLDER"));
            byte[] dato = hmacsha1.ComputeHash(bytearray);
            int desde = 48;
            int numero = 10;

            char[] caracteres = new char[dato.Length];
            for (int n = 0; n < dato.Length; n++) {
                // Maps each hash byte 0–255 to a digit 0–9: byte 200 gives 200*10/256 = 7, then
                // 48+7 is the character '7', so the 20 hash bytes yield 20 digits.
                int sumatorio = dato[n]*numero/256;
                caracteres[n] = (char) (sumatorio + desde);
            }
            string firma = new string(caracteres);
            return firma;
        }

        public override string ToString() {
            return Nombre;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            // Exact type match, so derived types never compare equal.
            if (obj.GetType() != typeof (GrupoUsuarios)) {
                return false;
            }
            GrupoUsuarios ge = (GrupoUsuarios) obj;

            // Only IdGrupo decides equality; name and privileges are ignored.
            if (ge.IdGrupo == IdGrupo) {
                return true;
            }
            return false;
        }
    }
}
