/*
 * Runs a two-pane file browser window: the left list shows this machine's drives and folders, the
 * right list shows the remote side's files, and buttons upload, download, delete and create
 * folders through the rdc control. The current local and remote paths live in static fields.
 * Double-click navigation builds them as "/"-joined strings such as "D:/Docs". Each action ends by
 * reloading the affected list from those paths and writing them into the path text blocks. The
 * local pane has two modes tracked by rootYN: a drive list built from DriveInfo, and a folder
 * listing from getLocalFileList.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Concurrent;
using GalreRo.RemoteCoreSDK.Viewer.FileTransfer.Data;
using System.Collections.Generic;

namespace Galrero.RemoteCoreSDK.Viewer.WPF.Demo
{
    public partial class fileWindow : Window
    {
        /// <summary>
        /// Folder-name dialog that is currently open; set by the two mkDir click handlers and
        /// closed, unsubscribed and cleared by the matching text handler.
        /// </summary>
        private InputDirectoryName ipd;

        /// <summary>
        /// All listing, transfer, delete and folder calls in this window go through this one
        /// instance, created together with the window.
        /// </summary>
        private GalreRo.RemoteCoreSDK.Viewer.WPF.RemoteDesktopControl rdc = new GalreRo.RemoteCoreSDK.Viewer.WPF.RemoteDesktopControl();

        /// <summary>
        /// Current local path: "/" while the drive list shows, otherwise a drive name such as "D:"
        /// with "/"-joined folders after it. Being static, it is shared by every fileWindow
        /// instance.
        /// </summary>
        private static String g_localRoot = "/";
        /// <summary>
        /// Current remote path in the same shape: "/" at the top level, then the first folder's
        /// name, then "/"-joined child folders.
        /// </summary>
        private static String g_remoteRoot = "/";
        /// <summary>
        /// True while the local list shows drives rather than a folder listing; refresh, reload and
        /// navigation code all branch on it.
        /// </summary>
        private static bool rootYN = true;

        public fileWindow()
        {
            this.InitializeComponent();
            // The shared static paths are reset here because an earlier window may have left them
            // pointing deep into a folder tree; a new window starts at the top of both sides.
            g_localRoot = "/"; // local root
            g_remoteRoot = "/"; // remote root
            rootYN = true;

            // Any exception from the drive scan or the remote listing is swallowed, so the window
            // still opens with whatever had been assigned before the failure.
            try {
                ICollection<FileTransferInfo> localList = new List<FileTransferInfo>();

                DriveInfo[] allDrives = DriveInfo.GetDrives(); // get drive information
                foreach (DriveInfo hardDisk in allDrives)
                {
                    String name = hardDisk.Name;
                    // DriveInfo.Name ends with a separator, e.g. "D:\", so dropping the last
                    // character gives "D:", the form the local path field uses.
                    name = name.Substring(0, name.Length - 1);
                    localList.Add(new FileTransferInfo(name, "icons/folderListView.png"));
                }
                
                this.listView_local.ItemsSource = localList; // local folder root
                this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot); // remote file list

                this.localPathBlock.Text = g_localRoot;
                this.remotePathBlock.Text = g_remoteRoot;
            }
            catch (Exception) {
            }
        }

        //remote file list refresh button
        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the remote list at the current path without changing that path.
            this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
            this.remotePathBlock.Text = g_remoteRoot;
        }

        //local file list refresh button
        private void refreshButton_local_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing while the drive list is shown, since that list is built from DriveInfo
            // and not from getLocalFileList.
            if (!rootYN)
            {
                // The path "C:" is listed by asking getLocalFileList for "/" instead; the same
                // substitution is repeated wherever the local list is reloaded.
                if (g_localRoot == "C:")
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                }
                else
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                }
                this.localPathBlock.Text = g_localRoot;
            }
        }

        private void mkDirButton_Click(object sender, RoutedEventArgs e)
        {
            // A fresh dialog is created per click and its text event is routed to the remote
            // handler; ShowDialog blocks here until the handler or the user closes it.
            ipd = new InputDirectoryName();
            ipd.OnChildTextInputEvent += new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent);
            ipd.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ipd.ShowDialog(); // folder name dialog
        }

        private void mkDirButton_local_Click(object sender, RoutedEventArgs e)
        {
            // Same as the remote variant but wired to the local handler, sharing the same ipd
            // field.
            ipd = new InputDirectoryName();
            ipd.OnChildTextInputEvent += new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent_local);
            ipd.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ipd.ShowDialog(); // folder name dialog
        }

        // remote folder make
        private void ipd_OnChildTextInputEvent(string Parameters)
        {
            // Remote folder creation is refused at the top level "/", at exactly "C:", and under
            // any path containing "Windows" (e.g. "C:/Windows/Temp"); the dialog is closed and
            // unhooked before returning.
            if (g_remoteRoot == "/" || g_remoteRoot.Contains("Windows") || g_remoteRoot == "C:") {
                MessageBox.Show("can't make folder at root or Windows folder","pc2link");
                if (ipd != null)
                {
                    ipd.Close();
                    // Removing a newly built delegate detaches the earlier subscription because
                    // delegates compare equal by target and method.
                    ipd.OnChildTextInputEvent -= new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent);
                    ipd = null;
                }
                return;
            }
            try {
                rdc.makeDir(g_remoteRoot, Parameters);
            }
            catch (Exception) {
                MessageBox.Show("can't make folder " + Parameters, "pc2link");
                return;
            }

            // The dialog is closed and unhooked only after makeDir returns, so a failing makeDir
            // leaves it open and subscribed for another name.
            if (ipd != null)
            {
                ipd.Close();
                ipd.OnChildTextInputEvent -= new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent);
                ipd = null;
            }
            // Reached only when makeDir did not throw, so the list reflects the new folder.
            ICollection<FileTransferInfo> remoteList = rdc.getRemoteFileList(g_remoteRoot);
            this.remotePathBlock.Text = g_remoteRoot;
            this.listView_remote.ItemsSource = remoteList;   
        }

        // local folder make
        private void ipd_OnChildTextInputEvent_local(string Parameters)
        {
            // Locally only the drive-list level "/" is refused; any path under a drive is
            // accepted.
            if (g_localRoot == "/")
            {
                MessageBox.Show("can't make folder at root", "pc2link");
                if (ipd != null)
                {
                    ipd.Close();
                    ipd.OnChildTextInputEvent -= new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent_local);
                    ipd = null;
                }
                return;
            }
            try {
                rdc.makeDir_local(g_localRoot, Parameters);
            }
            catch (Exception) {
                MessageBox.Show("can't make folder " + Parameters, "pc2link");
                return;
            }

            if (ipd != null)
            {
                ipd.Close();
                ipd.OnChildTextInputEvent -= new InputDirectoryName.OnChildTextInputHandler(ipd_OnChildTextInputEvent_local);
                ipd = null;
            }

            // The reload uses the same "C:" substitution as the other local refreshes.
            if (g_localRoot == "C:")
            {
                this.listView_local.ItemsSource = rdc.getLocalFileList("/");
            }
            else
            {
                this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
            }           
            this.localPathBlock.Text = g_localRoot;
        }

        // local file -> to remote upload files
        private void uploadButton_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when nothing is picked; the catch then builds its message with
            // an empty name.
            FileTransferInfo ftInfo = (FileTransferInfo)this.listView_local.SelectedItem;

            // Uploads are refused into any remote path containing "Windows"; in that case no
            // transfer and no reload take place.
            if (g_remoteRoot.Contains("Windows")) {
                MessageBox.Show("can't copy to windows folder", "pc2link");
                return;
            }
            // The finally block reloads both lists whether the transfer worked or failed; the local
            // one is left as it is while it shows the drives.
            try {
                rdc.uploadFile(ftInfo.Name, g_remoteRoot, g_localRoot);
            }
            catch (Exception) {
                MessageBox.Show("cant't upload " + (ftInfo != null ? ftInfo.Name : ""), "pc2link");// none value to list item
            }
            finally {
                // reload local file list
                if (g_localRoot == "C:")
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                }
                else if (!rootYN)
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                }
                this.localPathBlock.Text = g_localRoot;

                // reload remote file list
                this.remotePathBlock.Text = g_remoteRoot;
                this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
            }
        }

        // remote file -> to local download files
        private void downloadButton_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of the upload: the selection comes from the remote list, and the guard checks
            // the local path for "Windows" instead.
            FileTransferInfo ftInfo = (FileTransferInfo)this.listView_remote.SelectedItem;
            if (g_localRoot.Contains("Windows")) {
                MessageBox.Show("can't copy to windows folder", "pc2link");
                return;
            }
            try {
                rdc.downloadFile(ftInfo.Name, g_remoteRoot, g_localRoot);
            }
            catch (Exception) {
                MessageBox.Show("cant't download " + (ftInfo != null ? ftInfo.Name : ""), "pc2link"); // none value to list item
            }
            finally {
                // reload local file list
                if (g_localRoot == "C:")
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                }
                else if (!rootYN)
                {
                    this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                }
                this.localPathBlock.Text = g_localRoot;

                //reload remote file list
                this.remotePathBlock.Text = g_remoteRoot;
                this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
            }
        }

        // remote file -> delete
        private void deletelButton_Click(object sender, RoutedEventArgs e)
        {
            FileTransferInfo ftInfo = (FileTransferInfo)this.listView_remote.SelectedItem;
            // The confirmation comes before the path check, so even a refused path shows the
            // prompt first.
            if (MessageBox.Show("Are you sure you want to delete?", "pc2link", MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                // Remote deletes are refused at exactly "C:" or under any path containing
                // "Windows".
                if (g_remoteRoot == "C:" || g_remoteRoot.Contains("Windows")) {
                    MessageBox.Show("can't delete in root or Windows folder","pc2link");
                    return;
                }
                try {
                    rdc.deleteFile(ftInfo.Name, g_remoteRoot, g_localRoot); // delete remote file           
                }
                catch (Exception) {
                    MessageBox.Show("cant't delete " + g_remoteRoot + "/" + (ftInfo != null ? ftInfo.Name : ""), "pc2link"); // none value to list item
                }
                finally {
                    //reload remote file list
                    ICollection<FileTransferInfo> remoteList = rdc.getRemoteFileList(g_remoteRoot);
                    this.remotePathBlock.Text = g_remoteRoot;
                    this.listView_remote.ItemsSource = remoteList;
                }
            }
        }

        // local file -> delete
        private void deletelButton_local_Click(object sender, RoutedEventArgs e)
        {
            FileTransferInfo ftInfo = (FileTransferInfo)this.listView_local.SelectedItem;
            if (MessageBox.Show("Are you sure you want to delete?", "pc2link", MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                // Local deletes have no path guard; after confirmation the call gets both current
                // paths, and the finally reloads under the same rootYN and "C:" rules as the
                // transfers.
                try {
                    rdc.deleteFile_local(ftInfo.Name, g_remoteRoot, g_localRoot); // delete local file
                }
                catch (Exception) {
                    MessageBox.Show("cant't delete " + g_localRoot + "/" + (ftInfo != null ? ftInfo.Name : ""), "pc2link"); // none value to list item
                }
                finally {
                    // reload local file list
                    if (g_localRoot == "C:")
                    {
                        this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                    }
                    else if (!rootYN)
                    {
                        this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                    }
                    this.localPathBlock.Text = g_localRoot;
                }
            }
        }

        // remote folder navigate
        private void listView_remote_DoubleClick(object sender, EventArgs e)
        {
            // Directory entries are tested before "..", so a ".." entry reaches the parent-folder
            // branches only when it is not flagged as a directory; other plain files fall through
            // and nothing happens.
            if (this.listView_remote.SelectedItem != null)
            {
                FileTransferInfo ftInfo = (FileTransferInfo)this.listView_remote.SelectedItem;
                if (ftInfo.IsDirectory && g_remoteRoot == "/") // remote folder
                {
                    // From the top level the folder name becomes the whole path, e.g. "C:", with
                    // no leading "/".
                    g_remoteRoot = ftInfo.Name;
                    this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
                    this.remotePathBlock.Text = g_remoteRoot;
                    return;
                }
                else if (ftInfo.IsDirectory) 
                {
                    // Deeper folders are appended after a "/": "C:" plus "Users" gives "C:/Users".
                    g_remoteRoot = g_remoteRoot + "/" + ftInfo.Name;
                    this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
                    this.remotePathBlock.Text = g_remoteRoot;
                    return;
                }
                else if(g_remoteRoot == "/" && ftInfo.Name == "..")
                {
                    MessageBox.Show("aleady highest folder");
                    return;
                }
                else if(ftInfo.Name == "..") // navigate to parent folder
                {
                    // Going up cuts at the last "/": "C:/Users" becomes "C:", and "C:", which has
                    // no "/", becomes "/".
                    if (g_remoteRoot.LastIndexOf("/") == -1)
                    {
                        g_remoteRoot = "/";
                    }
                    else
                    {
                        g_remoteRoot = g_remoteRoot.Substring(0, g_remoteRoot.LastIndexOf("/"));
                    }

                    this.listView_remote.ItemsSource = rdc.getRemoteFileList(g_remoteRoot);
                    this.remotePathBlock.Text = g_remoteRoot;
                }
            }
          
        }

        // local folder navigate
        private void listView_local_DoubleClick(object sender, EventArgs e)
        {
            if (this.listView_local.SelectedItem != null)
            {
                FileTransferInfo ftInfo;
                // In drive-list mode the selected entry is taken as a drive name whether or not it
                // is a directory; it becomes the whole path and the pane switches to folder mode.
                if (rootYN) // window root folder
                {
                    g_localRoot = ((FileTransferInfo)this.listView_local.SelectedItem).Name;
                    if (g_localRoot == "C:")
                    {
                        this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                    }
                    else
                    {
                        this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                    }

                    this.localPathBlock.Text = g_localRoot;
                    rootYN = false;
                    return;
                }
                else // double click folder in window
                {
                    ftInfo = (FileTransferInfo)this.listView_local.SelectedItem;
                    // Only a ".." at "/" with rootYN false lands here; in drive-list mode the
                    // branch above handles every selection.
                    if (g_localRoot == "/" && ftInfo.Name == "..")
                    {
                        MessageBox.Show("aleady highest folder");
                        return;
                    }
                    else if(ftInfo.Name == "..") // navigate to parent folder
                    {
                        // A drive-level path like "D:" has no "/", so going up rebuilds the drive
                        // list at "/" and sets rootYN so the next double-click picks a drive.
                        if (g_localRoot.LastIndexOf("/") == -1)
                        {
                            ICollection<FileTransferInfo> localList = new List<FileTransferInfo>();

                            DriveInfo[] allDrives = DriveInfo.GetDrives(); // get drive information
                            foreach (DriveInfo hardDisk in allDrives)
                            {
                                String name = hardDisk.Name;
                                name = name.Substring(0, name.Length - 1);
                                localList.Add(new FileTransferInfo(name, "icons/folderListView.png"));
                            }
                            g_localRoot = "/";
                            this.localPathBlock.Text = "/";
                            this.listView_local.ItemsSource = localList;
                            rootYN = true;

                            return;
                        }
                        else
                        {
                            // Trims the last segment: "D:/Docs/A" becomes "D:/Docs", and "D:/Docs"
                            // becomes "D:", which still lists through the "C:" rule if it is that
                            // drive.
                            g_localRoot = g_localRoot.Substring(0, g_localRoot.LastIndexOf("/"));
                            if (g_localRoot == "C:")
                            {
                                this.listView_local.ItemsSource = rdc.getLocalFileList("/");
                            }
                            else
                            {
                                this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                            }

                            this.localPathBlock.Text = g_localRoot;
                            return;
                        }
                        
                    }
                    else if (ftInfo.IsDirectory && g_localRoot == "/") // window drive
                    {
                        // With rootYN false and the path "/", the name is joined without a
                        // separator, e.g. "/" plus "Docs" gives "/Docs".
                        g_localRoot = g_localRoot + ftInfo.Name;
                        this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                        this.localPathBlock.Text = g_localRoot;
                        return;
                    }
                    else if (ftInfo.IsDirectory) // window folder
                    {
                        // Inside a drive, "D:" plus "Docs" gives "D:/Docs"; non-directory entries
                        // other than ".." fall through this chain and leave the path unchanged.
                        g_localRoot = g_localRoot + "/" + ftInfo.Name;
                        this.listView_local.ItemsSource = rdc.getLocalFileList(g_localRoot);
                        this.localPathBlock.Text = g_localRoot;
                        return;
                    }
                }
            }
           
        }

       
    }
}
