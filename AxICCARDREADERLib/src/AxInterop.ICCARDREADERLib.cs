/*
 * Hosts a COM ActiveX control inside Windows Forms and forwards calls to it. AxHost creates the
 * control, then AttachInterfaces casts the live object into ocx. Each public method checks that
 * ocx is set, throws InvalidActiveXStateException if it is not, and otherwise passes its arguments
 * straight to the control. CreateSink links an event multicaster to the control through a
 * connection point cookie, and DetachSink disconnects that cookie.
 */
namespace AxICCARDREADERLib {
    /// <summary>
    /// The same class id is passed to the base constructor, which AxHost uses to create the
    /// underlying control.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{05782014-9ff7-468c-be96-8edc73084202}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxIcCardReader : System.Windows.Forms.AxHost {
        /// <summary>
        /// Stays null until AttachInterfaces succeeds, and every wrapper method checks it before
        /// calling through.
        /// </summary>
        private ICCARDREADERLib._DIcCardReader ocx;
        private AxIcCardReaderEventMulticaster eventMulticaster;
        /// <summary>
        /// Set in CreateSink and released in DetachSink.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        public AxIcCardReader() : base("05782014-9ff7-468c-be96-8edc73084202") {
            // Routes AxHost's about-box request to the wrapper method below, which throws if the
            // control is not attached yet.
            SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
        }
        /// <summary>
        /// Arguments go to the control unchanged, and its string result is returned as is; no
        /// conversion or checking happens in the wrapper.
        /// </summary>
        public virtual string piccwriteex(short ctrlword, string serial, short area, short keyA1B0, string picckey, string piccdata0_2) {
            if (ocx == null) {
                // Throwing here, rather than calling through a null reference, gives callers an
                // AxHost exception that names the member and the kind of invocation.
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("piccwriteex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.piccwriteex(ctrlword, serial, area, keyA1B0, picckey, piccdata0_2);
        }
        public virtual string picchalt() {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("picchalt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.picchalt();
        }
        public virtual string piccchangesinglekey(short ctrlword, string serial, short area, short keyA1B0, string piccoldkey, string piccnewkey) {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("piccchangesinglekey", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.piccchangesinglekey(ctrlword, serial, area, keyA1B0, piccoldkey, piccnewkey);
        }
        public virtual string piccchangesinglekeyex(short ctrlword, string serial, short area, short keyA1B0, string piccoldkey, string piccdata) {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("piccchangesinglekeyex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.piccchangesinglekeyex(ctrlword, serial, area, keyA1B0, piccoldkey, piccdata);
        }
        /// <summary>
        /// Unlike the other numeric arguments, this one is an int, and it is passed through
        /// unchanged.
        /// </summary>
        public virtual string pcdbeep(int xms) {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pcdbeep", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.pcdbeep(xms);
        }
        public virtual string piccreadex(short ctrlword, string serial, short area, short keyA1B0, string picckey) {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("piccreadex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.piccreadex(ctrlword, serial, area, keyA1B0, picckey);
        }
        public virtual string pcdgetdevicenumber() {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pcdgetdevicenumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.pcdgetdevicenumber();
        }
        public virtual string pcdlcddispfull(string lcdstr) {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pcdlcddispfull", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.pcdlcddispfull(lcdstr);
        }
        public virtual void AboutBox() {
            if (ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.AboutBox();
        }
        /// <summary>
        /// The multicaster is built first because the cookie constructor needs the sink object. If
        /// connecting fails, the exception is swallowed and cookie keeps its earlier value, which
        /// is null on first use.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxIcCardReaderEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(ICCARDREADERLib._DIcCardReaderEvents));
            } catch (System.Exception) {
            }
        }
        protected override void DetachSink() {
            try {
                // If cookie was never set, this call throws, and the empty catch absorbs it, so
                // detaching never raises an error.
                this.cookie.Disconnect();
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// If the cast fails, ocx stays null, so later wrapper calls throw
        /// InvalidActiveXStateException instead of this method failing.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((ICCARDREADERLib._DIcCardReader)(this.GetOcx()));
            } catch (System.Exception) {
            }
        }
    }
}
namespace AxICCARDREADERLib {
    /// <summary>
    /// With no generated class interface, COM sees this object only through the event interface it
    /// implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxIcCardReaderEventMulticaster : ICCARDREADERLib._DIcCardReaderEvents {
        /// <summary>
        /// The control that owns this sink, supplied by CreateSink.
        /// </summary>
        private AxIcCardReader parent;
        public AxIcCardReaderEventMulticaster(AxIcCardReader parent) {
            this.parent = parent;
        }
    }
}
