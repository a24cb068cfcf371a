/*
 * Holds angle values, a length, a 3D matrix and a defined flag. Clear resets them to zeros, an
 * identity matrix and undefined, and Set copies another instance.
 */
using DraleDex.Vectors;

namespace DraleDex.Well.Path
{
    class Angles
    {
        public double sU;
        public double sV;
        public double U;
        public double V;
        public double U1;
        public double V1;
        public double L;
        /// <summary>
        /// Set keeps this instance's own Muv object and calls Assign on it rather than taking the
        /// source's reference.
        /// </summary>
        public Matrix3D Muv = new Matrix3D();
        public bool Defined;

        public Angles()
        {
            Clear();
        }

        /// <summary>
        /// The Muv field initializer runs before this body, so Set has an object to assign into.
        /// </summary>
        public Angles(Angles a)
        {
            Set(a);
        }

        public void Clear()
        {
            sU = 0;
            sV = 0;
            U = 0;
            V = 0;
            U1 = 0;
            V1 = 0;
            L = 0;
            Muv.SetIdentity();
            Defined = false;
        }

        public void Set(Angles a)
        {
            sU = a.sU;
            sV = a.sV;
            U = a.U;
            V = a.V;
            U1 = a.U1;
            V1 = a.V1;
            L = a.L;
            Muv.Assign(a.Muv);
            Defined = a.Defined;
        }
    }
}
