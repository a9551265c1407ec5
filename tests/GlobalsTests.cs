/*
 * Checks that Enigma.Desencriptar throws a CryptographicException on text altered from
 * Enigma.Encriptar's output, instead of returning a value.
 */
using System.Security.Cryptography;
using CyteLin.Globals;
using Xunit;

namespace CyteLin.Tests
{
    public class GlobalsTests
    {
        [Fact]
        public void DesencriptarRechazaTextoAjeno()
        {
            string ajeno = Enigma.Encriptar("15").Substring(1) + "A";
            Assert.ThrowsAny<CryptographicException>(() => Enigma.Desencriptar(ajeno));
        }
    }
}
