// Stand-in for the outside remote-desktop SDK's RemoteDesktopControl. The remote PC is a folder
// on this machine, REMOTE_ROOT (else "remote" beside the program); each folder in it is a drive.
using System;
using System.Collections.Generic;
using System.IO;
using GalreRo.RemoteCoreSDK.Viewer.FileTransfer.Data;

namespace GalreRo.RemoteCoreSDK.Viewer.WPF
{
    public class RemoteDesktopControl
    {
        private readonly string remoteRoot;

        public RemoteDesktopControl()
        {
            remoteRoot = Environment.GetEnvironmentVariable("REMOTE_ROOT");
            if (string.IsNullOrEmpty(remoteRoot))
            {
                remoteRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "remote");
                if (!Directory.Exists(remoteRoot))
                {
                    Directory.CreateDirectory(Path.Combine(remoteRoot, "C"));
                }
            }
        }

        // "/" is the top, "C:" is REMOTE_ROOT/C, "C:/Users" is REMOTE_ROOT/C/Users.
        private string remoteFolder(string path)
        {
            return path == "/" ? remoteRoot : remoteRoot + "/" + path.Replace(":", "");
        }

        // "..", then the folders, then the files; a folder that can't be read gives just "..".
        private static ICollection<FileTransferInfo> fileList(string folder, string folderSuffix)
        {
            List<FileTransferInfo> list = new List<FileTransferInfo>();
            list.Add(new FileTransferInfo("..", null));
            try
            {
                DirectoryInfo dir = new DirectoryInfo(folder);
                DirectoryInfo[] folders = dir.GetDirectories();
                FileInfo[] files = dir.GetFiles();
                foreach (DirectoryInfo sub in folders)
                {
                    list.Add(new FileTransferInfo(sub.Name + folderSuffix, null) { IsDirectory = true });
                }
                foreach (FileInfo file in files)
                {
                    list.Add(new FileTransferInfo(file.Name, null));
                }
            }
            catch (Exception)
            {
            }
            return list;
        }

        // A file is deleted, a folder with all it holds; a missing name and the ".." entry throw.
        private static void delete(string path)
        {
            if (Path.GetFileName(path) == "..")
            {
                throw new IOException("\"..\" is the way up, not a file or folder");
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            else
            {
                Directory.Delete(path, true);
            }
        }

        public ICollection<FileTransferInfo> getLocalFileList(string path)
        {
            return fileList(path, "");
        }

        public ICollection<FileTransferInfo> getRemoteFileList(string path)
        {
            return fileList(remoteFolder(path), path == "/" ? ":" : "");
        }

        public void makeDir(string remotePath, string name)
        {
            Directory.CreateDirectory(remoteFolder(remotePath) + "/" + name);
        }

        public void makeDir_local(string localPath, string name)
        {
            Directory.CreateDirectory(localPath + "/" + name);
        }

        public void uploadFile(string name, string remotePath, string localPath)
        {
            File.Copy(localPath + "/" + name, remoteFolder(remotePath) + "/" + name, true);
        }

        public void downloadFile(string name, string remotePath, string localPath)
        {
            File.Copy(remoteFolder(remotePath) + "/" + name, localPath + "/" + name, true);
        }

        public void deleteFile(string name, string remotePath, string localPath)
        {
            delete(remoteFolder(remotePath) + "/" + name);
        }

        public void deleteFile_local(string name, string remotePath, string localPath)
        {
            delete(localPath + "/" + name);
        }
    }
}
