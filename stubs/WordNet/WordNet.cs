// Stands in for the outside library Word.Net (namespace Word.Net), which wrote Word documents.
// This is a small replacement written from the program's callers (the Print buttons of the
// timetable and work-allotment forms); it holds only the members they call. It writes RTF,
// which Word and LibreOffice open under the .doc names the callers give.
// Units, as worked out from the numbers the callers pass: table width, table offset and row
// heights in twips (1/1440 inch); column widths are relative shares of the table width (the
// callers pass sets that add up to 100, or equal values); padding and border widths in pixels
// (1/96 inch).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Word.Net
{
    public enum WordTextAlign
    {
        Left,
        Center
    }

    /// <summary>
    /// Page size and margins, kept in twips.
    /// </summary>
    public class WordDocumentFormat
    {
        internal int Width, Height, Left, Right, Top, Bottom;
        internal bool Landscape;

        /// <summary>Letter portrait with 0.75 inch margins.</summary>
        public static WordDocumentFormat Letter_8_5x11
        {
            get { return InInches(8.5, 11, 0.75, 0.75, 0.75, 0.75); }
        }

        /// <summary>Letter landscape (11 x 8.5 inches) with 0.75 inch margins.</summary>
        public static WordDocumentFormat Letter_8_5x11_Horizontal
        {
            get
            {
                WordDocumentFormat format = InInches(11, 8.5, 0.75, 0.75, 0.75, 0.75);
                format.Landscape = true;
                return format;
            }
        }

        public static WordDocumentFormat InInches(double width, double height, double left, double right, double top, double bottom)
        {
            WordDocumentFormat format = new WordDocumentFormat();
            format.Width = Twips(width);
            format.Height = Twips(height);
            format.Left = Twips(left);
            format.Right = Twips(right);
            format.Top = Twips(top);
            format.Bottom = Twips(bottom);
            format.Landscape = width > height;
            return format;
        }

        private static int Twips(double inches)
        {
            return (int)Math.Round(inches * 1440);
        }
    }

    public class WordDocument
    {
        private readonly WordDocumentFormat format;
        private readonly StringBuilder body = new StringBuilder();
        private readonly List<string> fonts = new List<string>();
        private readonly List<Color> colors = new List<Color>();
        private Font font = new Font("Arial", 12);
        private Color foreground = Color.Black;
        private WordTextAlign align = WordTextAlign.Left;
        private int pageNumberStart;

        public WordDocument(WordDocumentFormat format)
        {
            this.format = format;
        }

        public void SetFont(Font font)
        {
            this.font = font;
        }

        public void SetTextAlign(WordTextAlign align)
        {
            this.align = align;
        }

        public void SetForegroundColor(Color color)
        {
            foreground = color;
        }

        /// <summary>Text background: none (the only form the callers use), so nothing to record.</summary>
        public void SetFontBackgroundColor()
        {
        }

        public void WriteLine()
        {
            WriteLine("");
        }

        public void WriteLine(string text)
        {
            body.Append("\\pard\\plain").Append(Align(align)).Append(Run(font, foreground, text)).Append("\\par\n");
        }

        /// <summary>Puts a centred page number in the footer, counting from the given number.</summary>
        public void SetPageNumbering(int start)
        {
            pageNumberStart = start;
        }

        /// <summary>A table of rows x cols cells in the given font and text colour; padding in pixels.</summary>
        public WordTable NewTable(Font font, Color color, int rows, int cols, int padding)
        {
            return new WordTable(this, font, color, rows, cols, padding);
        }

        public void SaveToFile(string path)
        {
            // The footer is built first, so that its font is in the font table.
            string footer = "";
            if (pageNumberStart > 0)
            {
                footer = "\\pgnrestart\\pgnstarts" + pageNumberStart + "\n{\\footer\\pard\\plain\\qc" + FontCode(font)
                    + "{\\field{\\*\\fldinst PAGE}{\\fldrslt " + pageNumberStart + "}}\\par}";
            }
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0\n{\\fonttbl");
            for (int i = 0; i < fonts.Count; i++)
            {
                rtf.Append("{\\f").Append(i).Append("\\fnil ").Append(Escape(fonts[i])).Append(";}");
            }
            rtf.Append("}\n{\\colortbl ;");
            foreach (Color c in colors)
            {
                rtf.Append("\\red").Append(c.R).Append("\\green").Append(c.G).Append("\\blue").Append(c.B).Append(";");
            }
            rtf.Append("}\n");
            rtf.Append("\\paperw").Append(format.Width).Append("\\paperh").Append(format.Height);
            rtf.Append("\\margl").Append(format.Left).Append("\\margr").Append(format.Right);
            rtf.Append("\\margt").Append(format.Top).Append("\\margb").Append(format.Bottom);
            rtf.Append(format.Landscape ? "\\landscape" : "").Append("\n\\sectd");
            rtf.Append("\\pgwsxn").Append(format.Width).Append("\\pghsxn").Append(format.Height);
            rtf.Append("\\marglsxn").Append(format.Left).Append("\\margrsxn").Append(format.Right);
            rtf.Append("\\margtsxn").Append(format.Top).Append("\\margbsxn").Append(format.Bottom);
            rtf.Append(format.Landscape ? "\\lndscpsxn" : "");
            rtf.Append(footer).Append("\n").Append(body).Append("}\n");
            File.WriteAllText(path, rtf.ToString(), Encoding.ASCII);
        }

        internal int TextWidth
        {
            get { return format.Width - format.Left - format.Right; }
        }

        internal void AppendRaw(string rtf)
        {
            body.Append(rtf);
        }

        internal int ColorIndex(Color color)
        {
            for (int i = 0; i < colors.Count; i++)
            {
                if (colors[i].ToArgb() == color.ToArgb())
                    return i + 1;
            }
            colors.Add(color);
            return colors.Count;
        }

        internal string FontCode(Font f)
        {
            // The name asked for, not the one the system substituted for it (Arial may be missing here).
            string name = f.OriginalFontName ?? f.Name;
            int index = fonts.IndexOf(name);
            if (index < 0)
            {
                fonts.Add(name);
                index = fonts.Count - 1;
            }
            return "\\f" + index + "\\fs" + (int)Math.Round(f.SizeInPoints * 2) + (f.Bold ? "\\b" : "");
        }

        internal string Run(Font f, Color color, string text)
        {
            return "{" + FontCode(f) + "\\cf" + ColorIndex(color) + " " + Escape(text) + "}";
        }

        internal static string Align(WordTextAlign a)
        {
            return a == WordTextAlign.Center ? "\\qc" : "\\ql";
        }

        /// <summary>Escapes \ { }, turns "\n" into a line break and other non-ASCII into \uN?.</summary>
        internal static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in text ?? "")
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                    sb.Append('\\').Append(ch);
                else if (ch == '\n')
                    sb.Append("\\line ");
                else if (ch == '\r')
                    continue;
                else if (ch == '\t')
                    sb.Append("\\tab ");
                else if (ch > 127)
                    sb.Append("\\u").Append((short)ch).Append('?');
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }
    }

    public class WordTable
    {
        private readonly WordDocument document;
        private readonly Color color;

        public readonly WordRow[] Rows;
        public readonly WordColumn[] Columns;
        private bool[] outer = new bool[4];
        private Color outerColor;
        private int outerWidth;

        internal WordTable(WordDocument document, Font font, Color color, int rows, int cols, int padding)
        {
            this.document = document;
            this.color = color;
            Rows = new WordRow[rows];
            for (int r = 0; r < rows; r++)
            {
                Rows[r] = new WordRow(cols, font, padding);
            }
            Columns = new WordColumn[cols];
            for (int c = 0; c < cols; c++)
            {
                Columns[c] = new WordColumn();
            }
        }

        public WordCell Cell(int row, int col)
        {
            return Rows[row][col];
        }

        /// <summary>Relative column widths, one per column.</summary>
        public void SetColumnsWidth(int[] widths)
        {
            for (int c = 0; c < widths.Length && c < Columns.Length; c++)
            {
                Columns[c].SetWidth(widths[c]);
            }
        }

        /// <summary>The outer border of the table; it wins over the cells' own borders on the edges.</summary>
        public void SetBorders(Color color, int width, bool top, bool bottom, bool left, bool right)
        {
            outerColor = color;
            outerWidth = width;
            outer = new bool[] { top, bottom, left, right };
        }

        /// <summary>
        /// Appends the table to the document, width twips wide (narrowed to the text width of the
        /// page if wider) and indented by offset twips.
        /// </summary>
        public void SaveToDocument(int width, int offset)
        {
            width = Math.Min(width, document.TextWidth - offset);
            int total = 0;
            foreach (WordColumn column in Columns)
            {
                total += column.Width;
            }
            int[] edges = new int[Columns.Length];
            int sum = 0;
            for (int c = 0; c < Columns.Length; c++)
            {
                sum += Columns[c].Width;
                edges[c] = offset + (int)((long)width * sum / total);
            }

            StringBuilder rtf = new StringBuilder();
            for (int r = 0; r < Rows.Length; r++)
            {
                WordRow row = Rows[r];
                StringBuilder text = new StringBuilder();
                rtf.Append("\\trowd\\trgaph0\\trleft").Append(offset);
                if (row.Height > 0)
                    rtf.Append("\\trrh").Append(row.Height);
                for (int c = 0; c < Columns.Length; c += Math.Max(1, row[c].ColSpan))
                {
                    WordCell cell = row[c];
                    int last = Math.Min(Columns.Length, c + Math.Max(1, cell.ColSpan)) - 1;
                    int pad = cell.Padding * 15;
                    rtf.Append("\\clpadl").Append(pad).Append("\\clpadfl3\\clpadr").Append(pad).Append("\\clpadfr3");
                    rtf.Append("\\clpadt").Append(pad).Append("\\clpadft3\\clpadb").Append(pad).Append("\\clpadfb3");
                    rtf.Append(Border("t", cell, 0, r == 0));
                    rtf.Append(Border("b", cell, 1, r == Rows.Length - 1));
                    rtf.Append(Border("l", cell, 2, c == 0));
                    rtf.Append(Border("r", cell, 3, last == Columns.Length - 1));
                    rtf.Append("\\cellx").Append(edges[last]).Append("\n");
                    text.Append("\\pard\\plain\\intbl").Append(WordDocument.Align(cell.Align));
                    text.Append(document.Run(cell.Font, color, cell.Text.ToString())).Append("\\cell\n");
                }
                rtf.Append(text).Append("\\row\n");
            }
            document.AppendRaw(rtf.ToString());
        }

        private string Border(string side, WordCell cell, int index, bool edge)
        {
            Color c;
            int w;
            if (edge && outer[index])
            {
                c = outerColor;
                w = outerWidth;
            }
            else if (cell.Borders[index] && cell.BorderWidth > 0)
            {
                c = cell.BorderColor;
                w = cell.BorderWidth;
            }
            else
                return "";
            return "\\clbrdr" + side + "\\brdrs\\brdrw" + w * 15 + "\\brdrcf" + document.ColorIndex(c);
        }
    }

    public class WordRow
    {
        private readonly WordCell[] cells;
        internal int Height;

        internal WordRow(int cols, Font font, int padding)
        {
            cells = new WordCell[cols];
            for (int c = 0; c < cols; c++)
            {
                cells[c] = new WordCell(font, padding);
            }
        }

        public WordCell this[int col]
        {
            get { return cells[col]; }
        }

        /// <summary>Least height in twips; 0 lets the row fit its text.</summary>
        public void SetRowHeight(int height)
        {
            Height = height;
        }
    }

    public class WordColumn
    {
        internal int Width = 1;

        /// <summary>Relative share of the table width.</summary>
        public void SetWidth(int width)
        {
            Width = width;
        }
    }

    public class WordCell
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal Font Font;
        internal WordTextAlign Align = WordTextAlign.Left;
        internal int Padding;
        internal bool[] Borders = new bool[4];
        internal Color BorderColor;
        internal int BorderWidth;

        /// <summary>Number of columns this cell covers; the cells it covers are not written.</summary>
        public int ColSpan = 1;

        internal WordCell(Font font, int padding)
        {
            Font = font;
            Padding = padding;
        }

        /// <summary>Adds text to the cell; a "\n" is a line break.</summary>
        public void Write(string text)
        {
            Text.Append(text);
        }

        public void SetFont(Font font)
        {
            Font = font;
        }

        public void SetTextAlign(WordTextAlign align)
        {
            Align = align;
        }

        /// <summary>Padding on all four sides, in pixels.</summary>
        public void SetCellPadding(int padding)
        {
            Padding = padding;
        }

        public void SetBorders(Color color, int width, bool top, bool bottom, bool left, bool right)
        {
            BorderColor = color;
            BorderWidth = width;
            Borders = new bool[] { top, bottom, left, right };
        }
    }
}
