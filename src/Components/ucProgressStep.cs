using System.Collections.Generic;
using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes;
using CopyDamagedData.Classes.CanBeTranslated;

namespace CopyDamagedData.Components
{
    public class ucProgressStep : ucStep
    {
        public CopyPreset Preset { get; set; }

        public List<FileRecord> Files { get; set; }

        public string TargetFolder { get; set; }

        public long FilesSize { get; set; }
    }
}
