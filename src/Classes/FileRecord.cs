using CommonLibrary.Classes;
using CopyDamagedData.Enums;

namespace CopyDamagedData.Classes
{
    public class FileRecord : FileItem
    {
        public FileStatus Status { get; set; } = FileStatus.Wait;
    }
}
