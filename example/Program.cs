/*
 * Builds a two-column table and prints it as CSV with a header row.
 */
using System;
using System.Data;
using Fennerix;

DataTable dt = new DataTable();
dt.Columns.Add("Name");
dt.Columns.Add("City");
dt.Rows.Add("Ann", "Paris, France");
dt.Rows.Add("Bob", "Rome");
Console.Write(dt.ToCSV(true, false));
