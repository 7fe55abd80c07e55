/*
 * Builds a seven-step copying wizard on the base wizard form and passes data between the steps.
 * Init creates each step, links it to the following one by type, and adds all of them to the
 * wizard in that same order. The step fields are the state shared between handlers. When the
 * progress step loads, it pulls the file list, total size and copying preset from earlier steps
 * and the target folder from saved settings. The finish step's re-init event rebuilds the whole
 * wizard through Init.
 */
using System;
using System.Windows.Forms;
using CopyDamagedData.Classes;
using CopyDamagedData.Components;
using CommonLibrary.BaseForms;
using CommonLibrary.BaseClasses;
using CommonLibrary.Components.Steps;
using CommonLibrary.Classes;
using CopyDamagedData.Properties;
using CopyDamagedData.Classes.CanBeTranslated;

namespace CopyDamagedData
{
    public partial class MainForm : BaseWizardForm
    {
        //Steps
        private ucWelcomeStep welcomeStep;
        private ucRegistrationStep registrationStep;
        /// <summary>
        /// The explorer step's Files and FilesSize are read later by progressStep_OnLoadStep to
        /// hand the selection to the progress step.
        /// </summary>
        private ucExplorerStep<FileRecord> explorerStep;
        private ucTargetFolderStep targetfolderStep;
        private ucCopyingSettingsStep copyingsettingsStep;
        private ucProgressStep progressStep;
        private ucFinishStep finishStep;


        /// <summary>
        /// Создаем форму и инициализируем
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // The key string is assigned after InitializeComponent and before Init, so it is
            // already set when the steps are created.
            this.ProgrammSettingsRSAKey = "<RSAKeyValue><Modulus>wmmPKsAKI8ebYP6Mt4QDkI7IQYY0sxIh2FrVyiL1Kab1bX+4vxWSwVs3zCZFEcGjm7/Wa69cpPbDe6frHCMdqnqpNCFA4bUPS1ndG/BmHvcBKgzKgA92zBErW1i44llKnuuEPW6XT4kHdytWL44z/sB9UrACqgsb9ECkHv6vW0M=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

            Init();
        }

        /// <summary>
        /// Создаем степы
        /// </summary>
        public void Init()
        {
            welcomeStep = new ucWelcomeStep();
            // NextStep names the following step by its type, and each type here matches the order
            // in which the steps are added to the wizard below.
            welcomeStep.NextStep = typeof(ucRegistrationStep);

            registrationStep = new ucRegistrationStep();
            registrationStep.NextStep = typeof(ucExplorerStep<FileRecord>);

            explorerStep = new ucExplorerStep<FileRecord>(true, false, "*.*");
            explorerStep.NextStep = typeof(ucTargetFolderStep);

            targetfolderStep = new ucTargetFolderStep(false, false);
            targetfolderStep.NextStep = typeof(ucCopyingSettingsStep);

            copyingsettingsStep = new ucCopyingSettingsStep();
            copyingsettingsStep.NextStep = typeof(ucProgressStep);
            copyingsettingsStep.StepTitle = StringTranslator.Translate("Step 3 of 5: Copying Settings");
            copyingsettingsStep.StepTitleDescription = StringTranslator.Translate("Please adjust your copying preferences...");
            copyingsettingsStep.StepBottomText = StringTranslator.Translate("Click Next to continue...");



            progressStep = new ucProgressStep();
            progressStep.NextStep = typeof(ucFinishStep);
            progressStep.StepTitle = StringTranslator.Translate("Step 4 of 5: Copying");
            progressStep.StepBottomText = "Please wait...";
            // The data is handed over in a load handler rather than here, so the progress step
            // gets what the user chose on the earlier steps, not the empty values present at
            // construction.
            progressStep.OnLoadStep += new ucStep.OnLoadStepEventHandler(progressStep_OnLoadStep);

            finishStep = new ucFinishStep();
            finishStep.StepTitle = StringTranslator.Translate("Step 5 of 5: Task completed");
            finishStep.ReInitApp += new EventHandler(finishStep_ReInitApp);
            finishStep.OnLoadStep += new ucStep.OnLoadStepEventHandler(finishStep_OnLoadStep);



            // Clearing first lets a second call to Init, from finishStep_ReInitApp, replace the
            // old steps instead of adding another set after them.
            Wizard.Clear();
            Wizard.AddStep(welcomeStep);
            Wizard.AddStep(registrationStep);
            Wizard.AddStep(explorerStep);
            Wizard.AddStep(targetfolderStep);
            Wizard.AddStep(copyingsettingsStep);
            Wizard.AddStep(progressStep);
            Wizard.AddStep(finishStep);
        }

        //--------------------------События/Образцы/Код--------------------------
        //--------------------------Степ Прогресса забивка--------------------------
        private void progressStep_OnLoadStep(ucStep step)
        {
            Settings.GetSettings().Save();
            // These values are read only when the step loads, so they reflect the latest choices.
            // The target folder comes from the stored TargetFolderSettings, not from
            // targetfolderStep.
            progressStep.Preset = copyingsettingsStep.GetPreset(); //Передаем установки копирования
            progressStep.Files = explorerStep.Files; //Передаем список файлов
            progressStep.TargetFolder = BaseSettings<TargetFolderSettings>.GetSettings().TargetFolder;
            progressStep.FilesSize = explorerStep.FilesSize;
        }

        //--------------------------Степ Конечный загрузка--------------------------
        private void finishStep_OnLoadStep(ucStep step)
        {
            // The cast cannot yield null here because this handler is attached only to finishStep.
            ucFinishStep fstep = step as ucFinishStep;
            fstep.TargetFolder = BaseSettings<TargetFolderSettings>.GetSettings().TargetFolder;
        }

        //--------------------------Степ Конечный реинициализация--------------------------
        private void finishStep_ReInitApp(object sender, EventArgs e)
        {
            // New step instances replace the old ones, so the file selection and choices held by
            // the previous steps are dropped.
            Init();
        }

        //--------------------------События/Образцы/Код-------------------------

    }
}
