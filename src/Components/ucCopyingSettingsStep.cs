using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes.CanBeTranslated;

namespace CopyDamagedData.Components
{
    public class ucCopyingSettingsStep : ucStep
    {
        public CopyPreset GetPreset() => null;
    }
}
