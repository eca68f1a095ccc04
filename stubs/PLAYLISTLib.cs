// Stand-in for the PLAYLISTLib type library and its PlayList ActiveX control, a Windows control that
// can't be had here: the two interfaces that AxPlayList uses, and PlayList, a small working control
// that keeps its songs in a Windows Forms ListView.
namespace PLAYLISTLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// PlayList keeps each found or loaded path in a list and a ListView item at the same index, so
    /// song indexes and item indexes stay equal. Every selection change goes through Select, which
    /// stores the index (-1 for none), marks only the matching item and calls the sink given to
    /// Advise only when the index actually changed. The ListView exists apart from any window and
    /// is shown only after UseExternalWindow places it in a new form.
    /// </summary>
    public interface _DPlayList
    {
        short GetCurrentSongIndex();
        bool Load(string path);
        bool Save(string path);
        short GetNumberOfSongs();
        void CloseExternalWindow();
        void SelectRandomSong();
        int SelectPreviousSong();
        void SelectFirstSong();
        string GetCurrentSongTitle();
        void ClearList();
        void SetTextBkColor(short red, short green, short blue);
        void SetTextColor(short red, short green, short blue);
        void SetBkColor(short red, short green, short blue);
        int SelectNextSong();
        string GetCurrentSong();
        void UseExternalWindow(string title, short width);
        short SearchForSongs(string fileExtension, string startingDir);
    }

    public interface _DPlayListEvents
    {
        void OnSelectionChanged();
    }

    public class PlayList : _DPlayList
    {
        private List<string> songs = new List<string>();

        private int current = -1;

        private ListView view = new ListView { View = View.List, HideSelection = false, Dock = DockStyle.Fill };

        private Color textBkColor = Color.Empty;

        private Random random = new Random();

        private Form window;

        private _DPlayListEvents sink;

        public void Advise(_DPlayListEvents sink)
        {
            this.sink = sink;
        }

        public short SearchForSongs(string fileExtension, string startingDir)
        {
            if (!Directory.Exists(startingDir))
            {
                return 0;
            }
            string extension = "." + fileExtension.TrimStart('*', '.');
            string[] found = Directory.GetFiles(startingDir, "*", SearchOption.AllDirectories)
                .Where(path => string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase))
                .OrderBy(path => path, StringComparer.Ordinal).ToArray();
            this.Add(found);
            return (short)found.Length;
        }

        public short GetNumberOfSongs()
        {
            return (short)this.songs.Count;
        }

        public short GetCurrentSongIndex()
        {
            return (short)this.current;
        }

        public string GetCurrentSong()
        {
            return this.current < 0 ? "" : this.songs[this.current];
        }

        public string GetCurrentSongTitle()
        {
            return Path.GetFileNameWithoutExtension(this.GetCurrentSong());
        }

        public void SelectFirstSong()
        {
            this.Select(this.songs.Count > 0 ? 0 : -1);
        }

        public int SelectNextSong()
        {
            return this.Select(this.songs.Count > 0 ? (this.current + 1) % this.songs.Count : -1);
        }

        public int SelectPreviousSong()
        {
            return this.Select(this.current > 0 ? this.current - 1 : this.songs.Count - 1);
        }

        public void SelectRandomSong()
        {
            this.Select(this.songs.Count > 0 ? this.random.Next(this.songs.Count) : -1);
        }

        public void ClearList()
        {
            this.songs.Clear();
            this.view.Items.Clear();
            this.Select(-1);
        }

        public bool Save(string path)
        {
            try
            {
                File.WriteAllLines(path, this.songs);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Load(string path)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (Exception)
            {
                return false;
            }
            this.ClearList();
            this.Add(lines.Where(line => line.Trim().Length > 0 && !line.StartsWith("#")));
            return true;
        }

        public void SetBkColor(short red, short green, short blue)
        {
            this.view.BackColor = Color.FromArgb(red, green, blue);
        }

        public void SetTextColor(short red, short green, short blue)
        {
            this.view.ForeColor = Color.FromArgb(red, green, blue);
        }

        public void SetTextBkColor(short red, short green, short blue)
        {
            this.textBkColor = Color.FromArgb(red, green, blue);
            foreach (ListViewItem item in this.view.Items)
            {
                item.BackColor = this.textBkColor;
            }
        }

        public void UseExternalWindow(string title, short width)
        {
            this.CloseExternalWindow();
            this.window = new Form { Text = title, Width = width };
            this.window.Controls.Add(this.view);
            this.window.Show();
        }

        public void CloseExternalWindow()
        {
            if (this.window != null)
            {
                // The list outlives its window, so it is taken out before the window is disposed.
                this.window.Controls.Remove(this.view);
                this.window.Close();
                this.window = null;
            }
        }

        private void Add(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                this.songs.Add(path);
                this.view.Items.Add(new ListViewItem(Path.GetFileNameWithoutExtension(path)) { BackColor = this.textBkColor });
            }
        }

        private int Select(int index)
        {
            bool changed = index != this.current;
            this.current = index;
            foreach (ListViewItem item in this.view.Items)
            {
                item.Selected = item.Index == index;
            }
            if (changed && this.sink != null)
            {
                this.sink.OnSelectionChanged();
            }
            return index;
        }
    }
}
