/*
 * An EventArgs subclass that adds no data of its own.
 */
using System;

namespace IsPhone.PBX
{
    public class RemotePartUpdateArgs : EventArgs
    {
    }
}
