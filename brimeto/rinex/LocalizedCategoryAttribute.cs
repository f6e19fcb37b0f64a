/*
 * Supplies a property category whose text is read from the string resources, using the resource
 * name given to the constructor.
 */
using System.Resources;
using System.Reflection;
using System.ComponentModel;
using System.Text;

namespace brimeto.rinex
{
    internal class LocalizedCategoryAttribute : CategoryAttribute
    {
       private readonly string             resourceName;
       public  static ResourceManager      m_LocRM;

       public LocalizedCategoryAttribute(string resourceName) : base()
       {
          this.resourceName = resourceName;
          m_LocRM           = new ResourceManager("brimeto.convertToRinex.convertToRinexProjectStrings", Assembly.GetExecutingAssembly());
       }

       protected override string GetLocalizedString(string value)
       {
          // Looks up the stored resource name rather than value, and when that resource is absent
          // the name goes to the base lookup instead.
          string retString = m_LocRM.GetString( this.resourceName );
          if( retString == null )
          {
             retString = base.GetLocalizedString(resourceName);
          }

          return retString;
       }
    }
}
