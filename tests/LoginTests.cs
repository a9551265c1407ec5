/*
 * Exercises Login.Autenticar, which answers an operator's id or 0, using operators made through
 * Maestro under the seeded admin session. It also checks that MainCache.GetCache keeps one cache
 * per operator id under parallel calls.
 */
using System;
using System.Linq;
using Xunit;

namespace CyteLin.Tests
{
    // The rule of Login.aspx (Login.Autenticar): password, operator and database. Needs the database
    // of CyteLin.Data/mariadb-start.sh and the settings of App.config.
    public class LoginTests
    {
        private readonly Maestro m = new Maestro();
        private static readonly string U = SesionMaestro.U, N = SesionMaestro.N, D = SesionMaestro.D, I = SesionMaestro.I;

        /// <summary>
        /// Creates an operator with the given name and password and grants it database 1 with
        /// eliminado 0, so Autenticar can succeed on database 1; answers the new id.
        /// </summary>
        private string Operador(string nombre, string clave)
        {
            string id = m.PutUsuario("0", nombre, "Prueba", clave, "", "", "0", "1", "0", "", "0", "", "", "", "", "", "", "0", U, N, D, I, "es-NI");
            m.PutPermisosDatosUsuario("1", id, "0", U, N, D, I, "es-NI");
            return id;
        }

        [Fact]
        public void AutenticarDaElIdDelOperadorDeEsaClaveAunqueOtroTengaSuNombre()
        {
            string nombre = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string primero = Operador(nombre, "clave"), segundo = Operador(nombre, "otra");

            // Both operators share a name, so the password alone picks which id comes back.
            Assert.Equal(int.Parse(segundo), Login.Autenticar(nombre, "otra", 1));
            Assert.Equal(int.Parse(primero), Login.Autenticar(nombre, "clave", 1));
        }

        [Fact]
        public void LasSesionesQueLleganJuntasTienenUnaCachePorOperador()
        {
            // requests at the same time (VerificarSesion, TiempoSesion) ask for the caches of new operators
            System.Threading.Tasks.Parallel.For(0, 4000, i => CyteLin.Objects.MainCache.GetCache(-1 - i / 2));

            // i / 2 sends each id twice: i 0 and 1 go to -1, and i 3998 and 3999 go to -2000. The
            // range filter leaves out caches from other calls, and 2000 distinct ids means no
            // duplicate cache was added.
            var ids = CyteLin.Objects.MainCache.Caches.Select(c => c.IdUsuario).Where(u => u < 0 && u >= -2000).ToList();
            Assert.Equal(2000, ids.Count);
            Assert.Equal(2000, ids.Distinct().Count());
        }

        [Fact]
        public void AutenticarRechazaUnaClaveIncorrecta()
        {
            Assert.Equal(0, Login.Autenticar("admin", "otra", 1));
        }

        [Fact]
        public void AutenticarRechazaUnaBaseQueElOperadorNoPuedeUsar()
        {
            string desc = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int datos = int.Parse(m.PutDatos("0", "1", "2", "CyteConta", desc, "", "cytelin", "cytelin", CyteLin.Data.Configuracion.DBMS, "", "", "", "0", U, N, D, I, "es-NI"));

            Assert.Equal(0, Login.Autenticar("admin", "admin", datos));
        }
    }
}
