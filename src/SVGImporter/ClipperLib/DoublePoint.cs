/*
 * A mutable pair of double coordinates, built from two values, another DoublePoint, or an
 * IntPoint's X and Y.
 */
namespace SVGImporter.ClipperLib
{
    public struct DoublePoint
    {
        public double X;
        public double Y;

        public DoublePoint(double x = 0, double y = 0) { X = x; Y = y; }
        public DoublePoint(DoublePoint dp) { X = dp.X; Y = dp.Y; }
        public DoublePoint(IntPoint ip) { X = ip.X; Y = ip.Y; }
    }
} //end ClipperLib namespace
