using CommonLibrary.Classes;

namespace CopyDamagedData.Classes.CanBeTranslated
{
    /// <summary>
    /// How files are read: block size, and retries of a block that fails
    /// </summary>
    public class CopyPreset
    {
        public static readonly CopyPreset[] Presets =
        {
            new CopyPreset { Name = "Fast", BlockSize = 1048576 },
            new CopyPreset { Name = "Normal", BlockSize = 65536, Retries = 3 },
            new CopyPreset { Name = "Thorough", BlockSize = 512, Retries = 10 },
        };

        public string Name { get; set; }

        public int BlockSize { get; set; }

        public int Retries { get; set; }

        public override string ToString() => StringTranslator.Translate(Name);
    }
}
