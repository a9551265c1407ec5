/*
 * Encrypts and decrypts short strings for cookies with AES, and signs each result with
 * HMAC-SHA256. Both 32-byte keys are derived once from one constant by SHA-256, each with its own
 * label. Encriptar packs a random IV, the ciphertext and a 32-byte tag, then writes the result as
 * URL-safe base64. Desencriptar restores the padding and checks the length and the tag before it
 * decrypts anything.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CyteLin.Globals
{
    /// <summary>
    /// Cifrado reversible de los valores de las cookies de sesion (AES con firma HMAC).
    /// El texto cifrado es base64 con '-' y '_' y sin relleno, apto para cookies y query strings.
    /// </summary>
    public static class Enigma
    {
        private const string SECRETO = "CyteLin|Enigma|7f3a9c51e2d84b06";
        /// <summary>
        /// The different labels give different encryption and signing keys. Each one is 32 bytes,
        /// so AES runs with a 256-bit key.
        /// </summary>
        private static readonly byte[] LLAVE = Derivar("cifrado");
        private static readonly byte[] FIRMA = Derivar("firma");

        private static byte[] Derivar(string Uso)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(SECRETO + "|" + Uso));
        }

        private static byte[] Firmar(byte[] Datos, int Largo)
        {
            using (HMACSHA256 hmac = new HMACSHA256(FIRMA))
                return hmac.ComputeHash(Datos, 0, Largo);
        }

        public static string Encriptar(string Texto)
        {
            byte[] plano = Encoding.UTF8.GetBytes(Texto);
            using (Aes aes = Aes.Create())
            {
                aes.Key = LLAVE;
                // A new random IV on each call makes the same text encrypt differently every time.
                aes.GenerateIV();
                byte[] cifrado;
                using (ICryptoTransform enc = aes.CreateEncryptor())
                    cifrado = enc.TransformFinalBlock(plano, 0, plano.Length);
                // The layout is IV (16) | ciphertext | tag (32). With the default CBC mode and
                // PKCS7 padding, a 5-byte text gives 16 cipher bytes, so 64 bytes in all.
                byte[] datos = new byte[aes.IV.Length + cifrado.Length + 32];
                Buffer.BlockCopy(aes.IV, 0, datos, 0, aes.IV.Length);
                Buffer.BlockCopy(cifrado, 0, datos, aes.IV.Length, cifrado.Length);
                // The tag covers both the IV and the ciphertext.
                byte[] firma = Firmar(datos, datos.Length - 32);
                Buffer.BlockCopy(firma, 0, datos, datos.Length - 32, 32);
                // 64 bytes make 88 base64 characters ending in "=="; after trimming, 86 remain.
                return Convert.ToBase64String(datos).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        /// <summary>
        /// Descifra un texto hecho por Encriptar; cualquier otro texto lanza una excepcion.
        /// </summary>
        public static string Desencriptar(string Texto)
        {
            string b64 = Texto.Replace('-', '+').Replace('_', '/');
            // For 86 characters, 86 % 4 = 2, so two '=' are added. For 88 characters, (4 - 0) % 4
            // = 0, so none are added.
            byte[] datos = Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '='));
            // The smallest valid input is 16 IV + 16 one block + 32 tag = 64 bytes, and every
            // valid length is a multiple of 16.
            if (datos.Length < 64 || datos.Length % 16 != 0)
                throw new CryptographicException("Texto cifrado no valido");
            byte[] firma = Firmar(datos, datos.Length - 32);
            int diferencia = 0;
            // All 32 bytes are compared whatever the position of the first difference.
            for (int i = 0; i < 32; i++)
                diferencia |= firma[i] ^ datos[datos.Length - 32 + i];
            if (diferencia != 0)
                throw new CryptographicException("Texto cifrado no valido");
            using (Aes aes = Aes.Create())
            {
                aes.Key = LLAVE;
                byte[] iv = new byte[16];
                Buffer.BlockCopy(datos, 0, iv, 0, 16);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(datos, 16, datos.Length - 48));
            }
        }
    }
}
