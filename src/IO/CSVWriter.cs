/*
 * Builds CSV text in memory from DataTable or DataRow values. The header and quote-all flags set
 * at construction apply to every Write. Write(DataTable) can first emit the column captions, then
 * sends each row through Write(DataRow), which passes each field to WriteItem. Output builds up
 * across calls until ToString or ToByteArray reads it.
 */
using System;
using System.Text;
using System.IO;
using System.Data;

namespace Fennerix.IO
{
    public class CSVWriter : IDisposable
    {
        private StringWriter lWriter = null;
        private bool lHeader = false;
        private bool lQuoteall = false;

        public CSVWriter()
        {
            lWriter = new System.IO.StringWriter();
        }

        public CSVWriter(bool header, bool quoteall) : this()
        {
            lHeader = header;
            lQuoteall = quoteall;
        }

        /// <summary>
        /// Writes the table immediately, so ToString called afterwards already returns the full
        /// CSV.
        /// </summary>
        public CSVWriter(DataTable dt, bool header, bool quoteall) : this(header, quoteall)
        {
            Write(dt);
        }

        public void Write(DataTable dt)
        {
            if (lHeader)
            {
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    WriteItem(lWriter, dt.Columns[c].Caption);
                    if (c < dt.Columns.Count - 1) lWriter.Write(',');
                    else lWriter.Write('\n');
                }
            }

            foreach (DataRow dr in dt.Rows)
            {
                Write(dr);
            }
        }

        public void Write(DataRow dr)
        {
            for (int c = 0; c < dr.Table.Columns.Count; c++)
            {
                WriteItem(lWriter, dr[c]);
                if (c < dr.Table.Columns.Count - 1) lWriter.Write(',');
                else lWriter.Write('\n');
            }
        }

        private void WriteItem(System.IO.TextWriter stream, Object item)
        {
            // A null item writes nothing, leaving an empty field between the commas; DBNull values
            // go through ToString and become empty strings.
            if (item == null) return;

            string s = item.ToString().Trim();
            // Text is trimmed first, so only inner spaces force quoting; a value such as say "hi"
            // becomes "say ""hi""" with each inner quote doubled.
            if (lQuoteall || s.IndexOfAny("\",\n\r ".ToCharArray()) > -1)
            {
                stream.Write("\"" + s.Replace("\"", "\"\"") + "\"");
            }
            else
            {
                stream.Write(s);
            }
        }

        public override string ToString()
        {
            lWriter.Flush();
            return lWriter.ToString();
        }

        public byte[] ToByteArray()
        {
            // StringWriter reports UTF-16 as its encoding, so these bytes are UTF-16.
            return lWriter.Encoding.GetBytes(ToString());
        }

        public void Dispose()
        {
            lWriter.Close();
            lWriter.Dispose();
            // Once the buffer is dropped, later calls fail, so read ToString before disposing, as
            // the extension does inside its using block.
            lWriter = null;
        }
    }
}
