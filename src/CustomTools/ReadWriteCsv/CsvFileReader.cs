using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CustomTools.ReadWriteCsv
{
    /// <summary>
    /// The cells of one CSV row, in column order.
    /// </summary>
    public class CsvRow : List<string>
    {
    }

    /// <summary>
    /// Reads comma separated rows; a quoted cell may hold commas, line breaks and doubled quotes.
    /// </summary>
    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Clears row and fills it with the next row's cells; false at the end of the stream.
        /// </summary>
        public bool ReadRow(CsvRow row)
        {
            row.Clear();
            if (Peek() < 0)
                return false;

            var cell = new StringBuilder();
            var quoted = false;
            while (true)
            {
                var c = Read();
                if (quoted)
                {
                    if (c < 0)
                        break;
                    if (c != '"')
                        cell.Append((char)c);
                    else if (Peek() == '"')
                        cell.Append((char)Read());
                    else
                        quoted = false;
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c < 0 || c == '\n' || c == '\r')
                {
                    if (c == '\r' && Peek() == '\n')
                        Read();
                    break;
                }
                else
                {
                    cell.Append((char)c);
                }
            }

            row.Add(cell.ToString());
            return true;
        }
    }
}
