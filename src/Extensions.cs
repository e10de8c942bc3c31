/*
 * Turns a DataTable into CSV text by writing it through a CSVWriter and returning the buffered
 * string.
 */
using System.Data;
using Fennerix.IO;

namespace Fennerix
{
    public static class Extensions
    {
        public static string ToCSV(this DataTable dt, bool header, bool quoteall)
        {
            using (CSVWriter writer = new CSVWriter(header, quoteall))
            {
                writer.Write(dt);
                return writer.ToString();
            }
        }
    }
}
