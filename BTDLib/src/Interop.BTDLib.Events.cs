namespace BTDLib
{
    /// <summary>
    /// The control raises no events through this interface, so it has no members. Its Guid must
    /// match the IID that the provider's Init passes to FindConnectionPoint.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("CF422EC4-A900-4CC6-9C6B-D1FF5C25A516")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDCalcBtnEvents
    {
    }
    
    /// <summary>
    /// TypeLibType 4096 marks this type as dispatchable, and InterfaceType 2 makes it a pure
    /// dispinterface. Any event a sink received would therefore arrive through IDispatch by DISPID,
    /// not by vtable slot, so member order never matters here.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("2886A43F-6868-4120-A654-C91CF15C835A")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDdevEvents
    {
    }
    
    /// <summary>
    /// This is an empty dispinterface like the others. Its Guid is the only thing the type
    /// contributes, so changing it cuts the link to the matching event source.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("F9FD99F8-4B31-461A-A1A6-6A49F09FF62F")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDmainEvents
    {
    }
    
    /// <summary>
    /// This has no members. The Guid alone identifies the source interface that the qa event
    /// provider connects to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("91DE3152-43E0-4F32-B217-D698B931935A")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDqaEvents
    {
    }
    
    /// <summary>
    /// This has no members. The Guid alone identifies the source interface that the rec event
    /// provider connects to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("EB5B8C4F-8833-4086-B8E1-89DE965175D5")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDrecEvents
    {
    }
    
    /// <summary>
    /// This has no members. The Guid alone identifies the source interface that the log event
    /// provider connects to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("7C415175-C688-4FD7-9B03-88E9E5D180D2")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDlogEvents
    {
    }
    
    /// <summary>
    /// This has no members. The Guid alone identifies the source interface that the mul event
    /// provider connects to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("E1115CC0-0CAC-45E0-9796-F6FD86F3E887")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDmulEvents
    {
    }
    
    /// <summary>
    /// This has no members. The Guid alone identifies the source interface that the data event
    /// provider connects to.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("B743DFD6-012C-40CA-B343-E69D1019B444")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDdataEvents
    {
    }
    
    /// <summary>
    /// ComEventInterface ties the event interface to its dispinterface and to the provider that
    /// implements its events.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDCalcBtnEvents), typeof(_DBTDCalcBtnEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDCalcBtnEvents_Event
    {
    }
    
    /// <summary>
    /// ComVisible(false) keeps this managed-only event interface from being exported back to COM.
    /// ComEventInterface tells the runtime which provider type handles subscriptions.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDdevEvents), typeof(_DBTDdevEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDdevEvents_Event
    {
    }
    
    /// <summary>
    /// Unlike the other event interfaces in this file, this one declares an event. Adding or
    /// removing a Finished handler on an object that implements it is routed by the runtime to
    /// _DBTDcreateEvents_EventProvider.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDcreateEvents), typeof(_DBTDcreateEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDcreateEvents_Event
    {
        /// <summary>
        /// Finished is the only event in this file that a caller can subscribe to.
        /// </summary>
        event _DBTDcreateEvents_FinishedEventHandler Finished;
    }
    
    /// <summary>
    /// This is empty, so a BTDmain reference offers no events to subscribe to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDmainEvents), typeof(_DBTDmainEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDmainEvents_Event
    {
    }
    
    /// <summary>
    /// This is empty, so a BTDqa reference offers no events to subscribe to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDqaEvents), typeof(_DBTDqaEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDqaEvents_Event
    {
    }
    
    /// <summary>
    /// This is empty, so a BTDrec reference offers no events to subscribe to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDrecEvents), typeof(_DBTDrecEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDrecEvents_Event
    {
    }
    
    /// <summary>
    /// This is empty, so a BTDlog reference offers no events to subscribe to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDlogEvents), typeof(_DBTDlogEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDlogEvents_Event
    {
    }
    
    /// <summary>
    /// This is empty, so a BTDmul reference offers no events to subscribe to.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDmulEvents), typeof(_DBTDmulEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDmulEvents_Event
    {
    }
    
    /// <summary>
    /// This is empty, and no coclass interface in this file inherits it.
    /// </summary>
    [global::System.Runtime.InteropServices.ComEventInterface(typeof(_DBTDdataEvents), typeof(_DBTDdataEvents_EventProvider))]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public interface _DBTDdataEvents_Event
    {
    }
    
    /// <summary>
    /// CoClass lets "new BTDlog()" create a BTDlogClass. The Guid is that of the default
    /// interface _DBTDlog.
    /// </summary>
    [global::System.Runtime.InteropServices.CoClass(typeof(BTDlogClass))] 
    [global::System.Runtime.InteropServices.Guid("306D0BF2-EEAF-44E4-AE1A-5A015D305856")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface BTDlog : _DBTDlog, _DBTDlogEvents_Event
    {
    }
    
    /// <summary>
    /// CoClass makes "new BTDmain()" create a BTDmainClass. Inheriting the _Event interface lets a
    /// caller reach events directly through a BTDmain reference, with no cast.
    /// </summary>
    [global::System.Runtime.InteropServices.CoClass(typeof(BTDmainClass))] 
    [global::System.Runtime.InteropServices.Guid("CD2974B2-08A0-421B-8EBB-6D17EA311515")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface BTDmain : _DBTDmain, _DBTDmainEvents_Event
    {
    }
    
    /// <summary>
    /// CoClass makes "new BTDmul()" create a BTDmulClass. The _Event base lets events be reached
    /// through the same reference.
    /// </summary>
    [global::System.Runtime.InteropServices.CoClass(typeof(BTDmulClass))] 
    [global::System.Runtime.InteropServices.Guid("3525CF75-8D76-4053-A160-7926AFCD1464")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface BTDmul : _DBTDmul, _DBTDmulEvents_Event
    {
    }
    
    /// <summary>
    /// CoClass makes "new BTDqa()" create a BTDqaClass. The _Event base lets events be reached
    /// through the same reference.
    /// </summary>
    [global::System.Runtime.InteropServices.CoClass(typeof(BTDqaClass))] 
    [global::System.Runtime.InteropServices.Guid("92B8F6BD-B1AE-4F0E-9F94-A95AC8FC4B39")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface BTDqa : _DBTDqa, _DBTDqaEvents_Event
    {
    }
    
    /// <summary>
    /// CoClass makes "new BTDrec()" create a BTDrecClass. The _Event base lets events be reached
    /// through the same reference.
    /// </summary>
    [global::System.Runtime.InteropServices.CoClass(typeof(BTDrecClass))] 
    [global::System.Runtime.InteropServices.Guid("45BF6DDC-78E0-426F-B52B-1856DDE41894")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface BTDrec : _DBTDrec, _DBTDrecEvents_Event
    {
    }
    
    /// <summary>
    /// Dispose detaches every sink still advised and releases the connection point. A provider
    /// that holds no connection point has nothing to release, and Dispose does nothing.
    /// </summary>
    internal sealed partial class _DBTDCalcBtnEvents_EventProvider
    {
        /// <summary>
        /// Because the provider locks on itself, a second concurrent Dispose waits here, then finds
        /// m_ConnectionPoint null and returns without releasing twice.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        // The count is read once under the lock. Every entry must be a
                        // _DBTDCalcBtnEvents_SinkHelper, or the cast throws, the catch absorbs it,
                        // and the remaining sinks are left advised.
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDCalcBtnEvents_SinkHelper sinkHelper = (_DBTDCalcBtnEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Each sink is detached by the cookie it was given when advised. If
                            // this throws, the loop stops, but the release below still runs.
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                        // A failed Unadvise must not stop the release below, and Dispose must
                        // not throw.
                    }
                    // ReleaseComObject frees the connection point now rather than at finalization.
                    // The wrapper must not be used after this, so the field is cleared straight
                    // away.
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    // A later Dispose stays harmless with the list gone, because only
                    // m_ConnectionPoint is tested above.
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDdevEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for dev event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDdevEvents_SinkHelper sinkHelper = (_DBTDdevEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDcreateEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose. It is the one
        /// provider here whose event, Finished, can actually have sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDcreateEvents_SinkHelper sinkHelper = (_DBTDcreateEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDmainEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for main event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDmainEvents_SinkHelper sinkHelper = (_DBTDmainEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDqaEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for qa event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDqaEvents_SinkHelper sinkHelper = (_DBTDqaEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDrecEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for rec event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDrecEvents_SinkHelper sinkHelper = (_DBTDrecEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDlogEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for log event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDlogEvents_SinkHelper sinkHelper = (_DBTDlogEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDmulEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for mul event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDmulEvents_SinkHelper sinkHelper = (_DBTDmulEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
    
    internal sealed partial class _DBTDdataEvents_EventProvider
    {
        /// <summary>
        /// This is the same teardown as _DBTDCalcBtnEvents_EventProvider.Dispose, for data event
        /// sinks.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDdataEvents_SinkHelper sinkHelper = (_DBTDdataEvents_SinkHelper)m_aEventSinkHelpers[index];
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                    }
                    catch (global::System.Exception)
                    {
                    }
                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
