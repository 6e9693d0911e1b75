/*
 * Connects managed code to a set of COM components through the connection-point event model. Each
 * event interface here has a sink helper, which COM calls back into and which keeps the cookie
 * returned by Advise, and an event provider that wraps the source object's
 * IConnectionPointContainer. A provider looks up its connection point lazily in Init, using its
 * event interface ID, and keeps the advised sinks in a list. For the create events, adding a
 * handler advises a new sink and removing it unadvises that sink, releasing the connection point
 * when the last sink goes. The imported classes and dispatch interfaces declare the COM methods
 * callers invoke directly, such as Resize and AddSample.
 */
namespace BTDLib
{
    /// <summary>
    /// FHidden keeps the sink out of type browsers, and ClassInterfaceType.None means no class
    /// interface is generated, so COM reaches the sink only through the event interface it
    /// implements.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDCalcBtnEvents_SinkHelper : _DBTDCalcBtnEvents
    {
        /// <summary>
        /// Cookie handed back by IConnectionPoint.Advise for this sink; it stays zero until the
        /// sink is advised and is the value Unadvise needs to detach exactly this sink later.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only this assembly creates sinks; a new sink starts unadvised with a zero
        /// cookie.
        /// </summary>
        internal _DBTDCalcBtnEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDCalcBtnEvents_EventProvider : _DBTDCalcBtnEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor from the event source; Init uses it only to look up the
        /// connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Advised sinks for this provider; null until Init runs.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null doubles as the marker that Init has not run yet.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Resolves the connection point for this provider's event interface and creates an empty
        /// sink list. If FindConnectionPoint reports a failure it surfaces as an exception, so the
        /// two fields below keep their old values.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // Interface ID of the event interface this provider subscribes to; FindConnectionPoint
            // matches on it.
            global::System.Guid eventsIid = new global::System.Guid("CF422EC4-A900-4CC6-9C6B-D1FF5C25A516");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The cast throws InvalidCastException if the source object is not an
        /// IConnectionPointContainer; no connection point is looked up here, Init does that later.
        /// </summary>
        public _DBTDCalcBtnEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDdevEvents_SinkHelper : _DBTDdevEvents
    {
        /// <summary>
        /// Cookie from Advise for this sink, zero until advised.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Starts unadvised; only code in this assembly can construct it.
        /// </summary>
        internal _DBTDdevEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDdevEvents_EventProvider : _DBTDdevEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Container taken from the event source; queried once by Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink list; null until Init creates it.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Stays null until Init finds the connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lazy lookup as the other providers, keyed by this provider's own event interface
        /// ID.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("2886A43F-6868-4120-A654-C91CF15C835A");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Only stores the cast container; the cast fails at once for a source that is not a
        /// connection-point container.
        /// </summary>
        public _DBTDdevEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDcreateEvents_SinkHelper : _DBTDcreateEvents
    {
        /// <summary>
        /// Managed handler this sink forwards to; it is assigned only after Advise has succeeded.
        /// </summary>
        public _DBTDcreateEvents_FinishedEventHandler m_FinishedDelegate;
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the COM source through dispatch ID 1 of _DBTDcreateEvents. The null check
        /// covers the short window between Advise and the handler being stored, during which a
        /// firing is skipped.
        /// </summary>
        public void Finished()
        {
            if (m_FinishedDelegate != null)
            {
                m_FinishedDelegate();
            }
        }
        
        /// <summary>
        /// A fresh sink has neither a cookie nor a handler until the Finished add accessor fills
        /// both.
        /// </summary>
        internal _DBTDcreateEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_FinishedDelegate = null;
        }
    }
    
    internal sealed partial class _DBTDcreateEvents_EventProvider : _DBTDcreateEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Source object cast to its connection-point container; used only by Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Advised sinks in the order their handlers were added; null before the first add and
        /// again after the last remove.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means Init must run before the next Advise.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for _DBTDcreateEvents; the interface ID below is the same
        /// string as that interface's Guid attribute, which is how the sink and the source line up.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("C38847BC-A542-49F9-BB6A-86F491FB52A8");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Every add creates its own sink and its own Advise, so adding the same handler twice
        /// gives two sinks and two calls per firing; each remove detaches only the first matching
        /// sink.
        /// </summary>
        public event _DBTDcreateEvents_FinishedEventHandler Finished
        {
            add
            {
                // Serialises add and remove so the sink list and the connection point always
                // change together.
                lock (this)
                {
                    // Runs on the first add, and again on the first add after the last handler was
                    // removed.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _DBTDcreateEvents_SinkHelper sinkHelper = new _DBTDcreateEvents_SinkHelper();
                    int cookie = 0;
                    // If Advise throws, the new sink is never added to the list, so the list holds
                    // only sinks that were advised.
                    m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    // The handler is stored after Advise, which is why the sink's Finished method
                    // checks for null.
                    sinkHelper.m_FinishedDelegate = value;
                    // Keeps the sink reachable so its cookie is available for Unadvise.
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            // Removing a handler that was never added, or removing when the list is null, finds
            // nothing and leaves everything unchanged.
            remove
            {
                lock (this)
                {
                    // Null here means no handler is attached, either never or after the last one
                    // was removed.
                    if (m_aEventSinkHelpers != null)
                    {
                        // Count is read before any removal; the loop breaks right after the one
                        // RemoveAt, so the stale count is never used to index again.
                        int count = m_aEventSinkHelpers.Count;
                        for (int index = 0; index < count; index++)
                        {
                            _DBTDcreateEvents_SinkHelper sinkHelper = (_DBTDcreateEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate equality compares target and method, so a separately
                            // created delegate for the same method on the same object still
                            // matches.
                            if (sinkHelper.m_FinishedDelegate != null && sinkHelper.m_FinishedDelegate.Equals(value))
                            {
                                // The sink leaves the list before Unadvise; if Unadvise throws,
                                // the sink is already gone from the list.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Count is the size before removal, so count of 1 or less means
                                // the sink just removed was the last. Example: with two handlers,
                                // removing one sees count 2 and keeps the connection point;
                                // removing the second sees count 1 and releases it.
                                if (count <= 1)
                                {
                                    // Drops the runtime's reference to the connection point; with
                                    // both fields set to null the next add goes through Init and
                                    // gets a new list.
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Only stores the container; Advise is deferred until a Finished handler is added.
        /// </summary>
        public _DBTDcreateEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDmainEvents_SinkHelper : _DBTDmainEvents
    {
        /// <summary>
        /// Cookie from Advise, zero until this sink is advised.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal constructor; the sink starts with no cookie.
        /// </summary>
        internal _DBTDmainEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDmainEvents_EventProvider : _DBTDmainEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Container from the event source, used by Init alone.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink list, created by Init.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init resolves the connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Lazy connection point lookup for this provider's events, following the same steps as the
        /// others.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("F9FD99F8-4B31-461A-A1A6-6A49F09FF62F");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The cast is the only work done here; an unsuitable source fails immediately.
        /// </summary>
        public _DBTDmainEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDqaEvents_SinkHelper : _DBTDqaEvents
    {
        /// <summary>
        /// Cookie returned by Advise; zero means not advised.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// New sinks start unadvised.
        /// </summary>
        internal _DBTDqaEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDqaEvents_EventProvider : _DBTDqaEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Connection-point container taken from the source object.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null until Init builds it.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Filled by Init; null beforehand.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds this provider's connection point by its event interface ID and starts an empty
        /// sink list.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("91DE3152-43E0-4F32-B217-D698B931935A");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Casts the source; nothing is advised here.
        /// </summary>
        public _DBTDqaEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDrecEvents_SinkHelper : _DBTDrecEvents
    {
        /// <summary>
        /// Cookie from Advise for this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Zero cookie marks a sink not yet advised.
        /// </summary>
        internal _DBTDrecEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDrecEvents_EventProvider : _DBTDrecEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Container used by Init to reach the connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Advised sinks; created by Init.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the lookup has run.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lazy lookup, keyed by this provider's event interface ID.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("EB5B8C4F-8833-4086-B8E1-89DE965175D5");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Throws at the cast if the source has no connection-point container.
        /// </summary>
        public _DBTDrecEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    /// <summary>
    /// Same attributes as the other sink helpers, listed in the other order; attribute order has no
    /// effect.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DBTDlogEvents_SinkHelper : _DBTDlogEvents
    {
        /// <summary>
        /// Cookie from Advise, needed for Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Starts with a zero cookie.
        /// </summary>
        internal _DBTDlogEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDlogEvents_EventProvider : _DBTDlogEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Container from the event source.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink list, null before Init.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for this provider's event interface; a failed lookup
        /// throws before any field changes.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("7C415175-C688-4FD7-9B03-88E9E5D180D2");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Stores the cast container only.
        /// </summary>
        public _DBTDlogEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DBTDmulEvents_SinkHelper : _DBTDmulEvents
    {
        /// <summary>
        /// Advise cookie for this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Unadvised until a provider advises it.
        /// </summary>
        internal _DBTDmulEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDmulEvents_EventProvider : _DBTDmulEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Container the provider queries for its connection point.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Created empty by Init.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Lazy lookup of this provider's connection point by interface ID.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("E1115CC0-0CAC-45E0-9796-F6FD86F3E887");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Only the cast happens here.
        /// </summary>
        public _DBTDmulEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBTDdataEvents_SinkHelper : _DBTDdataEvents
    {
        /// <summary>
        /// Advise cookie; zero before advising.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// New sink with no cookie.
        /// </summary>
        internal _DBTDdataEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _DBTDdataEvents_EventProvider : _DBTDdataEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Source object as a connection-point container.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink list, null before Init.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until resolved by Init.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lazy lookup as the other providers, with this provider's event interface ID.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            global::System.Guid eventsIid = new global::System.Guid("B743DFD6-012C-40CA-B343-E69D1019B444");
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Fails at the cast for a source that is not a connection-point container.
        /// </summary>
        public _DBTDdataEvents_EventProvider(object eventSource)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)eventSource;
        }
    }
    
    /// <summary>
    /// Imported COM class: ComImport with the Guid means instances come from COM under that class
    /// ID, and ComSourceInterfaces names _DBTDlogEvents as its event interface, matching the
    /// _DBTDlogEvents_Event interface it implements.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(34)))] 
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))] 
    [global::System.Runtime.InteropServices.ComSourceInterfaces("BTDLib._DBTDlogEvents\0\0")] 
    [global::System.Runtime.InteropServices.Guid("E4B98214-9D47-48DA-A137-48B218FF32C7")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public class BTDlogClass : _DBTDlog, BTDlog, _DBTDlogEvents_Event
    {
        
        /// <summary>
        /// Extern with InternalCall, so there is no managed body and the call goes to the COM
        /// object; dispatch ID 3 must match the one on _DBTDlog.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(3)]
        public virtual extern void Resize(short width, short height);
    }
    
    /// <summary>
    /// Imported COM class whose source event interface is _DBTDmainEvents; it is created through
    /// COM by the class ID in the Guid attribute.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(34)))] 
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))] 
    [global::System.Runtime.InteropServices.ComSourceInterfaces("BTDLib._DBTDmainEvents\0\0")] 
    [global::System.Runtime.InteropServices.Guid("37DA5C47-4112-4A71-B597-D0498273DDC8")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public class BTDmainClass : _DBTDmain, BTDmain, _DBTDmainEvents_Event
    {
        
        /// <summary>
        /// Dispatch ID -552 is the stock ID COM control containers use for an about box, and it
        /// matches the declaration on _DBTDmain.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(-552)]
        public virtual extern void AboutBox();
    }
    
    /// <summary>
    /// Imported COM class for _DBTDmul, with _DBTDmulEvents as its event source.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(34)))] 
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))] 
    [global::System.Runtime.InteropServices.ComSourceInterfaces("BTDLib._DBTDmulEvents\0\0")] 
    [global::System.Runtime.InteropServices.Guid("3D32FD1E-961D-4E4B-981D-D2A5E86B00C6")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public class BTDmulClass : _DBTDmul, BTDmul, _DBTDmulEvents_Event
    {
        
        /// <summary>
        /// Resize here uses dispatch ID 2, not 3 as on the log class; each class must keep the ID
        /// its own interface declares.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(2)]
        public virtual extern void Resize(short width, short height);
    }
    
    /// <summary>
    /// Imported COM class for _DBTDqa, with _DBTDqaEvents as its event source.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(34)))] 
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))] 
    [global::System.Runtime.InteropServices.ComSourceInterfaces("BTDLib._DBTDqaEvents\0\0")] 
    [global::System.Runtime.InteropServices.Guid("38EEF1BD-4146-45C0-A395-A45C7D78212F")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public class BTDqaClass : _DBTDqa, BTDqa, _DBTDqaEvents_Event
    {
        
        /// <summary>
        /// Dispatch ID 5, matching _DBTDqa; width and height are 16-bit, so values above 32767
        /// cannot be passed.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(5)]
        public virtual extern void Resize(short width, short height);
    }
    
    /// <summary>
    /// Imported COM class exposing both Resize and AddSample, with _DBTDrecEvents as its event
    /// source.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(34)))] 
    [global::System.Runtime.InteropServices.ClassInterface(((short)(0)))] 
    [global::System.Runtime.InteropServices.ComSourceInterfaces("BTDLib._DBTDrecEvents\0\0")] 
    [global::System.Runtime.InteropServices.Guid("5E5EAE96-FF35-48A1-BF97-2CCDF3B6734F")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public class BTDrecClass : _DBTDrec, BTDrec, _DBTDrecEvents_Event
    {
        
        /// <summary>
        /// Dispatch ID 2, the same as on _DBTDrec.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(2)]
        public virtual extern void Resize(short width, short height);
        
        /// <summary>
        /// The string goes as a pointer to null-terminated UTF-16 text rather than a BSTR; a null
        /// string passes a null pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(3)]
        public virtual extern void AddSample([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string lpszSampleText);
    }
    
    /// <summary>
    /// Event interface the create sink helper implements; its Guid is the interface ID that the
    /// create provider's Init passes to FindConnectionPoint.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4096)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("C38847BC-A542-49F9-BB6A-86F491FB52A8")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDcreateEvents
    {
        
        /// <summary>
        /// The source fires the event by invoking dispatch ID 1, which reaches the sink helper's
        /// Finished method.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(1)]
        void Finished();
    }
    
    /// <summary>
    /// Kept out of COM; it takes no arguments, just like the Finished event it is used for.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DBTDcreateEvents_FinishedEventHandler();
    
    /// <summary>
    /// Dispatch interface that BTDlogClass implements; its member IDs must stay in step with the
    /// class declarations.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4112)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("306D0BF2-EEAF-44E4-AE1A-5A015D305856")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDlog
    {
        
        /// <summary>
        /// Dispatch ID 3, as on BTDlogClass.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(3)]
        void Resize(short width, short height);
    }
    
    /// <summary>
    /// Dispatch interface that BTDmainClass implements.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4112)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("CD2974B2-08A0-421B-8EBB-6D17EA311515")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDmain
    {
        
        /// <summary>
        /// Same stock about-box dispatch ID as the class declaration.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(-552)]
        void AboutBox();
    }
    
    /// <summary>
    /// Dispatch interface that BTDmulClass implements.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4112)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("3525CF75-8D76-4053-A160-7926AFCD1464")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDmul
    {
        
        /// <summary>
        /// Dispatch ID 2, as on BTDmulClass.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(2)]
        void Resize(short width, short height);
    }
    
    /// <summary>
    /// Dispatch interface that BTDqaClass implements.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4112)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("92B8F6BD-B1AE-4F0E-9F94-A95AC8FC4B39")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDqa
    {
        
        /// <summary>
        /// Dispatch ID 5, as on BTDqaClass.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(5)]
        void Resize(short width, short height);
    }
    
    /// <summary>
    /// Dispatch interface that BTDrecClass implements; it holds two members.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(((short)(4112)))] 
    [global::System.Runtime.InteropServices.InterfaceType(((short)(2)))] 
    [global::System.Runtime.InteropServices.Guid("45BF6DDC-78E0-426F-B52B-1856DDE41894")] 
    [global::System.Runtime.InteropServices.ComImport()]
    public interface _DBTDrec
    {
        
        /// <summary>
        /// Dispatch ID 2, as on BTDrecClass.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(2)]
        void Resize(short width, short height);
        
        /// <summary>
        /// Dispatch ID 3; the string is marshaled as null-terminated UTF-16, the same as on the
        /// class.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] 
        [global::System.Runtime.InteropServices.DispId(3)]
        void AddSample([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string lpszSampleText);
    }
}
