/*
 * Keeps a shared in-memory log of InfoObject entries, capped at 1000. Entries come from callers of
 * AddInformation or, once Start has subscribed the handlers, from the Proxy exception, information
 * and connection-state events. Each of those paths builds an InfoObject, appends it through
 * AddInfo under the shared lock, and then raises OnNewLogAvailable outside the lock. Readers take
 * filtered copies with GetOpenInfos or empty the log with ClearOpenInfos, both under that same
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Welsarex.Satelite;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welsarex.Log
{
    using Interfaces;

    /// <summary>
    /// DebugHelper
    /// </summary>
    public static class DebugHelper
    {
        /// <summary>
        /// Subscribers receive each new entry after it has already been stored in the list.
        /// </summary>
        public delegate void LogInfoObjectHandler(InfoObject infoObject);

        /// <summary>
        /// Raised synchronously by whichever thread added the entry, after the lock is released, so
        /// slow handlers do not hold up other writers or readers.
        /// </summary>
        public static event LogInfoObjectHandler OnNewLogAvailable;

        #region field variable
        /// <summary>
        /// Oldest entry sits at index 0 and the newest at the end; the list is guarded by
        /// _lockObject and kept at 1000 entries or fewer by AddInfo.
        /// </summary>
        private static List<InfoObject> _infoObjectList = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the list and the lock before any member runs, so AddInfo and the readers can
        /// lock without null checks.
        /// </summary>
        static DebugHelper()
        {
            _infoObjectList = new List<InfoObject>();
            _lockObject = new Object();
        }
        #endregion

        #region helper-methods
        /// <summary>
        /// Nothing is logged from Proxy until this runs; AddInformation works without it.
        /// </summary>
        public static void Start()
        {
            Proxy.OnOutputException += Proxy_OnOutputException;
            Proxy.OnInformation += Proxy_OnInformation;
            Proxy.OnConnStateChanged += Proxy_OnConnStateChanged;
        }

        public static void Dispose()
        {
        }

        /// <summary>
        /// Reads the list under the lock, so a writer cannot change it during enumeration. If the
        /// predicate throws, an empty list is returned instead of an exception.
        /// </summary>
        public static List<InfoObject> GetOpenInfos(Func<InfoObject, bool> pred)
        {
            try
            {
                lock (_lockObject)
                {
                    // ToList copies the matching entries while the lock is still held, so the
                    // caller gets a snapshot that later additions or clears do not change.
                    return _infoObjectList.Where(pred).ToList<InfoObject>();
                }
            }
            catch
            {
                return new List<InfoObject>();
            }
        }

        public static void ClearOpenInfos()
        {
            lock (_lockObject)
            {
                _infoObjectList.Clear();
            }
        }
        #endregion
        #region PUBLIC-method
        /// <summary>
        /// Stores an Info entry stamped with the caller's time instead of the current time; a null
        /// xmlData becomes empty, so no data block is appended to the message.
        /// </summary>
        public static void AddInformation(ISatelite sender, DateTime now, DIRECTION direction, string message, string xmlData = null, bool isXml = false)
        {
            InfoObject infoObject = null;
            // Every DIRECTION value other than In is logged as Outgoing.
            if (direction == DIRECTION.In)
            {
                infoObject = new InfoObject(sender, now, InfoObject.MessageType.Info, InfoObject.Direction.Incomming, message, xmlData ?? string.Empty, isXml);
            }
            else
            {
                infoObject = new InfoObject(sender, now, InfoObject.MessageType.Info, InfoObject.Direction.Outgoing, message, xmlData ?? string.Empty, isXml);
            }
            AddInfo(infoObject);
            if (OnNewLogAvailable != null)
                OnNewLogAvailable.Invoke(infoObject);
        }
        #endregion

        #region logic
        /// <summary>
        /// Shared by AddInfo, GetOpenInfos and ClearOpenInfos, and created in the static
        /// constructor.
        /// </summary>
        private static Object _lockObject;
        private static void AddInfo(InfoObject infoObject)
        {
            lock (_lockObject)
            {
                // Drops the oldest entries first to make room: with 1000 stored, index 0 is
                // removed and the add brings the count back to 1000.
                while (_infoObjectList.Count >= 1000)
                    _infoObjectList.RemoveAt(0);

                _infoObjectList.Add(infoObject);
            }
        }        
        #endregion

        #region Events
        /// <summary>
        /// Writes the exception message to Trace and logs it as an incoming Error, stamped with the
        /// current time, with the stack trace appended as the data block.
        /// </summary>
        private static void Proxy_OnOutputException(ISatelite sender, string stackTrace, Exception ex, EXCEPTION_TYPE exceptionType)
        {
            Trace.WriteLine("ERROR in " + sender.Name + ": " + ex.Message);
            InfoObject infoObject = new InfoObject(sender, InfoObject.MessageType.Error, InfoObject.Direction.Incomming, ex.Message, stackTrace, false);
            AddInfo(infoObject);
            if (OnNewLogAvailable != null)
                OnNewLogAvailable.Invoke(infoObject);
        }

        /// <summary>
        /// Passes isXml true, so InfoObject tries to pretty-print the message as XML or, failing
        /// that, as JSON from its first brace.
        /// </summary>
        private static void Proxy_OnInformation(ISatelite sender, DIRECTION direction, string message)
        {
            InfoObject infoObject = null;
            if (direction == DIRECTION.In)
            {
                infoObject = new InfoObject(sender, InfoObject.MessageType.Info, InfoObject.Direction.Incomming, message, string.Empty, true);
            }
            else
            {
                infoObject = new InfoObject(sender, InfoObject.MessageType.Info, InfoObject.Direction.Outgoing, message, string.Empty, true);
            }
            AddInfo(infoObject);
            if (OnNewLogAvailable != null)
                OnNewLogAvailable.Invoke(infoObject);
        }

        private static void Proxy_OnConnStateChanged(ISatelite sender, CONN_STATE connState)
        {
            // Connection changes are logged as Internal, with the enum value's name in the text.
            InfoObject infoObject = new InfoObject(sender, InfoObject.MessageType.Info, InfoObject.Direction.Internal, "Connection State: " + connState.ToString(), string.Empty, false);
            AddInfo(infoObject);
            if (OnNewLogAvailable != null)
                OnNewLogAvailable.Invoke(infoObject);
        }
        #endregion

    }
}
