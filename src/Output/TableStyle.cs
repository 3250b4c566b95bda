/*
 * Holds the settings for drawing a table: margins, body and header fonts, header row and column
 * counts, line width, horizontal and vertical line settings, and column widths.
 */
using System.Drawing;

namespace SharedDatabase.Output
{
    public class TableStyle
    {
        public float MarginX;
        public float MarginY;
        public Font Font;
        public Font HeaderFont;
        public int TopHeadersCount;
        public int LeftHeadersCount;
        public float LineWidth;
        public TableLines HorizLines;
        public TableLines VertLines;
        public float[] ColumnWidths;
    }
}
