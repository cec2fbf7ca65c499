/*
 * Holds four independent corner radii as a value type. It offers shorthand constructors, an
 * implicit conversion from one number, and value equality across all four corners.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Models {
	[TypeConverter(typeof(CornerRadiusTypeConverter))]
    public struct CornerRadius
    {
        public double TopLeft { get; set; }

        public double TopRight { get; set; }

        public double BottomRight { get; set; }

        public double BottomLeft { get; set; }

        /// <summary>
        /// True only when every corner is exactly 0. It compares with ==, so a NaN corner makes it
        /// false.
        /// </summary>
        internal bool IsDefault
        {
            get { return (TopLeft == 0 && TopRight == 0 && BottomRight == 0 && BottomLeft == 0); }
        }

        public CornerRadius(double uniformSize)
            : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {

        }

        /// <summary>
        /// Fills the diagonal pairs: new CornerRadius(4, 8) gives TopLeft 4, TopRight 8,
        /// BottomRight 4, BottomLeft 8.
        /// </summary>
        public CornerRadius(double horizontalSize, double verticalSize)
            : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {

        }

        /// <summary>
        /// Chains to this() so that all of the struct's backing fields are assigned before the
        /// property setters run.
        /// </summary>
        public CornerRadius(double topLeft, double topRight, double bottomRight, double bottomLeft)
            : this()
        {
            TopLeft = topLeft;
            TopRight = topRight;
            BottomRight = bottomRight;
            BottomLeft = bottomLeft;
        }

        /// <summary>
        /// Lets a plain number stand for a uniform radius: CornerRadius r = 5 sets all four corners
        /// to 5.
        /// </summary>
        public static implicit operator CornerRadius(double uniformSize)
        {
            return new CornerRadius(uniformSize);
        }

        /// <summary>
        /// Uses double.Equals for each corner, so two NaN corners count as equal here, unlike in
        /// IsUniform.
        /// </summary>
        bool Equals (CornerRadius other)
        {
            return TopLeft.Equals(other.TopLeft) && TopRight.Equals(other.TopRight) && BottomRight.Equals(other.BottomRight) && BottomLeft.Equals(other.BottomLeft);
        }

        public override bool Equals (object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is CornerRadius && Equals((CornerRadius) obj);
        }

        public override int GetHashCode ()
        {
            unchecked {
                // Mixes the four hashes in corner order by multiplying by 397 and applying XOR.
                // Unchecked lets the product wrap around instead of throwing.
                return ((((TopLeft.GetHashCode()*397) ^ TopRight.GetHashCode())*397 ^ BottomRight.GetHashCode())*397 ^ BottomLeft.GetHashCode());
            }
        }

        public static bool operator == (CornerRadius left, CornerRadius right)
        {
            return left.Equals(right);
        }

        public static bool operator != (CornerRadius left, CornerRadius right)
        {
            return !left.Equals(right);
        }

        public bool IsUniform()
        {
            return TopLeft == TopRight && TopLeft == BottomLeft && TopLeft == BottomRight;
        }
    }
}
