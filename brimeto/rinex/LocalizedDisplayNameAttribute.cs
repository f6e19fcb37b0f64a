/*
 * Supplies a property display name, keyed by the name passed to the constructor and read from the
 * string resources each time DisplayName is read.
 */
using System.Resources;
using System.Reflection;
using System.Text;

namespace brimeto.rinex
{
    internal class LocalizedDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        private readonly string resourceName;          // resources will be the string names used in the configuration file
        /// <summary>
        /// Static, so every instance shares one manager, which is replaced by each construction.
        /// </summary>
        public  static ResourceManager m_LocRM;

        public LocalizedDisplayNameAttribute( string resourceName ) : base()
        {
            this.resourceName = resourceName;
            m_LocRM = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
        }

        public override string DisplayName
        {
            get
            {
                return( m_LocRM.GetString(this.resourceName));
            }
        }
    }
}
