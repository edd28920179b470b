/*
 * Folder helpers for build tooling: read a project name from the command line, delete a folder's
 * contents recursively, and copy a folder tree while overwriting existing files.
 */
using System;
using System.IO;
using System.Diagnostics;

public class DirFunction{
	
	public DirFunction(){
	}
	
		
	//to assign the project name when exporting, pass an argument of the form "project-<name>" on the command line
	public static string projectName{
		get{
			// Uses the first argument that starts with "project-" and returns the text after its
			// first hyphen, up to any next hyphen; "project-demo" gives "demo". With no such
			// argument it returns "test".
			foreach(string val in System.Environment.GetCommandLineArgs()){
				if(val.StartsWith("project-")){
					return val.Split('-')[1];
				}
			}
			return "test";
		}
	}
	
    /// <summary>
    /// 删除文件夹及其内容
    /// </summary>  
    /// <param name="dir"></param>
    public static void DeleteFolder(string dir)
    {
        if (!Directory.Exists(dir))
        {
			UnityEngine.Debug.Log("no such dir " + dir);
            return ;
        }
       
        //删除文件
        foreach (string d in Directory.GetFileSystemEntries(dir))
        {
            if (File.Exists(d))
            {
                FileInfo fi = new FileInfo(d);
				
                // Read-only files are reset to Normal first, because File.Delete fails on them.
                if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    fi.Attributes = FileAttributes.Normal;
                
                File.Delete(d);//删除文件     
				
            }
            else
            {
                DirectoryInfo d1 = new DirectoryInfo(d);
                // Non-empty subfolders are emptied first, because Directory.Delete without
                // recursion needs an empty folder.
                if (d1.GetFileSystemInfos().Length != 0)
                {
                    DeleteFolder(d1.FullName);//递归删除子文件夹
                }
                Directory.Delete(d);
            }
        }
    }
	
	public static void CopyDirectory(string sourcePath, string destinationPath) 
	{
        if (!Directory.Exists(sourcePath))
        {
			UnityEngine.Debug.Log("no such dir " + sourcePath);
            return ;
        }
       
		
		DirectoryInfo info = new DirectoryInfo(sourcePath);
		// CreateDirectory does nothing when the folder exists, so copying into an existing tree
		// merges into it, and File.Copy with true overwrites files of the same name.
		Directory.CreateDirectory(destinationPath);
		foreach (FileSystemInfo fsi in info.GetFileSystemInfos())
		{
			string destName = System.IO.Path.Combine(destinationPath, fsi.Name);
		
			if (fsi is System.IO.FileInfo)
				File.Copy(fsi.FullName, destName,true);
			else
			{
				Directory.CreateDirectory(destName);
				CopyDirectory(fsi.FullName, destName);
			}
		}
	}
}
