using System;
using System.Globalization;
namespace HybridAutomaton
{
    /// <summary>
    /// A real interval with separate open/closed ends and an explicit empty flag; all arithmetic
    /// returns new instances.
    /// </summary>
    [Serializable]
	public class Interval 
	{
		bool isEmpty;
		double minValue;
		double maxValue;
		bool leftSideIsOpen;
		bool rightSideIsOpen;
        /// <summary>
        /// Gets a value indicating whether the left side of the of this value is open.
        /// </summary>
        public bool LeftSideIsOpen
        {
            get { return leftSideIsOpen; }
            set { leftSideIsOpen = value; }
        }
        /// <summary>
        /// Gets a value indicating whether the right side of this value is open.
        /// </summary>
        public bool RightSideIsOpen
        {
            get { return rightSideIsOpen; }
            set { rightSideIsOpen = value; }
        }
        /// <summary>
        /// Gets a value indicating whether this instance covers a finite single point.
        /// </summary>
		public bool IsDouble 
        {
            // Single finite point, e.g. [3,3]; an infinite degenerate bound is not counted.
            get { return !isEmpty & minValue == maxValue & !double.IsInfinity(minValue); }
		}
        /// <summary>
        /// Gets a value indicating whether this instance is an empty interval.
        /// </summary>
		public bool IsEmpty { 
            get {return isEmpty;} 
		}
        public override bool Equals(object obj)
        {
            if (!(obj is Interval))
                return false;
            Interval i = (obj as Interval);
            return i.isEmpty == isEmpty && i.minValue == minValue && i.maxValue == maxValue && i.leftSideIsOpen == leftSideIsOpen && i.rightSideIsOpen == rightSideIsOpen;
        }
        public override int GetHashCode()
        {
            // Shift binds tighter than XOR, so only some terms are shifted before being combined.
            return isEmpty.GetHashCode() ^ minValue.GetHashCode() ^ maxValue.GetHashCode() << 8 ^ leftSideIsOpen.GetHashCode() << 12 ^ rightSideIsOpen.GetHashCode() << 14;
        }
        /// <summary>
        /// Meges this instance antotehr single value range.
        /// </summary>
        /// <param name="b">instance to merge this one with</param>
        /// <returns>New value covering both values</returns>
        public Interval Unite(Interval b)
        {

			// An empty receiver yields a copy of b, an empty b a copy of this one.
			if( this.IsEmpty )
				return new Interval(b);
			if( b.IsEmpty )
				return new Interval(this);
			double min;
			bool leftOpen;
            // On equal minima the point stays open only if both sides are open.
            if (b.MinValue <= MinValue)
            {
				min = b.MinValue;
				leftOpen = b.MinValue == this.MinValue ? this.LeftSideIsOpen & b.LeftSideIsOpen : b.LeftSideIsOpen;
			} else 
			{
				min = this.MinValue;
				leftOpen = this.LeftSideIsOpen;
			}
			double max;
			bool rightOpen;
            // On equal maxima the point stays open only if both sides are open.
            if (b.MaxValue >= MaxValue)
            {
				max = b.MaxValue;
				rightOpen = b.MaxValue == this.MaxValue ? this.RightSideIsOpen & b.RightSideIsOpen : b.RightSideIsOpen;
			} else 
			{
				max = this.MaxValue;
				rightOpen = this.RightSideIsOpen;
			}
			return new Interval( leftOpen, rightOpen, min, max );
        }
        public Interval Intersect(Interval b)
        {
            double min;
            bool leftOpen;
            if (b.MinValue >= MinValue)
            {
                min = b.MinValue;
                // On equal minima the intersection is open if either side is open; min>max
                // afterwards makes the result empty.
                leftOpen = b.MinValue == this.MinValue ? b.LeftSideIsOpen | this.LeftSideIsOpen : b.LeftSideIsOpen;
            } else 
            {
                min = this.MinValue;
                leftOpen = this.LeftSideIsOpen;
            }
            double max;
            bool rightOpen;
            if (b.MaxValue <= MaxValue)
            {
                max = b.MaxValue;
                rightOpen = b.MaxValue == this.MaxValue ? b.RightSideIsOpen | this.RightSideIsOpen : b.RightSideIsOpen;
            } else 
            {
                max = this.MaxValue;
                rightOpen = this.RightSideIsOpen;
            }
            return new Interval( leftOpen, rightOpen, min, max, this.IsEmpty | b.IsEmpty );
        }

