using System.Windows.Forms;
using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes.CanBeTranslated;

namespace CopyDamagedData.Components
{
    public class ucCopyingSettingsStep : ucStep
    {
        private ComboBox presets = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };

        public ucCopyingSettingsStep()
        {
            presets.Items.AddRange(CopyPreset.Presets);
            presets.SelectedIndex = Settings.GetSettings().SelectedPreset;
            presets.SelectedIndexChanged += (s, e) => Settings.GetSettings().SelectedPreset = presets.SelectedIndex;
            Controls.Add(presets);
        }

        public CopyPreset GetPreset() => (CopyPreset)presets.SelectedItem;
    }
}
