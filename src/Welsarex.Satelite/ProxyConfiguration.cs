/*
 * Bundles a services object and a parameterless callback as settable properties.
 */
using System;
using Interfaces;

namespace Welsarex.Satelite
{
    public class ProxyConfiguration
    {
        public ISkypeServices SkypeServices { get; set; }
        public Action ShowVoicemailGui { get; set; }
    }
}
