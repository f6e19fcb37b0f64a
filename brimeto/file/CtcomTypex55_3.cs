/*
 * Decodes the body of a subtype-3 record and can pass the meaningful values on as a CdatType15.
 * The body is fourteen 8-byte floating-point values followed by three single-byte values and six
 * reserved bytes. decodeData reads them in that order, advancing the offset it got from
 * base.decodeData, and returns the offset just past the body. encodeData throws
 * InvalidOperationException with a message taken from m_LocRM.
 */
using System;
using System.Text;

namespace brimeto.file
{
    public class CtcomTypex55_3: CtcomTypex55
    {
        /// <summary>
        /// The eight alpha and beta values are read as two blocks of four: alpha0 to alpha3, then
        /// beta0 to beta3.
        /// </summary>
        private double m_alpha0;
        private double m_alpha1;
        private double m_alpha2;
        private double m_alpha3;
        private double m_beta0;
        private double m_beta1;
        private double m_beta2;
        private double m_beta3;
        private double m_a0;
        private double m_a1;
        private double m_tsub0T;
        private double m_deltaTsubLS;
        private double m_deltaTsubLSF;
        private double m_ionoReportTime;
        private byte m_weeknsubT;
        private byte m_weeknsubLSF;
        private byte m_daysn;
        /// <summary>
        /// The six reserved bytes are read so that the returned offset lies past the whole body.
        /// They have no properties and are not passed to ToDatType15.
        /// </summary>
        private byte m_reservedb1;
        private byte m_reservedb2;
        private byte m_reservedb3;
        private byte m_reservedb4;
        private byte m_reservedb5;
        private byte m_reservedb6;

        public CtcomTypex55_3()
        {
            subType = 3;
        }

        internal override uint decodeData()
        {
            // The body read from here is 121 bytes: 112 bytes of doubles (14 × 8), then weeknsubT,
            // weeknsubLSF and daysn, then six reserved bytes. If it starts at 10, the doubles end
            // at 121, weeknsubT is at 122, daysn at 124, the reserved bytes fill 125 to 130 and
            // the method returns 131.
            uint index = base.decodeData();

            m_alpha0 = fp8toIEEEfp(data, index); index += 8;
            m_alpha1 = fp8toIEEEfp(data, index); index += 8;
            m_alpha2 = fp8toIEEEfp(data, index); index += 8;
            m_alpha3 = fp8toIEEEfp(data, index); index += 8;

            m_beta0 = fp8toIEEEfp(data, index); index += 8;
            m_beta1 = fp8toIEEEfp(data, index); index += 8;
            m_beta2 = fp8toIEEEfp(data, index); index += 8;
            m_beta3 = fp8toIEEEfp(data, index); index += 8;

            // a0 is read before a1. ToDatType15 names them in the opposite order, but in that
            // initializer each value still goes to its namesake.
            m_a0 = fp8toIEEEfp(data, index); index += 8;
            m_a1 = fp8toIEEEfp(data, index); index += 8;

            m_tsub0T = fp8toIEEEfp(data, index); index += 8;
            m_deltaTsubLS = fp8toIEEEfp(data, index); index += 8;
            m_deltaTsubLSF = fp8toIEEEfp(data, index); index += 8;
            m_ionoReportTime = fp8toIEEEfp(data, index); index += 8;

            // The three single-byte fields are unsigned, so each holds 0 to 255.
            m_weeknsubT = data[index++];

            m_weeknsubLSF = data[index++];

            m_daysn = data[index++];

            m_reservedb1 = data[index++];
            m_reservedb2 = data[index++];
            m_reservedb3 = data[index++];
            m_reservedb4 = data[index++];
            m_reservedb5 = data[index++];
            m_reservedb6 = data[index++];

            return index;
        }
        internal override uint encodeData()
        {
            throw new InvalidOperationException(m_LocRM.GetString("strErrorMethodNotImplemented"));
        }

        /// <summary>
        /// Builds a CdatType15 with fields of the same names. The six reserved bytes are the only
        /// decoded values it leaves out. Before decodeData has run, every copied value is zero.
        /// </summary>
        public CdatType15 ToDatType15()
        {
            return new CdatType15
            {
                alpha0 = m_alpha0,
                alpha1 = m_alpha1,
                alpha2 = m_alpha2,
                alpha3 = m_alpha3,

                beta0 = m_beta0,
                beta1 = m_beta1,
                beta2 = m_beta2,
                beta3 = m_beta3,

                a1 = m_a1,
                a0 = m_a0,

                tsub0T = m_tsub0T,
                deltaTsubLS = m_deltaTsubLS,
                deltaTsubLSF = m_deltaTsubLSF,
                ionoReportTime = m_ionoReportTime,
                weeknsubT = m_weeknsubT,
                weeknsubLSF = m_weeknsubLSF,
                daysn = m_daysn
            };
        }

        public double alpha0
        {
            get
            {
                return m_alpha0;
            }
            set
            {
                m_alpha0 = value;
            }
        }

        public double alpha1
        {
            get
            {
                return m_alpha1;
            }
            set
            {
                m_alpha1 = value;
            }
        }

        public double alpha2
        {
            get
            {
                return m_alpha2;
            }
            set
            {
                m_alpha2 = value;
            }
        }

        public double alpha3
        {
            get
            {
                return m_alpha3;
            }
            set
            {
                m_alpha3 = value;
            }
        }

        public double beta0
        {
            get
            {
                return m_beta0;
            }
            set
            {
                m_beta0 = value;
            }
        }

        public double beta1
        {
            get
            {
                return m_beta1;
            }
            set
            {
                m_beta1 = value;
            }
        }

        public double beta2
        {
            get
            {
                return m_beta2;
            }
            set
            {
                m_beta2 = value;
            }
        }

        public double beta3
        {
            get
            {
                return m_beta3;
            }
            set
            {
                m_beta3 = value;
            }
        }

        public double a0
        {
            get
            {
                return m_a0;
            }
            set
            {
                m_a0 = value;
            }
        }

        public double a1
        {
            get
            {
                return m_a1;
            }
            set
            {
                m_a1 = value;
            }
        }

        public double tsub0T
        {
            get
            {
                return m_tsub0T;
            }
            set
            {
                m_tsub0T = value;
            }
        }

        public double deltaTsubLS
        {
            get
            {
                return m_deltaTsubLS;
            }
            set
            {
                m_deltaTsubLS = value;
            }
        }

        public double deltaTsubLSF
        {
            get
            {
                return m_deltaTsubLSF;
            }
            set
            {
                m_deltaTsubLSF = value;
            }
        }

        public double ionoReportTime
        {
            get
            {
                return m_ionoReportTime;
            }
            set
            {
                m_ionoReportTime = value;
            }
        }

        public byte weeknsubT
        {
            get
            {
                return m_weeknsubT;
            }
            set
            {
                m_weeknsubT = value;
            }
        }

        public byte weeknsubLSF
        {
            get
            {
                return m_weeknsubLSF;
            }
            set
            {
                m_weeknsubLSF = value;
            }
        }

        public byte daysn
        {
            get
            {
                return m_daysn;
            }
            set
            {
                m_daysn = value;
            }
        }
    }
}
