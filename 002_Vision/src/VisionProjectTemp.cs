using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using HinxCor.Unity;
using Ionic.Zip;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// The entries of a zip project file, unpacked into the temp folder on a worker thread.
    /// onCreated comes on the main thread once all are there; after an error it does not come.
    /// </summary>
    public class VisionProjectTemp
    {
        /// <summary>
        /// The temp folder, under the working folder, that the open project is unpacked into.
        /// </summary>
        public const string Folder = ".fsv~";

        public IDictionary<string, TempItem> Items { get; } = new Dictionary<string, TempItem>();

        public VisionProjectTemp(string fileName, Action onCreated, VisionAsyncLogHandler log)
        {
            Task.Run(delegate
            {
                try
                {
                    // The temp files of the project opened before are dropped first.
                    VisionApp.ClearTmpFolder();
                    using (ZipFile zip = ZipFile.Read(fileName))
                    {
                        foreach (ZipEntry entry in zip)
                        {
                            log.Log("解压" + entry.FileName);
                            entry.Extract(Folder, ExtractExistingFileAction.OverwriteSilently);
                            Items.Add(entry.FileName, new TempItem(Path.Combine(Folder, entry.FileName)));
                            log.Progress(Items.Count / (float)zip.Count);
                        }
                    }
                    log.Finished(true, fileName);
                    CoroutineHelper.PushJob(onCreated);
                }
                catch (Exception e)
                {
                    log.Error(e.Message);
                    log.Finished(false, e.Message);
                }
            });
        }
    }
}
