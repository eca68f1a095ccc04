namespace PlayListExample
{
    using System;
    using AxPLAYLISTLib;

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: PlayListExample <folder> <extension> [play list file]");
                return 1;
            }
            AxPlayList playList = new AxPlayList();
            // Stand-in for the activation that Windows does when the control's handle is created.
            ActiveXHost.Activate(playList);
            playList.OnSelectionChanged += (sender, e) =>
                Console.WriteLine("{0}: {1}", playList.GetCurrentSongIndex(), playList.GetCurrentSongTitle());
            Console.WriteLine("{0} songs found", playList.SearchForSongs(args[1], args[0]));
            playList.SelectFirstSong();
            // Stops on the last song, as one more step would select the first again and print it twice.
            while (playList.GetCurrentSongIndex() + 1 < playList.GetNumberOfSongs())
            {
                playList.SelectNextSong();
            }
            if (args.Length > 2)
            {
                Console.WriteLine(playList.Save(args[2]) ? "Saved to {0}" : "Could not save to {0}", args[2]);
            }
            return 0;
        }
    }
}
