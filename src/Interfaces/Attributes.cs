/*
 * Marker attributes that the settings helper reads by reflection: AttrCrypted with IsCrypted set
 * stores a property encrypted, and AttrIgnore with Ignore set leaves it out. Both flags start
 * false, so a bare attribute has no effect.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// AttrCrypted
    /// </summary>
    public class AttrCrypted : System.Attribute
    {
        private Boolean isCrypted;

        public AttrCrypted()
        {
            isCrypted = false;
        }

        public Boolean IsCrypted
        {
            get { return isCrypted; }
            set { isCrypted = value; }
        }
    }

    public class AttrIgnore : System.Attribute
    {
        private Boolean ignore;
     
        public AttrIgnore()
        {
            ignore = false;
        }       
        
        public Boolean Ignore
        {
            get { return ignore; }
            set { ignore = value; }
        }
    }
}