		/// <summary>
		/// Takes the smallest and largest of the four corner products, each end inheriting open
		/// flags from the two bounds that produced it, e.g. [-1,2]*[3,4] gives [-4,8].
		/// </summary>
		public static Interval operator *(Interval a,Interval b)
		{
			double minP = product(a.MinValue, b.MinValue);
            double maxP = product(a.MinValue, b.MinValue);
			bool minOpen = a.LeftSideIsOpen | b.LeftSideIsOpen;
            bool maxOpen = a.LeftSideIsOpen | b.LeftSideIsOpen;
            double minMaxP = product(a.MinValue, b.MaxValue);
            if (minMaxP < minP)
            {
                minP = minMaxP;
                minOpen = a.LeftSideIsOpen | b.RightSideIsOpen;
            }
			minMaxP = product(a.MaxValue, b.MaxValue);
			if (minMaxP < minP)
			{
				minP = minMaxP;
				minOpen = a.RightSideIsOpen | b.RightSideIsOpen;
			}
            minMaxP = product(a.MaxValue, b.MinValue);
            if (minMaxP < minP)
            {
                minP = minMaxP;
                minOpen = a.RightSideIsOpen | b.LeftSideIsOpen;
            }
            double maxMinP = product(a.MinValue, b.MaxValue);
            if (maxMinP > maxP)
            {
                maxP = maxMinP;
                maxOpen = a.LeftSideIsOpen | b.RightSideIsOpen;
            }
            maxMinP = product(a.MaxValue, b.MaxValue);
            if (maxMinP > maxP)
            {
                maxP = maxMinP;
                maxOpen = a.RightSideIsOpen | b.RightSideIsOpen;
            }
            maxMinP = product(a.MaxValue, b.MinValue);
            if (maxMinP > maxP)
            {
                maxP = maxMinP;
                maxOpen = a.RightSideIsOpen | b.LeftSideIsOpen;
            }
            return new Interval( minOpen, maxOpen, minP, maxP, a.IsEmpty | b.IsEmpty );
		}

		/// <summary>
		/// A bound product in which zero meets an infinite bound is zero, as an infinite bound is
		/// never reached.
		/// </summary>
		private static double product(double x, double y)
		{
			return (x == 0.0 || y == 0.0) ? 0.0 : x * y;
		}
        public Interval Reciprocal()
        {
            // A zero bound maps to infinity and is then marked open, e.g. [0,2] gives ]0.5? no:
            // [0.5,+inf[ as 1/2 then +inf.
            double max = MaxValue == 0.0? double.NegativeInfinity : 1.0 / MaxValue;
            double min = MinValue == 0.0? double.PositiveInfinity : 1.0 / MinValue;
            return new Interval(double.IsInfinity(max) | rightSideIsOpen, double.IsInfinity(min) | leftSideIsOpen, max, min);
        }

		public static Interval operator /(Interval a, Interval b)
		{
            // A divisor strictly straddling zero gives the open whole line; divisors touching zero
            // at one end go through Reciprocal.
            if (b.MinValue < 0.0 && b.MaxValue > 0.0)
            {
				return new Interval(true, true, double.NegativeInfinity, double.PositiveInfinity );	
            }
            return a * b.Reciprocal();
		}
		
		public static Interval operator +(Interval a,Interval b)
		{
		    return new Interval( a.LeftSideIsOpen | b.LeftSideIsOpen, a.RightSideIsOpen | b.RightSideIsOpen, a.MinValue + b.MinValue, a.MaxValue + b.MaxValue, a.IsEmpty | b.IsEmpty );
		}

		public static Interval operator -(Interval a)
		{
			// Negation swaps and negates the bounds and their open flags and keeps the empty flag.
			return new Interval(a.RightSideIsOpen, a.LeftSideIsOpen, -a.MaxValue, -a.MinValue, a.IsEmpty);
			
		}

