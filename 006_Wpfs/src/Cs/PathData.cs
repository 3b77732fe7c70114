/*
 * Holds a shape's geometry, fill, outline brush and outline width in plain properties, and builds
 * a WPF Path from them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Wpfs.Cs 
{
    public class PathData
    {
        private Geometry data;
        private Brush fill;
        private Double strokeThickness;
        private Brush stroke;
        public PathData() 
        {
        }
        public Geometry Data
        {
            get { return data; }
            set { data = value; }
        }

        public Brush Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        public Double StrokeThickness
        {
            get { return strokeThickness; }
            set { strokeThickness = value; }
        }

        public Brush Stroke
        {
            get { return stroke; }
            set { stroke = value; }
        }

        /// <summary>
        /// Each call makes a new Path, so one PathData can supply several shapes. strokeThickness
        /// starts at 0, which draws no outline until it is set.
        /// </summary>
        public Path ToPath()
        {
            Path path = new Path();
            path.Data = data;
            path.Fill = fill;
            path.Stroke = stroke;
            path.StrokeThickness = strokeThickness;
            return path;
        }
    }
}
