/*
 * Event data that holds the Files array exactly as the constructor receives it.
 */
using System;

namespace JalvoTra.SDK.Controls;

public class FilesAddedEventArgs : EventArgs
{
    public string[] Files { get; }

    public FilesAddedEventArgs(string[] files)
    {
        Files = files;
    }
}
