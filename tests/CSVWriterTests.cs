/*
 * Checks CSV text produced from DataTables and rows, both through the ToCSV extension and through
 * CSVWriter, by comparing whole output strings. Each test builds its own table, so tests share no
 * state. The expected text shows fields joined by commas, each row ending in a bare newline, and
 * the header built from column captions.
 */
using System;
using System.Data;
using System.Text;
using Fennerix.IO;
using Xunit;

namespace Fennerix.Tests
{
    public class CSVWriterTests
    {
        /// <summary>
        /// Expected body for Table(), shared by several tests.
        /// </summary>
        private const string Rows = "Ann,30\nBob,4\n";

        private static DataTable Table()
        {
            DataTable dt = new DataTable();
            // Captions differ from column names, so the header assertions prove the caption is
            // what gets written.
            dt.Columns.Add("n").Caption = "Name";
            dt.Columns.Add("a").Caption = "Age";
            dt.Rows.Add("Ann", "30");
            dt.Rows.Add("Bob", "4");
            return dt;
        }

        [Fact]
        public void ToCSVWritesHeaderAndRows()
        {
            Assert.Equal("Name,Age\n" + Rows, Table().ToCSV(true, false));
        }

        [Fact]
        public void ConstructorWritesTable()
        {
            Assert.Equal("Name,Age\n" + Rows, new CSVWriter(Table(), true, false).ToString());
        }

        [Fact]
        public void WriteTableWithoutHeaderGivesRows()
        {
            CSVWriter writer = new CSVWriter(false, false);
            writer.Write(Table());
            Assert.Equal(Rows, writer.ToString());
        }

        [Fact]
        public void WriteRowAppends()
        {
            DataTable dt = Table();
            CSVWriter writer = new CSVWriter();
            // Rows come out in the order they are written, not table order, so Bob comes first.
            writer.Write(dt.Rows[1]);
            writer.Write(dt.Rows[0]);
            Assert.Equal("Bob,4\nAnn,30\n", writer.ToString());
        }

        [Fact]
        public void ToByteArrayGivesUTF16WithoutBOM()
        {
            // Encoding.Unicode is little-endian UTF-16, and GetBytes adds no byte-order mark, so
            // equality shows ToByteArray adds none either.
            Assert.Equal(Encoding.Unicode.GetBytes(Rows), new CSVWriter(Table(), false, false).ToByteArray());
        }

        /// <summary>
        /// A value is quoted when it holds a comma, quote, space, LF or CR, with inner quotes
        /// doubled, e.g. a"b becomes "a""b". Outer spaces are trimmed first, so "  a  " stays bare.
        /// quoteall quotes both header and value.
        /// </summary>
        [Theory]
        [InlineData("a", false, "Cap\na\n")]
        [InlineData("a,b", false, "Cap\n\"a,b\"\n")]
        [InlineData("a\"b", false, "Cap\n\"a\"\"b\"\n")]
        [InlineData("a b", false, "Cap\n\"a b\"\n")]
        [InlineData("a\nb", false, "Cap\n\"a\nb\"\n")]
        [InlineData("a\rb", false, "Cap\n\"a\rb\"\n")]
        [InlineData("  a  ", false, "Cap\na\n")]
        [InlineData(null, false, "Cap\n\n")]
        [InlineData("a", true, "\"Cap\"\n\"a\"\n")]
        public void FieldRules(string value, bool quoteall, string expected)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("c").Caption = "Cap";
            // DBNull marks a null cell, which yields an empty line after the header.
            dt.Rows.Add(value ?? (object)DBNull.Value);
            Assert.Equal(expected, dt.ToCSV(true, quoteall));
        }

        [Fact]
        public void CallsAfterDisposeThrow()
        {
            CSVWriter writer = new CSVWriter();
            writer.Dispose();
            // Both writing and reading the result are expected to fail once the writer is
            // disposed.
            Assert.ThrowsAny<Exception>(() => writer.Write(Table()));
            Assert.ThrowsAny<Exception>(() => writer.ToString());
        }
    }
}
