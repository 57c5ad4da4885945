/*
 * Reads the displayed text of cells from an Excel worksheet through Interop and returns name
 * lists, each taken from one column starting at the second row. _wsh must be assigned before any
 * call, since every reader goes through getsheet.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace welnolor
{
    class excel
    {
        public _Worksheet _wsh;

        /// <summary>
        /// x and y are a zero-based column and row, each shifted by one for Excel's one-based
        /// Cells; Text gives the cell's displayed string, not its raw value.
        /// </summary>
        public String getsheet(int x, int y)
        {
            Range re = (Range)_wsh.Cells[y + 1, x + 1];
            return (String)re.Text;
        }

        /// <summary>
        /// Reads column index 1 (Excel column B) at row i + 1, so i = 0 reads row 2 and the last
        /// read is row 1501.
        /// </summary>
        public String[] getcharactsname()
        {
            String[] name = new String[1500];

            for (int i = 0; i < 1500; i++)
            {
                name[i] = getsheet(1, i + 1);
            }

            return name;
        }

        public String[] getitemsname()
        {
            String[] name = new String[300];

            for (int i = 0; i < 300; i++)
            {
                name[i] = getsheet(3, i + 1);
            }

            return name;
        }

        public String[] getabilitysname()
        {
            String[] name = new String[1024];

            for (int i = 0; i < 255; i++)
            {
                name[i] = getsheet(5, i + 1);
            }

            return name;
        }


        /// <summary>
        /// Same pattern: column index 7 is Excel column H, read for 48 rows from row 2.
        /// </summary>
        public String[] getlastskillsname()
        {
            String[] name = new String[48];

            for (int i = 0; i < 48; i++)
            {
                name[i] = getsheet(7, i + 1);
            }

            return name;
        }

        public String[] getattributesname()
        {
            String[] name = new String[8];

            for (int i = 0; i < 8; i++)
            {
                name[i] = getsheet(9, i + 1);
            }

            return name;
        }
    }
}
