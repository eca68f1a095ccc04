namespace AxPLAYLISTLib.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class AxPlayListTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's files apart from those of every other test.
        /// </summary>
        private string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private AxPlayList playList = new AxPlayList();

        public AxPlayListTests()
        {
            // Creating "sub" creates the test folder too; sub/c.mp3 checks that the search enters
            // subfolders and c.wav checks the extension filter.
            Directory.CreateDirectory(Path.Combine(this.folder, "sub"));
            foreach (string name in new[] { "a.mp3", "b.mp3", "c.wav", "sub/c.mp3" })
            {
                File.WriteAllText(Path.Combine(this.folder, name), "");
            }
        }

        public void Dispose()
        {
            // The recursive delete also removes list.m3u written by the save test.
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Activates before searching, since every call on an unbound control throws.
        /// </summary>
        private AxPlayList Attached(string extension)
        {
            ActiveXHost.Activate(this.playList);
            this.playList.SearchForSongs(extension, this.folder);
            return this.playList;
        }

        [Fact]
        public void CallsWithoutAControlThrow()
        {
            // Without Activate no control is bound, so each call throws instead of returning.
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => this.playList.GetNumberOfSongs());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => this.playList.SearchForSongs("mp3", this.folder));
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => this.playList.SelectNextSong());
        }

        [Fact]
        public void SearchFindsOneExtensionInSubfolders()
        {
            ActiveXHost.Activate(this.playList);
            // "*.mp3" has its leading "*." trimmed to match ".mp3", finding a.mp3, b.mp3 and
            // sub/c.mp3 but not c.wav.
            Assert.Equal(3, this.playList.SearchForSongs("*.mp3", this.folder));
            Assert.Equal(3, this.playList.GetNumberOfSongs());
            Assert.Equal(0, this.playList.SearchForSongs("mp3", Path.Combine(this.folder, "none")));
        }

        [Fact]
        public void SelectionMovesAndWraps()
        {
            AxPlayList list = this.Attached("mp3");
            // Before any selection the index is -1 and there is no current path.
            Assert.Equal(-1, list.GetCurrentSongIndex());
            Assert.Equal("", list.GetCurrentSong());
            list.SelectFirstSong();
            // Trace: first gives 0, next 1 (b.mp3), previous 0, previous from 0 wraps to Count - 1
            // = 2, and next from 2 gives (2 + 1) % 3 = 0.
            Assert.Equal(1, list.SelectNextSong());
            Assert.Equal(Path.Combine(this.folder, "b.mp3"), list.GetCurrentSong());
            Assert.Equal("b", list.GetCurrentSongTitle());
            Assert.Equal(0, list.SelectPreviousSong());
            Assert.Equal(2, list.SelectPreviousSong());
            Assert.Equal(0, list.SelectNextSong());
            list.SelectRandomSong();
            Assert.InRange(list.GetCurrentSongIndex(), 0, 2);
        }

        [Fact]
        public void EmptyListSelectsNone()
        {
            // No "ogg" files exist, so the list is empty and every selection gives -1.
            AxPlayList list = this.Attached("ogg");
            list.SelectFirstSong();
            Assert.Equal(-1, list.SelectNextSong());
            // With current at -1 and Count 0, previous falls to Count - 1, which is again -1.
            Assert.Equal(-1, list.SelectPreviousSong());
            Assert.Equal(-1, list.GetCurrentSongIndex());
        }

        [Fact]
        public void SelectionChangesAreReported()
        {
            AxPlayList list = this.Attached("mp3");
            List<object> senders = new List<object>();
            list.OnSelectionChanged += (sender, e) => senders.Add(sender);
            // The first call moves -1 to 0 and reports; the second reselects 0 and does not; the
            // next moves to 1 and reports, so two events arrive, each with the list as sender.
            list.SelectFirstSong();
            list.SelectFirstSong();
            list.SelectNextSong();
            Assert.Equal(new object[] { list, list }, senders);
        }

        [Fact]
        public void SavedListLoadsBack()
        {
            AxPlayList list = this.Attached("mp3");
            string file = Path.Combine(this.folder, "list.m3u");
            Assert.True(list.Save(file));
            list.SelectFirstSong();
            list.ClearList();
            Assert.Equal(0, list.GetNumberOfSongs());
            Assert.Equal(-1, list.GetCurrentSongIndex());
            // A blank line and a "#" line are appended to show that Load skips them and still
            // finds three songs.
            File.AppendAllText(file, "\n# comment\n");
            Assert.True(list.Load(file));
            Assert.Equal(3, list.GetNumberOfSongs());
            list.SelectFirstSong();
            // Load keeps the saved order, so the first song is again a.mp3.
            Assert.Equal(Path.Combine(this.folder, "a.mp3"), list.GetCurrentSong());
        }

        [Fact]
        public void FailedLoadAndSaveKeepTheList()
        {
            AxPlayList list = this.Attached("mp3");
            // A missing file and a missing folder make Load and Save return false; the list is
            // cleared only after a successful read, so all three songs remain.
            Assert.False(list.Load(Path.Combine(this.folder, "missing.m3u")));
            Assert.False(list.Save(Path.Combine(this.folder, "none", "list.m3u")));
            Assert.Equal(3, list.GetNumberOfSongs());
        }

        [Fact]
        public void ColoursReachTheList()
        {
            AxPlayList list = this.Attached("mp3");
            list.UseExternalWindow("Colours", 300);
            // The ListView is the only control of the form named by the title.
            ListView view = (ListView)Application.OpenForms.Cast<Form>().Single(form => form.Text == "Colours").Controls[0];
            list.SetBkColor(10, 20, 30);
            list.SetTextColor(40, 50, 60);
            list.SetTextBkColor(70, 80, 90);
            Assert.Equal(Color.FromArgb(10, 20, 30), view.BackColor);
            Assert.Equal(Color.FromArgb(40, 50, 60), view.ForeColor);
            // SetTextBkColor also recolours items that already exist.
            Assert.Equal(Color.FromArgb(70, 80, 90), view.Items[0].BackColor);
            // Closing keeps the form from staying open into later tests.
            list.CloseExternalWindow();
        }

        [Fact]
        public void ExternalWindowOpensAndCloses()
        {
            AxPlayList list = this.Attached("mp3");
            list.UseExternalWindow("Songs", 300);
            Form window = Application.OpenForms.Cast<Form>().Single(form => form.Text == "Songs");
            Assert.Equal(300, window.Width);
            list.CloseExternalWindow();
            Assert.DoesNotContain(window, Application.OpenForms.Cast<Form>());
            // A second close with no window open must do nothing.
            list.CloseExternalWindow();
        }
    }
}
