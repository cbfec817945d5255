/*
 * Declares the COM interop surface for an ActiveX control: a dispatch-only interface, a creatable
 * class that forwards those calls to the COM object, and event plumbing. The event provider wraps
 * a container object as an IConnectionPointContainer in its constructor. Init then looks up one
 * connection point by interface ID and creates an empty sink-helper list, so both fields stay null
 * until Init has run. String arguments and results cross the COM boundary as BSTRs, and each
 * method is matched by its DispId.
 */
namespace ICCARDREADERLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The sink helper is hidden from the type library, and ClassInterfaceType.None means COM
    /// reaches it only through the _DIcCardReaderEvents interface it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DIcCardReaderEvents_SinkHelper : _DIcCardReaderEvents
    {
        /// <summary>
        /// This is a public, mutable cookie field. Because the constructor is internal, only code
        /// in this assembly can create helpers, and each one starts with a cookie of zero.
        /// </summary>
        public int m_dwCookie;

        internal _DIcCardReaderEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _DIcCardReaderEvents_EventProvider : _DIcCardReaderEvents_Event, IDisposable
    {
        /// <summary>
        /// The list of sink helpers stays null until Init creates it.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// This stays null until Init stores the result of FindConnectionPoint.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// The constructor sets this by casting the container, so a container that does not
        /// implement IConnectionPointContainer fails there with InvalidCastException.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// A failing FindConnectionPoint HRESULT surfaces as an exception before either assignment
        /// runs. In that case m_ConnectionPoint and m_aEventSinkHelpers both stay null rather than
        /// being half set.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            // The interface ID is built from a 16-element byte array, which is the exact length
            // the Guid(byte[]) constructor accepts.
            Guid riid = new Guid(new byte[16] { 
                0x4e, 0xbe, 0x78, 0x8e, 0x0d, 0xd0, 0x94, 0x4c, 0xbd, 0x9e, 0x83, 0x07, 0x27, 0x74, 0x56, 0x16
             });
            // riid is passed by ref because the ComTypes signature declares the IID parameter as
            // ref Guid.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The constructor only stores the cast container and does not call Init, so no connection
        /// point lookup happens here.
        /// </summary>
        public _DIcCardReaderEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Dispose runs Finalize directly and then calls GC.SuppressFinalize, so the collector does
        /// not run the finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// With InterfaceIsIDispatch, every call goes through IDispatch::Invoke and is matched by the
    /// DispId on each member rather than by vtable slot. The string parameters and results are
    /// marshaled as BSTR.
    /// </summary>
    [ComImport, Guid("4C9A620A-9074-47BC-8BC0-26FF9DFB1CD8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DIcCardReader
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string piccwriteex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string picckey, [MarshalAs(UnmanagedType.BStr)] string piccdata0_2);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string picchalt();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string piccchangesinglekey(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string piccoldkey, [MarshalAs(UnmanagedType.BStr)] string piccnewkey);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string piccchangesinglekeyex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string piccoldkey, [MarshalAs(UnmanagedType.BStr)] string piccdata);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string pcdbeep(int xms);
        /// <summary>
        /// This is the only member here that takes no arguments and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        void AboutBox();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string piccreadex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string picckey);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string pcdgetdevicenumber();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string pcdlcddispfull([MarshalAs(UnmanagedType.BStr)] string lcdstr);
    }

    /// <summary>
    /// Because of ComImport, constructing this class makes the runtime create the COM object
    /// registered under its GUID. ComSourceInterfaces takes a null-separated list of event
    /// interface names that ends with a double null.
    /// </summary>
    [ComSourceInterfaces("ICCARDREADERLib._DIcCardReaderEvents\0\0"), ClassInterface(ClassInterfaceType.None), Guid("05782014-9FF7-468C-BE96-8EDC73084202"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class IcCardReaderClass : _DIcCardReader, IcCardReader, _DIcCardReaderEvents_Event
    {
        /// <summary>
        /// Each extern member has no managed body and forwards to the COM object. Every member
        /// repeats the DispId and BSTR marshaling of the matching _DIcCardReader member, so calls
        /// through the class and through the interface reach the same dispatch member.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern string piccwriteex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string picckey, [MarshalAs(UnmanagedType.BStr)] string piccdata0_2);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern string picchalt();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern string piccchangesinglekey(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string piccoldkey, [MarshalAs(UnmanagedType.BStr)] string piccnewkey);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern string piccchangesinglekeyex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string piccoldkey, [MarshalAs(UnmanagedType.BStr)] string piccdata);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern string pcdbeep(int xms);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        public virtual extern void AboutBox();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string piccreadex(short ctrlword, [MarshalAs(UnmanagedType.BStr)] string serial, short area, short keyA1B0, [MarshalAs(UnmanagedType.BStr)] string picckey);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string pcdgetdevicenumber();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern string pcdlcddispfull([MarshalAs(UnmanagedType.BStr)] string lcdstr);
    }
}
