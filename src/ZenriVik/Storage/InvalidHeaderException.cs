/*
 * Builds the message for a save file whose leading bytes don't match the expected header. Bytes
 * are shown as lowercase two-digit hex, separated by spaces, inside parentheses. GetMessage picks
 * the too-small message when the file is shorter than the header, so the invalid-header formatter
 * never reads past the file's end.
 */
using System;
using System.Text;

namespace ZenriVik.Storage
{
    /// <summary>
    /// Indicates that the save file header differs from the header string.
    /// </summary>
    public class InvalidHeaderException : Exception
    {
        public InvalidHeaderException(byte[] headerBytes, byte[] saveFileBytes)
            : base(GetMessage(headerBytes, saveFileBytes))
        {
        }

        static string GetMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            // Equal lengths go to the invalid-header message.
            if (headerBytes.Length > saveFileBytes.Length) {
                return GetHeaderTooSmallMessage(headerBytes, saveFileBytes);
            }
            return GetInvalidHeaderMessage(headerBytes, saveFileBytes);
        }

        static string GetHeaderTooSmallMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            var sb = new StringBuilder();
            sb.Append("Save file is too small: ");
            sb.Append("Header alone has ");
            sb.Append(headerBytes.Length);
            sb.Append(" bytes, ");
            sb.Append("save file has ");
            sb.Append(saveFileBytes.Length);
            sb.Append(" bytes "); 
            char ch = '(';
            // The separator starts as '(' and then becomes a space, so bytes 0x0a and 0xff print
            // as (0a ff). An empty file prints only the closing parenthesis.
            for (int i = 0; i < saveFileBytes.Length; ++i) {
                sb.Append(ch);
                sb.AppendFormat("{0:x2}", saveFileBytes[i]);
                ch = ' ';
            }
            sb.Append(')');

            return sb.ToString();
        }

        static string GetInvalidHeaderMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            var sb = new StringBuilder();
            sb.Append("Save file header is invalid: ");
            sb.Append("Header should be ");
            char ch = '(';
            for (int i = 0; i < headerBytes.Length; ++i) {
                sb.Append(ch);
                sb.AppendFormat("{0:x2}", headerBytes[i]);
                ch = ' ';
            }
            sb.Append(") but save file start is ");
            ch = '(';
            // Reads only the first headerBytes.Length file bytes, which GetMessage guarantees
            // exist.
            for (int i = 0; i < headerBytes.Length; ++i) {
                sb.Append(ch);
                sb.AppendFormat("{0:x2}", saveFileBytes[i]);
                ch = ' ';
            }
            sb.Append(')');

            return sb.ToString();
        }
    }
}
