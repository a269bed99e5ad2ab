/*
 * Turns a password into a 256-byte permutation and XORs data with bytes drawn from that table. The
 * constructor fills the table from the password's UTF-8 bytes. Each rc4 call also permutes the
 * table and saves x and y, so consecutive calls continue one stream. Two instances built from the
 * same password and fed the same lengths produce the same stream, so running the output through a
 * fresh instance gives back the input.
 */
using System.Text;

namespace Fenrovo.CompactFramework.Security
{
    public class RC4
    {
        byte x;
        byte y;
        readonly byte[] state = new byte[256];
        public RC4(string strPassword)
        {
            byte[] key = new UTF8Encoding().GetBytes(strPassword);
            var keyLength = key.Length;
            for (int i = 0; i < 256; i++)
            {
                state[i] = (byte)i;
            }
            x = 0;
            y = 0;
            var keyIndex = (byte) 0;
            var j = (byte) 0;
            byte temp = 0;
            for (var i = 0; i < 256; i++)
            {
                temp = state[i];
                j = (byte)((key[keyIndex] + state[i] + j) % 256);
                state[i] = state[j];
                state[j] = temp;
                // The key bytes are reused in a cycle; a three-byte key gives the indices
                // 0,1,2,0,1,...
                keyIndex = (byte)((keyIndex + 1) % keyLength);
            }
        }

        public byte[] rc4(byte[] inbuf)
        {
            var result = new byte[inbuf.Length];
            // Works on local copies, which are written back at the end so the next call picks up
            // where this one stopped.
            byte x = this.x;
            byte y = this.y;
            for (var counter = 0; counter < inbuf.Length; counter++)
            {
                x = (byte)((x + 1) % 256);
                y = (byte)((x + state[y]) % 256);

                var temp = state[x];
                state[x] = state[y];
                state[y] = temp;

                // The value can reach 510; the % 256 on the next line brings it back inside the
                // table.
                int xorIdx = state[x] + state[y] % 256;
                byte keyByte = state[xorIdx % 256];
                
                var outbuf = (byte) (inbuf[counter] ^ keyByte);
                result[counter]=outbuf;

            }
            this.x = x;
            this.y = y;
            return result;
        }
    }
}
