using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommonLibrary.BaseClasses;
using CommonLibrary.Components.Steps;
using CopyDamagedData.Classes;
using CopyDamagedData.Classes.CanBeTranslated;
using CopyDamagedData.Enums;

namespace CopyDamagedData.Components
{
    public class ucProgressStep : ucStep
    {
        private ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Maximum = 1000 };
        private ListBox list = new ListBox { Dock = DockStyle.Fill };
        private Button stop = new Button { Text = "Stop", Dock = DockStyle.Bottom };
        private Task copy;
        private bool stopped;
        private long done;

        public CopyPreset Preset { get; set; }

        public List<FileRecord> Files { get; set; }

        public string TargetFolder { get; set; }

        public long FilesSize { get; set; }

        public ucProgressStep()
        {
            Controls.AddRange(new Control[] { list, progress, stop });
            stop.Click += (s, e) => stopped = true;
        }

        /// <summary>
        /// Starts the copy once the handlers have handed over the data
        /// </summary>
        public override void LoadStep()
        {
            base.LoadStep();
            copy = Task.Run(() =>
            {
                foreach (FileRecord file in Files)
                {
                    file.Status = stopped ? FileStatus.Stopped : FileStatus.Copying;
                    if (!stopped)
                        Copy(file);
                    Invoke((Action)(() =>
                    {
                        progress.Value = (int)(progress.Maximum * done / Math.Max(FilesSize, 1));
                        list.Items.Add(file.Status + ": " + file.FullPath);
                    }));
                }
            });
        }

        public override string CanLeave() => copy.IsCompleted ? null : StepBottomText;

        private void Copy(FileRecord file)
        {
            try
            {
                string target = Path.Combine(TargetFolder, file.FullPath.Substring(Path.GetPathRoot(file.FullPath).Length));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (Stream source = File.OpenRead(file.FullPath))
                using (Stream stream = File.Create(target))
                    file.Status = CopyStream(source, stream) ? FileStatus.Finished : FileStatus.Error;
            }
            catch (Exception exception)
            {
                file.Status = FileStatus.Error;
                Log.GetInstance().Write(Log.LogLevels.Error, exception.ToString());
            }
        }

        /// <summary>
        /// False when a block still unread after the retries was written as zeros
        /// </summary>
        public bool CopyStream(Stream source, Stream target)
        {
            bool whole = true;
            byte[] block = new byte[Preset.BlockSize];
            int count = 1;
            for (long position = 0; count > 0 && position < source.Length; position += count)
            {
                count = (int)Math.Min(block.Length, source.Length - position);
                for (int retry = 0; ; retry++)
                    try
                    {
                        source.Position = position;
                        count = source.Read(block, 0, count);
                        break;
                    }
                    catch (IOException) when (retry < Preset.Retries)
                    {
                    }
                    catch (IOException)
                    {
                        Array.Clear(block, 0, count);
                        whole = false;
                        Log.GetInstance().Write(Log.LogLevels.Error, "Zeros written at " + position);
                        break;
                    }
                target.Write(block, 0, count);
                done += count;
            }
            return whole;
        }
    }
}
