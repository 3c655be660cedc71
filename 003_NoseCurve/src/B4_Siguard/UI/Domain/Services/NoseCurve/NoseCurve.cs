using System;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Complex = Siemens.Energy.Siguard.UI.Domain.Services.ComplexLibrary.Complex;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.NoseCurve
{
    public class NoseCurve
    {
        static readonly double sqrt3 = Math.Sqrt(3);
        public static int Calc(IxChannelData V0, IxChannelData V1, IxChannelData I0, IxChannelData I1, ref NoseCurveData nc)
        {
            Complex[] V = new Complex[2], I = new Complex[2];

            double P=0, V1op = 0;
            int retVal = -1;

            double[,] curve = nc.CurveValuePairs;

            // Line voltages are divided by sqrt3 to get phase values, and angles arrive in degrees
            // and are turned into radians.
            V[0] = new Complex(V0.Value / sqrt3, V0.Angle * ang2rad);
            V[1] = new Complex(V1.Value / sqrt3, V1.Angle * ang2rad);
            I[0] = new Complex(I0.Value, I0.Angle * ang2rad);
            I[1] = new Complex(I1.Value, I1.Angle * ang2rad);

            retVal = Calc(V, I, ref curve, ref P, ref V1op);

            nc.OperationalPower.Value = P;
            nc.OperationalPower.Time = V1.Time;
            nc.OperationalVoltage.Value = V1op;
            nc.OperationalVoltage.Time = V1.Time;
            nc.CurveValuePairs = curve;
            return retVal;
        }

        const double ang2rad = Math.PI / 180;


        public static int Calc(IxChannelData V0, IxChannelData I0, double ROhm, double XOhm, double GMicroSiemens, double BMicroSiemens, ref NoseCurveData nc)
        {
            Complex[] V = new Complex[2], I = new Complex[2];
            // Dividing microsiemens by 2,000,000 gives half the shunt admittance in siemens, which
            // the pi model places at each end of the line.
            Complex ydevided2 = new Complex(GMicroSiemens / 2000000.0, BMicroSiemens / 2000000.0, true);
            Complex zline = new Complex(ROhm, XOhm, true);

            double P = 0, V1op = 0;
            int retVal = -1;

            double[,] curve = nc.CurveValuePairs;

            V[0] = new Complex(V0.Value / sqrt3, V0.Angle * ang2rad);
            I[0] = new Complex(I0.Value, I0.Angle * ang2rad);

            // The far-end voltage is the near voltage minus the drop across the series impedance,
            // caused by the current left after the near shunt branch. The far current then follows
            // from both shunt branches.
            V[1] = V[0] - ((I[0] - (V[0] * ydevided2)) * zline);
            I[1] = ((V[0] + V[1]) * ydevided2) - I[0];

            retVal = Calc(V, I, ref curve, ref P, ref V1op);

            nc.OperationalPower.Value = P;
            nc.OperationalPower.Time = V0.Time;
            nc.OperationalVoltage.Value = V1op;
            nc.OperationalVoltage.Time = V0.Time;
            nc.CurveValuePairs = curve;
            return retVal;
        }

        private static int Calc(Complex[] V, Complex[] I, ref double[,] Curve, ref double Pop, ref double Vop)
        {
            int i, j;
            double P;
            double delta_v = 0.0;
            Complex Zw1, Zw1recip, Vw2, ICOP;
            Complex IL, VL, COP, ZW1inv;
            Complex Zsum, Yparr, Zparr, Ip, Ic;
            Complex Vd, pop;
            Complex basevalue;

            Zw1 = new Complex();
            Zw1recip = new Complex();
            ICOP = new Complex();
            Vw2 = new Complex();
            IL = new Complex();
            VL = new Complex();
            COP = new Complex();
            ZW1inv = new Complex();
            Zsum = new Complex();
            Yparr = new Complex();
            Zparr = new Complex();
            Ip = new Complex();
            Ic = new Complex();
            Vd = new Complex();
            pop = 3.0 * V[1] * Complex.cnjg(I[1]);
            P = Complex.real(pop);


            Pop = P;

            // Multiplying the phase magnitude by sqrt3 gives the line voltage reported as the
            // operating voltage.
            Vop = V[1].mag * Math.Sqrt(3.0);

            j = Curve.GetLength(0);
            Vd = V[0] * V[0] - V[1] * V[1];
            // Equal squared voltages would make the solve below divide by zero, so the method
            // stops with no rows written. Power and voltage are already set at this point.
            if (Vd.mag == 0) { return 0; }

            Ip = (I[0] * V[0] - I[1] * V[1]) / Vd;
            Ic = (I[1] * V[0] - I[0] * V[1]) / Vd;
            Zw1recip = 1.0 / Ic;
            double realzw1recip = Complex.real(Zw1recip);
            double imagzw1recip = Complex.imag(Zw1recip);
            double dangle = Complex.imag((-1.0 * (Ip + Ic))) / 100.0 * Math.PI;
            double dmag = Complex.real((-1.0 * (Ip + Ic)));

            ZW1inv = -1.0 / Ip;
            Zsum = 1.0 / (Ip + Ic);
            Zparr = Zsum - 1.0 / Ic;
            Yparr = Zsum / Zparr;
            VL = V[0] * Yparr;
            // Ic is reused here as the load admittance at the far end, I1 divided by V1.
            Ic = I[1] / V[1];
            Zw1 = -1.0 * Ip / Ic;
            ICOP = Ic * Zw1.mag;

            double rscale = 2.0 / j;
            double r2base = 101.0;

            double r2 = Math.Pow(r2base, rscale);

            // The array needs at least one row. With j = 100 the scale steps linearly through 0,
            // 0.02 and on up to 1.0 at i = 50. It then grows by 101^0.02, about 1.097, on each
            // step, reaching about 84 at i = 98.
            for (i = 0; i < j - 1; i++)
            {
                if (i <= j / 2) { delta_v = (double)(2 * i) / (double)j; }
                else { delta_v = delta_v * r2; }
                basevalue = ICOP * delta_v;
                COP = (1.0 + ZW1inv * basevalue);
                Vw2 = VL / COP;
                Curve[i, 1] = Vw2.mag * Math.Sqrt(3.0);
                // Column 0 holds three-phase power, 3·|V|² times the real part of the scaled load
                // admittance. Column 1 holds the line voltage.
                Curve[i, 0] = (3.0 * Vw2.mag * Vw2.mag) * Complex.real(basevalue);
            }
            // The last row is zeroed, and the returned count is j, the number of rows in the
            // array.
            Curve[i, 1] = 0;
            Curve[i, 0] = 0;
            i++;
            return i;
        }
    }
}
