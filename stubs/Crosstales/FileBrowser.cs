// Stand-in for Crosstales.FB.FileBrowser (Crosstales File Browser plug-in): the native file dialogs.
// No dialog is shown; the save dialog answers with the path named by the environment variable
// FILEBROWSER_SAVE_PATH when it is set, else null as a cancelled dialog.
using System;

namespace Crosstales.FB
{
    public static class FileBrowser
    {
        public static string SaveFile(string name, string ext)
        {
            string path = Environment.GetEnvironmentVariable("FILEBROWSER_SAVE_PATH");
            return string.IsNullOrEmpty(path) ? null : path;
        }
    }
}
