/*
 * Contact search reports through the onResults callback instead of a return value.
 */
using System;

namespace Interfaces
{
    public interface ISkypeServices
    {
        void SearchContact(string number, Action<SkypeContact> onResults);
        string GetSkypeNumber(string number);
        void TryStartIm(string contactUri);
    }
}