		public static Interval operator -(Interval a,Interval b)
		{
			return a + -b;
		}

		
		public override string ToString()
		{
            // Both ends infinite prints as the whole line, whatever the open flags say.
            if (double.IsInfinity(MinValue) && double.IsInfinity(MaxValue))
                return "in ]-inf,inf[";
            string s1 = string.Format(NumberFormatInfo.InvariantInfo, "{0:G}", MaxValue);
            if (IsDouble)
                return string.Format(MaxValue < 0 ? "({0})" : "{0}",s1);
            if (double.IsInfinity(MinValue))
                return string.Format("<{0} {1}", rightSideIsOpen ? "" : "=", s1);
            string s0 = string.Format(NumberFormatInfo.InvariantInfo, "{0:G}", MinValue);
            if (double.IsInfinity(MaxValue))
                return string.Format(">{0} {1}", leftSideIsOpen ? "" : "=", s0);
            // French notation: "]" on the left or "[" on the right marks an open end, e.g. "in
            // ]0,1]".
            return string.Format("in {0}{1},{2}{3}",leftSideIsOpen ? "]" : "[",s0,s1,RightSideIsOpen ? "[" : "]");
		}
        /// <summary>
        /// Checks whether a specific value is contained in this instance.
        /// </summary>
        /// <param name="x">
        /// Value to cehck for containment.
        /// </param>
        /// <returns>
        /// A value indicating whether the given value is contained in this instance.
        /// </returns>
        public bool Contains(double x)
        {
            // Closed ends include the bound itself; the empty flag is not consulted.
            return (x > MinValue || (!leftSideIsOpen && x == MinValue)) && (x < MaxValue || (!rightSideIsOpen && x == MaxValue));
        }
        /// <summary>
        /// Checks whether a given interval is contained in this instance.
        /// </summary>
        /// <param name="i">Given Interval.</param>
        /// <returns>
        /// A value indicating whether the given intervals containsed is in this instance.
        /// </returns>
        public bool Contains(Interval i)
        {
            // An end of this interval may be open at a shared bound only if the other interval is
            // also open there.
            return ((MinValue < i.MinValue) || (MinValue == i.MinValue && (!leftSideIsOpen || i.LeftSideIsOpen))) && ((MaxValue > i.MaxValue) || (MaxValue == i.MaxValue && (!rightSideIsOpen || i.RightSideIsOpen)));
			}
        /// <summary>
        /// Powers the interval to the given exponent.
        /// </summary>
        /// <param name="exponent">Exponent</param>
        /// <returns>new instance with the interval to the power of the exponent</returns>
        public Interval Power(int exponent)
        {
			// Even exponents fold negatives over zero, so monotone cases keep order and mixed-sign
			// cases start at 0; the power zero is 1 everywhere.
			if (exponent == 0)
				return new Interval(1.0);
			if((exponent&1) == 0)
			{
                if (MinValue >= 0.0)
                    return new Interval(leftSideIsOpen, rightSideIsOpen, Math.Pow(MinValue,exponent), Math.Pow(MaxValue,exponent));
                else if (MaxValue< 0.0)
                    return new Interval(rightSideIsOpen, leftSideIsOpen, Math.Pow(MaxValue,exponent), Math.Pow(MinValue,exponent));
				// The larger magnitude end decides openness of the top; on equal magnitudes it is
				// reached unless both ends are open.
				bool isOpen = Math.Abs(MinValue) > Math.Abs(MaxValue)? leftSideIsOpen : (Math.Abs(MinValue) == Math.Abs(MaxValue) ? leftSideIsOpen & RightSideIsOpen : RightSideIsOpen);
				return new Interval(false, isOpen, 0.0,Math.Max(Math.Pow(MinValue,exponent),Math.Pow(MaxValue,exponent)));
			}
			// Odd powers keep order and flags, e.g. [-2,3] cubed gives [-8,27].
			return new Interval(leftSideIsOpen, rightSideIsOpen, Math.Pow(MinValue,exponent),Math.Pow(MaxValue,exponent));
		}

        /// <summary>
        /// Constructor for a single value.
        /// </summary>
        /// <param name="value">Interval with that value</param>
        public Interval(double value)
            : this (false,false,value,value)
        {
        }
        /// <summary>
        /// Constructor for closed or open intervalls.
        /// </summary>
        /// <param name="_minopen">flag whether the left side of the intervall is open.</param>
        /// <param name="_maxopen">flag whether the right side of the intervall is open.</param>
        /// <param name="_min">lowest value contained in this instance.</param>
        /// <param name="_max">highst value contained in this instance.</param>
		public Interval( bool _minopen, bool _maxopen, double _min, double _max ) 
            : this(_minopen,_maxopen,_min,_max, false)
		{
		}

        /// <summary>
        /// Constructor for closed or open intervalls and a single point, empty interval.
        /// </summary>
        /// <param name="_minopen">flag whether the left side of the intervall is open.</param>
        /// <param name="_maxopen">flag whether the right side of the intervall is open.</param>
        /// <param name="_min">lowest value contained in this instance.</param>
        /// <param name="_max">highst value contained in this instance.</param>
        /// <param name="_empty">flag whether this instance is the empty interval</param>
        public Interval( bool _minopen, bool _maxopen, double _min, double _max, bool _empty )
		{
            // A reversed pair such as (3,1) is marked empty even when _empty is false.
            isEmpty = _empty | _min > _max;
			leftSideIsOpen = _minopen;
			rightSideIsOpen = _maxopen;
            MinValue = _min;
			MaxValue = _max;
		}
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="i">interval to copy</param>
        public Interval(Interval i)
        {
            isEmpty = i.IsEmpty;
            MinValue = i.MinValue;
            MaxValue = i.MaxValue;
            rightSideIsOpen = i.rightSideIsOpen;
            leftSideIsOpen = i.leftSideIsOpen;
        }

        public double MinValue
        {
            get
            {
                return this.minValue;
            }
            set
            {
                this.minValue = value;
            }
        }

        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                this.maxValue = value;
            }
        }


    }
}
