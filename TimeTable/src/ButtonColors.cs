/*
 * Holds two border colors and four fill colors for painting a button, grouped as a single value.
 */
using System.Drawing;


namespace TimeTable
{
    /// <summary>
    /// Being a struct, it is copied on assignment, and unset fields stay Color.Empty.
    /// </summary>
    public struct ButtonColors
    {
        public Color BorderColor1;      //边框颜色1
        public Color BorderColor2;      //边框颜色2
        public Color FillColor1;        //填充颜色1
        public Color FillColor2;        //填充颜色2
        public Color FillColor3;        //填充颜色3
        public Color FillColor4;        //填充颜色4
    }
}
