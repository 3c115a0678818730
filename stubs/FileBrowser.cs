// Stand-in for an outside IMGUI file picker: draw() shows the folder's subfolders and its files that
// match searchPattern as GUI buttons; a folder button enters it, ".." goes up, a file button picks it,
// "Cancel" cancels. draw() returns true once a file is picked or the browser cancelled.
using System.IO;
using System.Linq;
using UnityEngine;

public class FileBrowser
{
    public string searchPattern = "*";
    public FileInfo outputFile;
    DirectoryInfo current;
    Rect rect = new Rect(0, 0, 640, 480);

    public FileBrowser(string startDirectory)
    {
        current = new DirectoryInfo(Directory.Exists(startDirectory) ? startDirectory : Directory.GetCurrentDirectory());
    }

    public void setGUIRect(Rect r) => rect = r;

    public bool draw()
    {
        outputFile = null;
        if (current.Parent != null && GUI.Button(rect, ".."))
        {
            current = current.Parent;
            return false;
        }
        foreach (DirectoryInfo d in current.GetDirectories().OrderBy(d => d.Name))
            if (GUI.Button(rect, d.Name + "/"))
            {
                current = d;
                return false;
            }
        foreach (FileInfo f in current.GetFiles(searchPattern).OrderBy(f => f.Name))
            if (GUI.Button(rect, f.Name))
            {
                outputFile = f;
                return true;
            }
        return GUI.Button(rect, "Cancel");
    }
}
