// Stand-in for the outside remote-desktop SDK's FileTransferInfo: one entry of a file list.
namespace GalreRo.RemoteCoreSDK.Viewer.FileTransfer.Data
{
    public class FileTransferInfo
    {
        public string Name { get; set; }
        public bool IsDirectory { get; set; }

        // The icon is not shown by the window's lists, so the stand-in does not keep it.
        public FileTransferInfo(string name, string icon)
        {
            Name = name;
        }
    }
}
