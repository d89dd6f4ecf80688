// Replaces the maker's HinxCor library (HinxCor.Security.RC4), written from its callers.
using System;
using System.Text;

namespace HinxCor.Security
{
    /// <summary>
    /// The RC4 stream cipher, from its definition. Key and text are UTF-8; each call starts the
    /// key stream afresh from the key.
    /// </summary>
    public class RC4
    {
        private readonly byte[] key;

        public RC4(string key)
        {
            this.key = Encoding.UTF8.GetBytes(key ?? string.Empty);
            if (this.key.Length == 0 || this.key.Length > 256)
            {
                throw new ArgumentException("An RC4 key has 1 to 256 bytes.", nameof(key));
            }
        }

        /// <summary>Deciphers the bytes and reads them as UTF-8 text.</summary>
        public string Decrypt(byte[] data)
        {
            return Encoding.UTF8.GetString(Encrypt(data));
        }

        /// <summary>Enciphers the bytes; deciphering is the same XOR with the key stream.</summary>
        public byte[] Encrypt(byte[] data)
        {
            var s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 0xFF;
                Swap(s, i, j);
            }
            var output = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 0xFF;
                j = (j + s[i]) & 0xFF;
                Swap(s, i, j);
                output[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
            }
            return output;
        }

        private static void Swap(byte[] s, int i, int j)
        {
            byte t = s[i];
            s[i] = s[j];
            s[j] = t;
        }
    }
}
