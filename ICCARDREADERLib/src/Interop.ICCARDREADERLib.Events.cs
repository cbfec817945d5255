namespace ICCARDREADERLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The control's event (source) dispatch interface. Its IID is the one the event provider's
    /// Init builds from its 16 bytes.
    /// </summary>
    [ComImport, Guid("8E78BE4E-D00D-4C94-BD9E-830727745616"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DIcCardReaderEvents
    {
    }

    /// <summary>
    /// The .NET side of the control's events; ComEventInterface joins it to its provider.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_DIcCardReaderEvents), typeof(_DIcCardReaderEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DIcCardReaderEvents_Event
    {
    }

    /// <summary>
    /// The coclass interface: new IcCardReader() creates IcCardReaderClass.
    /// </summary>
    [ComImport, Guid("4C9A620A-9074-47BC-8BC0-26FF9DFB1CD8"), CoClass(typeof(IcCardReaderClass))]
    public interface IcCardReader : _DIcCardReader, _DIcCardReaderEvents_Event
    {
    }

    internal sealed partial class _DIcCardReaderEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every advised sink by its cookie, then releases the connection point. When
        /// Init never ran nothing was advised, and a failure is swallowed so teardown goes on.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        return;
                    }
                    foreach (_DIcCardReaderEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
