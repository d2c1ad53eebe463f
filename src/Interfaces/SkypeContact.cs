/*
 * Plain holder for a contact's name and URI.
 */
using System;

namespace Interfaces
{
    public class SkypeContact
    {
        public String Name { get; set; }
        public String Uri { get; set; }
    }
}
