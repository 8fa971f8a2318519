/*
 * Holds a fraction that the constructor normalizes: the denominator is made positive, then both
 * parts are divided by their greatest common divisor. ToFraction turns text into this form. The
 * operators add two fractions, or compare one with a whole number by cross-multiplying instead of
 * dividing.
 */
using System;
using System.Globalization;
using App.Lcp;

namespace brariDex
{
    /// <summary>
    /// A share as a fraction in lowest terms, parsed from "a/b", a whole number or a decimal with a
    /// comma.
    /// </summary>
    [Serializable]
    public class Fraction
    {
        private long n = 0;
        private long d = 1;

        public Fraction() { }
        public Fraction(long numerator, long denominator)
        {
            if (denominator == 0) throw new FractionException("Menovateľ zlomku je 0");
            // Moving the sign onto the numerator keeps d positive, which Compare depends on: -1/-2
            // becomes 1/2.
            if (denominator < 0) { numerator = -numerator; denominator = -denominator; }
            long g = Gcd(Math.Abs(numerator), denominator);
            n = numerator / g;
            d = denominator / g;
        }
        /// <summary>
        /// Euclid's algorithm, for example Gcd(6, 4) goes to Gcd(4, 2), then Gcd(2, 0), giving 2,
        /// so 6/4 is stored as 3/2 and 0/5 as 0/1.
        /// </summary>
        private static long Gcd(long a, long b) { return b == 0 ? (a == 0 ? 1 : a) : Gcd(b, a % b); }

        public static Fraction ToFraction(string s)
        {
            long a, b;
            decimal m;
            s = (s ?? "").Trim();
            string[] p = s.Split('/');
            // Accepts only exactly one slash with a whole number on each side; "3/4/5" splits into
            // three parts and ends at the exception.
            if (p.Length == 2 && long.TryParse(p[0].Trim(), out a) && long.TryParse(p[1].Trim(), out b))
                return new Fraction(a, b);
            if (p.Length == 1 && long.TryParse(s, out a))
                return new Fraction(a, 1);
            // A comma is turned into a point, so "0,25" and "0.25" parse alike under the invariant
            // culture.
            if (p.Length == 1 && decimal.TryParse(s.Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out m))
            {
                long den = 1;
                // Shifts the decimal point until no fractional part remains: 0.25 becomes 2.5 with
                // den 10, then 25 with den 100, and the constructor reduces 25/100 to 1/4.
                while (m != decimal.Truncate(m)) { m *= 10; den *= 10; }
                return new Fraction((long)m, den);
            }
            throw new FractionException("Nesprávny zlomok: " + s);
        }

        /// <summary>
        /// The sum is built over the product of the denominators and reduced by the constructor:
        /// 1/2 + 1/3 gives (3 + 2)/6, that is 5/6.
        /// </summary>
        public static Fraction operator +(Fraction x, Fraction y) { return new Fraction(x.n * y.d + y.n * x.d, x.d * y.d); }
        /// <summary>
        /// n/d is compared with y as n against y*d, which keeps its sign only because d is
        /// positive: 3/2 against 1 gives 3 - 2 = 1, so the result is greater.
        /// </summary>
        private static int Compare(Fraction x, long y) { return (x.n - y * x.d).CompareTo(0); }
        public static bool operator ==(Fraction x, int y) { return Compare(x, y) == 0; }
        public static bool operator !=(Fraction x, int y) { return Compare(x, y) != 0; }
        public static bool operator >(Fraction x, int y) { return Compare(x, y) > 0; }
        public static bool operator <(Fraction x, int y) { return Compare(x, y) < 0; }
        public static bool operator >=(Fraction x, int y) { return Compare(x, y) >= 0; }
        public static bool operator <=(Fraction x, int y) { return Compare(x, y) <= 0; }

        public override string ToString() { return n.ToString() + "/" + d.ToString(); }
    }
}
