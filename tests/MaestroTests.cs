/*
 * Calls Maestro's operations with the encrypted session of SesionMaestro and reads their answers:
 * HTML for the combo, and jqGrid JSON through SesionMaestro.Filas for the rest. Records are
 * created with id "0" and random descriptions, so each run finds its own rows. Saving again with
 * an id changes that record, and eliminado "1" takes it out of the lists. One test swaps the
 * operator part of the session to show a refused save.
 */
using System;
using System.Linq;
using CyteLin.Globals;
using Xunit;

namespace CyteLin.Tests
{
    // Maestro.svc's operations that no other test covers: the database list of Login.aspx, the option
    // holders of the permission pages, nationalities, taxes, modules and the menu, called as a page
    // would (session: SesionMaestro in UserPagesTests.cs). Needs the database of CyteLin.Data/mariadb-start.sh.
    public class MaestroTests
    {
        private readonly Maestro m = new Maestro();
        private static readonly string U = SesionMaestro.U, N = SesionMaestro.N, D = SesionMaestro.D, I = SesionMaestro.I, L = SesionMaestro.LangCode;

        private static string Nuevo()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void DatosComboDaLasOpcionesDeLaEntidad()
        {
            Assert.Contains("<option value=\"1\">Administracion</option>", m.GetDatosCombo(1, L));
        }

        [Fact]
        public void NacionalidadesSeCreanYSeEliminan()
        {
            string desc = Nuevo();
            // Id "0" creates the record and the answer is its new id, which Filas uses as the row
            // key; cell 2 holds the description.
            string id = m.PutNacionalidades("0", "ZZ", desc, "0", U, N, D, I, L);
            Assert.Equal(desc, SesionMaestro.Filas(m.GetNacionalidades("0", "", U, N, D, I, L))[id][2]);
            m.PutNacionalidades(id, "ZZ", desc, "1", U, N, D, I, L);
            Assert.DoesNotContain(id, SesionMaestro.Filas(m.GetNacionalidades("0", "", U, N, D, I, L)).Keys);
        }

        [Fact]
        public void UnOperadorSinLaOpcionNoGuardaImpuestos()
        {
            string usuario = SesionMaestro.NuevoOperador();
            string desc = Nuevo();
            // The first session argument is the new operator's id, encrypted the same way as U.
            // Lacking the option, the save answers the label key and writes nothing.
            Assert.Equal("[LblGENUserNotAuthorized]", m.PutImpuestos("0", desc, "15", "0", "1", "0", "0", Enigma.Encriptar(usuario), N, D, I, L));
            Assert.DoesNotContain(desc, m.GetImpuestos("1", "", U, N, D, I, L));
        }

        [Fact]
        public void UnaAplicacionYSusOpcionesSiguenAlModuloYLaAplicacionGuardados()
        {
            string modulo = m.PutModulos("0", Nuevo(), "", "", "False", "0", U, N, D, I, L);
            string app = m.PutAplicaciones("0", modulo, Nuevo(), U, N, D, I, L);
            Assert.Equal(modulo, SesionMaestro.Filas(m.GetAplicaciones(app, "", U, N, D, I, L))[app][1]);
            // The same id with module 100 moves the application rather than adding one; cell 1
            // holds its module.
            m.PutAplicaciones(app, "100", "Movida", U, N, D, I, L);
            Assert.Equal("100", SesionMaestro.Filas(m.GetAplicaciones(app, "", U, N, D, I, L))[app][1]);

            string opcion = m.PutOpciones("0", app, Nuevo(), "1", "0", "0", "0", U, N, D, I, L);
            Assert.Equal(app, SesionMaestro.Filas(m.GetOpciones(opcion, "", U, N, D, I, L))[opcion][1]);
            string usuario = SesionMaestro.NuevoOperador(opcion);
            // GetAcceso lists, by operator id, who holds the option.
            Assert.Contains(usuario, SesionMaestro.Filas(m.GetAcceso(opcion, "", U, N, D, I, L)).Keys);
        }

        [Fact]
        public void ElMenuDaLasAplicacionesYSusOpciones()
        {
            var menu = SesionMaestro.Filas(m.GetMenu(U, N, D, I, L, 0));
            // Cell 1 of each menu row holds its parent: option 940001 sits under application 10,
            // and application 10 under 0.
            Assert.Equal("10", menu["940001"][1]);
            Assert.Equal("0", menu["10"][1]);

            // the touch menu (op not 0): each application its own section, its options' buttons numbered after it
            var tactil = CyteLin.Business.MenuTactil.Get_Menu_JQ(1, 0, L, new CyteLin.Objects.Identidad(1, "admin", 1, "127.0.0.1")).Rows.Cast<System.Data.DataRow>().Select(r => r["descripcion"].ToString()).ToList();
            Assert.Contains("<div id=\"M0\"><table id=\"SubMenu0\"><tr></tr></table>", tactil);
            Assert.Contains("<div id=\"M1\"><table id=\"SubMenu1\"><tr></tr></table>", tactil);
            Assert.DoesNotContain(tactil, d => d.StartsWith("<button type=\"button\" id=\"-1\""));
        }
    }
}
