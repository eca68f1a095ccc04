/*
 * Wraps a COM playlist ActiveX control as a Windows Forms control. AxHost creates the control from
 * the class id given to the constructor. AttachInterfaces then stores the live object's _DPlayList
 * interface in ocx, and each wrapper method forwards its arguments and result through that field.
 * CreateSink connects an event multicaster to the control's _DPlayListEvents connection point, so
 * a selection change inside the control is raised again as the managed OnSelectionChanged event.
 * DetachSink closes that connection. Warning 1591 (missing XML doc comments) is turned off here
 * and turned back on after the namespace.
 */
#pragma warning disable 1591

namespace AxPLAYLISTLib
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// The class id here matches the string passed to the base constructor, which AxHost uses to
    /// create the control. DefaultEvent makes OnSelectionChanged the event the designer offers
    /// first.
    /// </summary>
    [ClsidAttribute("{21181707-9dd8-11d3-b0c4-0050043a2f5b}")]
    [DefaultEventAttribute("OnSelectionChanged")]
    [DesignTimeVisibleAttribute(true)]
    public class AxPlayList : AxHost
    {
        /// <summary>
        /// Stays null until AttachInterfaces succeeds. If the cast there fails, the exception is
        /// swallowed, so every wrapper method throws InvalidActiveXStateException instead of
        /// calling the control.
        /// </summary>
        private PLAYLISTLib._DPlayList ocx;
        
        /// <summary>
        /// Receives callbacks from the control and hands them to this wrapper's
        /// RaiseOnOnSelectionChanged.
        /// </summary>
        private AxPlayListEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the connection made in CreateSink so that DetachSink can disconnect the same sink.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        public AxPlayList() : 
                base("21181707-9dd8-11d3-b0c4-0050043a2f5b")
        {
        }
        
        /// <summary>
        /// Raised only through RaiseOnOnSelectionChanged when the control fires its selection
        /// callback. The sender is this wrapper and the EventArgs carry no data.
        /// </summary>
        public event System.EventHandler OnSelectionChanged;
        
        public virtual short GetCurrentSongIndex()
        {
            // This guard appears in each wrapper method. It turns a call made before the control
            // is attached, or after the cast failed, into an AxHost exception that names the
            // method and marks it as a method invoke.
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCurrentSongIndex", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentSongIndex();
        }
        
        public virtual bool Load(string path)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Load", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Load(path);
        }
        
        public virtual bool Save(string path)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Save(path);
        }
        
        public virtual short GetNumberOfSongs()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetNumberOfSongs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetNumberOfSongs();
        }
        
        public virtual void CloseExternalWindow()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CloseExternalWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CloseExternalWindow();
        }
        
        public virtual void SelectRandomSong()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SelectRandomSong", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SelectRandomSong();
        }
        
        public virtual int SelectPreviousSong()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SelectPreviousSong", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SelectPreviousSong();
        }
        
        public virtual void SelectFirstSong()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SelectFirstSong", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SelectFirstSong();
        }
        
        public virtual string GetCurrentSongTitle()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCurrentSongTitle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentSongTitle();
        }
        
        public virtual void ClearList()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ClearList", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearList();
        }
        
        /// <summary>
        /// Red, green and blue are passed to the control as separate shorts. No range check is done
        /// on this side.
        /// </summary>
        public virtual void SetTextBkColor(short red, short green, short blue)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetTextBkColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetTextBkColor(red, green, blue);
        }
        
        public virtual void SetTextColor(short red, short green, short blue)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetTextColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetTextColor(red, green, blue);
        }
        
        public virtual void SetBkColor(short red, short green, short blue)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetBkColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetBkColor(red, green, blue);
        }
        
        public virtual int SelectNextSong()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SelectNextSong", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SelectNextSong();
        }
        
        public virtual string GetCurrentSong()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCurrentSong", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentSong();
        }
        
        public virtual void UseExternalWindow(string title, short width)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UseExternalWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UseExternalWindow(title, width);
        }
        
        /// <summary>
        /// The arguments go to the control unchanged, and the short it returns is passed back as
        /// is.
        /// </summary>
        public virtual short SearchForSongs(string fileExtension, string startingDir)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SearchForSongs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SearchForSongs(fileExtension, startingDir);
        }
        
        /// <summary>
        /// AxHost calls this to hook up events. It relies on ocx, so it only connects anything once
        /// AttachInterfaces has set that field.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxPlayListEventMulticaster(this);
                // Advises the control's _DPlayListEvents connection point with the multicaster. If
                // this throws, the exception is swallowed, cookie stays null and
                // OnSelectionChanged never fires.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PLAYLISTLib._DPlayListEvents));
            }
            catch (Exception)
            {
            }
        }
        
        protected override void DetachSink()
        {
            try
            {
                // If CreateSink never set cookie, this call throws and the catch below absorbs it.
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the underlying COM object. Casting it to _DPlayList queries for
                // that interface, and a failure here leaves ocx null.
                this.ocx = ((PLAYLISTLib._DPlayList)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
        
        internal void RaiseOnOnSelectionChanged(object sender, EventArgs e)
        {
            // The null check skips the call when no handler is subscribed, because invoking a null
            // delegate would throw.
            if ((this.OnSelectionChanged != null))
            {
                this.OnSelectionChanged(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Implements the control's event interface, so the COM connection point can call
    /// OnSelectionChanged on this object.
    /// </summary>
    public class AxPlayListEventMulticaster : PLAYLISTLib._DPlayListEvents
    {
        
        /// <summary>
        /// Set once in the constructor. Every callback is routed to this wrapper.
        /// </summary>
        private AxPlayList parent;
        
        public AxPlayListEventMulticaster(AxPlayList parent)
        {
            this.parent = parent;
        }
        
        public virtual void OnSelectionChanged()
        {
            // Passes the parent wrapper as sender, not this multicaster, so handlers see the
            // control they subscribed to.
            this.parent.RaiseOnOnSelectionChanged(this.parent, new System.EventArgs());
        }
    }
}
#pragma warning restore 1591
