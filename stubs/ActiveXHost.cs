// Stand-in for Windows' ActiveX activation, which Mono's AxHost lacks: it does for an AxPlayList what
// AxHost does on Windows when the handle is created, with the PlayList stand-in as the control.
namespace AxPLAYLISTLib
{
    using System.Reflection;
    using System.Windows.Forms;
    using PLAYLISTLib;

    public static class ActiveXHost
    {
        public static void Activate(AxPlayList control)
        {
            PlayList playList = new PlayList();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // GetOcx returns this field, which CoCreateInstance would set on Windows.
            typeof(AxHost).GetField("instance", flags).SetValue(control, playList);
            typeof(AxPlayList).GetMethod("AttachInterfaces", flags).Invoke(control, null);
            // The connection point that CreateSink opens on Windows; CreateSink itself is never called.
            playList.Advise(new AxPlayListEventMulticaster(control));
        }
    }
}
