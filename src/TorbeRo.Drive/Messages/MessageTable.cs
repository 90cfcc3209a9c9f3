/*
 * Holds three strings as XOR-masked UTF-8 bytes. The static constructor unmasks the whole array in
 * place once, and each accessor then turns its slice into a string on first request and keeps the
 * result in DecodedCache.
 */
using System.Runtime.InteropServices;

namespace Messages
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class MessageTable
    {
        internal static byte[] EncodedBytes;

        internal static string[] DecodedCache;

        /// <summary>
        /// Reads size bytes starting at offset and stores the string in its cache slot, so later
        /// calls return the cached string.
        /// </summary>
        private static string Decode(int index, int offset, int size)
        {
            string text = System.Text.Encoding.UTF8.GetString(EncodedBytes, offset, size);
            DecodedCache[index] = text;
            return text;
        }

        public static string AccessDeniedText()
        {
            // The three slices fit end to end across the 87 bytes: 0 plus 13 is 13, 13 plus 56 is
            // 69, and 69 plus 18 is 87. Any new string must be appended, with its offset, size and
            // cache slot updated together.
            return DecodedCache[0] ?? Decode(0, 0, 13);
        }

        public static string LogPrefix()
        {
            return DecodedCache[1] ?? Decode(1, 13, 56);
        }

        public static string LoggerName()
        {
            return DecodedCache[2] ?? Decode(2, 69, 18);
        }

        static MessageTable()
        {
            // The size must match the number of accessors; a slot index past the end throws
            // IndexOutOfRangeException.
            DecodedCache = new string[3];
            EncodedBytes = new byte[87]
                    {
                        235, 200, 203, 204, 221, 220, 140, 201, 199, 205,
                        201, 196, 194, 228, 214, 192, 219, 207, 209, 215,
                        217, 159, 221, 157, 193, 195, 213, 210, 223, 209,
                        221, 214, 170, 232, 231, 228, 227, 238, 226, 233,
                        162, 243, 225, 243, 231, 234, 225, 241, 255, 233,
                        235, 183, 190, 204, 249, 233, 230, 250, 254, 246,
                        229, 185, 218, 244, 135, 142, 200, 212, 206, 172,
                        128, 130, 151, 135, 163, 141, 143, 130, 138, 145,
                        137, 179, 157, 149, 142, 154, 142
                    };
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // The mask depends on each byte's position, since every byte is XORed with its own
                // index and with 170. Because XOR undoes itself, masking new bytes uses the same
                // formula.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
