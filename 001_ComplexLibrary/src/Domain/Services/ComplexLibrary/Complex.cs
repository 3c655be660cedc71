/*
 * Provides a complex number kept in polar form, as a magnitude and an angle in radians, with
 * arithmetic, conjugate, square root and part extraction. Addition and subtraction convert both
 * operands to rectangular form through ma2ri, combine them, and convert back through ri2ma.
 * Multiplication and division work directly on magnitudes and angles through prod and divi. Norm
 * and NormAng bring values into a form with a non-negative magnitude and an angle in [-PI, PI).
 * Norm edits the object passed to it, so operators that normalize their operands also change the
 * caller's instances.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.ComplexLibrary

{
    // Complex number class (polar)
    public class Complex
    {
        const double PI = 3.141592653589793;
        public double mag;	// magnitude
        public double ang;	//  angle (radians)

        // constructors
        public Complex(double mag, double ang)
        {
            this.mag = mag; this.ang = ang;
        }

        public Complex()
        {
            mag = 0; ang = 0;
        }

        public Complex(Complex c)
        {
            this.ang = c.ang; this.mag = c.mag;
        }

        /// <summary>
        /// The bool parameter only selects this overload; its value is never read. For example,
        /// (-1, 1) gives a magnitude of about 1.414 and an angle of 3PI/4.
        /// </summary>
        public Complex(double real, double imag, bool ri)
        {
            ReIm cnum = new ReIm();
            cnum.real = real; cnum.imag = imag;
            mag = ri2ma(cnum).mag;
            ang = ri2ma(cnum).ang;
        }

        // convert between magnitude / angle and real / imaginary
        static ReIm ma2ri(Complex c)
        {
            ReIm cnum = new ReIm();
            // Norm changes c in place, so the caller's object is left normalized too.
            c = Norm(c);
            cnum.real = c.mag * Math.Cos(c.ang);
            cnum.imag = c.mag * Math.Sin(c.ang);
            return cnum;
        }

        static Complex ri2ma(ReIm c)
        {
            Complex cnum = new Complex();
            cnum.mag = Math.Sqrt(c.real * c.real + c.imag * c.imag);
            // Atan alone returns only angles in (-PI/2, PI/2), so the quadrant is fixed by the
            // signs. For example, real -1 and imag -1 gives atan(1) - PI = -3PI/4.
            if (c.real > 0)
                cnum.ang = Math.Atan(c.imag / c.real);
            else if ((c.real < 0) && (c.imag >= 0))
                cnum.ang = Math.Atan(c.imag / c.real) + PI;
            else if ((c.real < 0) && (c.imag < 0))
                cnum.ang = Math.Atan(c.imag / c.real) - PI;
            else if ((c.real == 0) && (c.imag > 0))
                cnum.ang = PI / 2;
            else if ((c.real == 0) && (c.imag < 0))
                cnum.ang = -PI / 2;
            else if ((c.real == 0) && (c.imag == 0))
                cnum.ang = 0;
            return cnum;
        }

        // contrain angle between -pi and pi
        static double NormAng(double ang)
        {
            // Shifts by whole turns until the angle lies in [-PI, PI). For example, 7 becomes
            // about 0.717, and PI becomes -PI.
            while (((ang >= PI) || (ang < -PI)))
            {
                if (ang > 0)
                    ang = ang - 2 * PI;
                else
                    ang = ang + 2 * PI;
            }
            return ang;
        }

        // normalize so that the magnitude is positive
        static Complex Norm(Complex c)
        {
            // A negative magnitude is the same point turned by half a turn. For example, (-2, 0)
            // becomes (2, PI) and then (2, -PI).
            if (c.mag < 0)
            {
                c.mag = c.mag * -1;
                c.ang = c.ang + PI;
            }
            c.ang = NormAng(c.ang);
            return c;
        }


        // overload operators
        public static Complex operator +(Complex c1, Complex c2)
        {
            //rectangular form	
            ReIm num1 = new ReIm();
            ReIm num2 = new ReIm();
            //rectangular solution
            ReIm num3 = new ReIm();
            num1 = ma2ri(c1); //convert to rectangular form
            num2 = ma2ri(c2); //convert to rectangular form 	
            num3.real = (num1.real + num2.real);
            num3.imag = (num1.imag + num2.imag);
            return ri2ma(num3); //return as polar	
        }

        public static Complex operator +(double r, Complex c)
        {
            // r is used as a magnitude at angle 0. A negative r is still the real value r, because
            // ma2ri normalizes it to the angle -PI.
            return new Complex(r, 0) + c;
        }

        public static Complex operator -(Complex c1, Complex c2)
        {

            ReIm num1 = new ReIm(); //rectangular form
            ReIm num2 = new ReIm(); // rectangular form
            ReIm num3 = new ReIm(); //rectangular solution
            num1 = ma2ri(c1); //convert to rectangular form
            num2 = ma2ri(c2); //convert to rectangular form						
            num3.real = (num1.real - num2.real);
            num3.imag = (num1.imag - num2.imag);
            return ri2ma(num3); //return as polar
        }

        static Complex prod(Complex c1, Complex c2)
        {
            Complex num3 = new Complex(); //solution
            c1 = Norm(c1);
            c2 = Norm(c2);
            // Magnitudes multiply and angles add. For example, (2, PI/2) times (3, PI/2) gives (6,
            // PI), which is normalized to (6, -PI).
            num3.mag = c1.mag * c2.mag;
            num3.ang = (c1.ang + c2.ang);
            num3 = Norm(num3);
            return num3;
        }

        public static Complex operator *(Complex c1, Complex c2)
        {
            return prod(c1, c2);
        }

        public static Complex operator *(Complex c, double r)
        {
            Complex real = new Complex(r, 0);
            return prod(c, real);
        }

        public static Complex operator *(double r, Complex c)
        {
            Complex real = new Complex(r, 0);
            return prod(real, c);
        }

        static Complex divi(Complex c1, Complex c2)
        {
            // A zero divisor gives a magnitude of Double.MaxValue at angle 0 instead of an
            // infinity or a NaN.
            if (c2.mag == 0)
                return new Complex(Double.MaxValue, 0);
            Complex num3 = new Complex(); //solution
            c1 = Norm(c1);
            c2 = Norm(c2);
            num3.mag = c1.mag / c2.mag;
            // For example, (6, 0) divided by (2, PI/2) gives (3, -PI/2).
            num3.ang = (c1.ang - c2.ang);
            num3 = Norm(num3);
            return num3;
        }

        public static Complex operator /(Complex c1, Complex c2)
        {
            return (divi(c1, c2));
        }


        public static Complex operator /(Complex c, double r)
        {
            Complex real = new Complex(r, 0);
            return divi(c, real);
        }

        public static Complex operator /(double r, Complex c)
        {
            Complex real = new Complex(r, 0);
            return divi(real, c);
        }

        // conjugate
        public static Complex cnjg(Complex c)
        {
            // Only the angle is negated and wrapped; the magnitude is passed through without
            // normalizing.
            return new Complex(c.mag, NormAng((-c.ang)));
        }

        // square root
        public static Complex sqrt(Complex c)
        {
            // The copy keeps Norm from changing the argument. Halving an angle in [-PI, PI) gives
            // the root whose angle lies in [-PI/2, PI/2). For example, (4, PI) becomes (4, -PI)
            // and then (2, -PI/2).
            c = Norm(new Complex(c));
            return new Complex(Math.Sqrt(c.mag), (c.ang / 2.0));
        }

        // real part
        public static double real(Complex c)
        {
            return ma2ri(c).real;
        }

        // imaginary part
        public static double imag(Complex c)
        {
            return ma2ri(c).imag;
        }

        // return formatted complex number
        public override string ToString()
        {
            // The angle is shown in degrees and the magnitude as it is stored, without normalizing
            // either.
            return String.Format("{0} <{1}°", mag, ang * 180 / PI);
        }
    }

    // Complex number (rectangular)
    struct ReIm
    {
        public double real;
        public double imag;
    }
}
