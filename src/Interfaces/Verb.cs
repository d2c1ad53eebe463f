/*
 * Pairs a name with an Action delegate for callers to invoke.
 */
using System;

namespace Interfaces
{
    public class Verb
    {
        public string Name { get; set; }
        public System.Action Action { get; set; }        
    }
}
