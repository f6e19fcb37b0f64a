namespace brimeto.gnss
{
    /// <summary>
    ///     A complex number, the roots given by Cgps.quadratic
    /// </summary>
    public struct complex
    {
        public double re;
        public double im;

        public complex(double re, double im)
        {
            this.re = re;
            this.im = im;
        }
    }
}
