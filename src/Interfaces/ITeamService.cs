/*
 * Team contract: Start and Stop bracket its activity, three events report teammate calls and
 * updates, and a teammate call is answered with a call id and a teammate number or ignored with
 * the call id alone.
 */
using System;
using System.Collections.Generic;

namespace Interfaces
{
    public interface ITeamService
    {
        event EventHandler<TeammateCalledArgs> TeammateCalled;

        event EventHandler<TeammateUpdatedArgs> TeammateUpdated;

        event EventHandler<EventArgs> TeamUpdated;

        void Stop();

        void Start();

        void TeammateCallAnswer(string callId, string teammateNumber);

        void TeammateCallIgnore(string callId);

        List<string> GetTeammatesExtensions();

        List<TeammateState> GetTeammatesState();

        string InternalNumberRegex { get; }
    }
}
