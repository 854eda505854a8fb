/*
 * Exports the topology in three forms and keeps component state in step with verification results
 * and the variable library. ExportToUTZ builds an archive tree in memory and deflates it into a
 * single file behind a progress dialog. ExportToNC and ExportToNCPack first assemble a staging
 * folder at DataPathAbs + "EXPORT". Into it they write topo.ust, the selected archive areas, the
 * per-slave TEA files, the NC data, PS-Data.ups and a .upcfg key/value file. They then run
 * Shield.exe or Expert.exe on the result and delete the staging folder in their finally blocks.
 * SetErrors rebuilds each component's ErrorMsgs and raises UI updates where they changed, while
 * UpdateVars rebinds components to the variables of VarHandler.VarLib.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using UPConfig;

using UpControlLib;

using UzLib;

using UPRes;

using UPVerify;

using UPDData;
using UPTX;

namespace UPTData
{
    /// <summary>
    /// Represents the whole Bustopology
    /// </summary>
    public partial class Topo : TopoContainerElement, IListViewItemAdapter, UpControlLib.IDataGridViewRowAdapter
    {
        #region public methods
        #region export topo 
        /// <summary>
        /// export a well prepared topology for an NCUSIM or the PCU Simulator to a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>success</returns>
        public bool ExportToUTZ(string fileName)
        {
            // Staging folder under the global temp directory, named after the target file:
            // "C:\out\Line1.utz" gives "<temp>\Line1Export". The finally block deletes it whether
            // it was created here or already existed.
            string sTmpPath = Path.Combine(UpStuff.GetGlobalTempDirectory(), Path.GetFileNameWithoutExtension(fileName) + "Export");
            string sTmpArcPath = Path.Combine(sTmpPath, "arc");
            Uz.DirEntry root = new Uz.DirEntry("root");
            // The topo.ust entry gets its data from a MemoryStream instead of a file, so only the
            // arc part needs the temp folder.
            Uz.FileEntry ust = new Uz.FileEntry("topo.ust");
            try
            {
                // The finally block closes this stream, so the entry's data is gone once the
                // method returns.
                ust.DataStream = new MemoryStream();
                root.FileEntries.Add(ust);

                if (!System.IO.Directory.Exists(sTmpPath))
                {
                    System.IO.Directory.CreateDirectory(sTmpPath);
                }
                // A mode change is recorded through SetModified. When the mode is already UTZ,
                // nothing is marked.
                if (this.Mode != TOPOMODE.UTZ)
                {
                    this.Mode = TOPOMODE.UTZ;
                    SetModified();
                }
                // Preparation runs before anything is serialized, so both exportToUST and
                // setBusListToArcDir see the prepared state.
                prepareForSOT();
                if (!exportToUST(ust.DataStream))
                {
                    return false;
                }
                // No writer is passed here. The NC exports pass a StreamWriter so the same call
                // also fills PS-Data.ups.
                if (!setBusListToArcDir(sTmpArcPath, null))
                {
                    return false;
                }
                // Path.GetDirectoryName(sTmpArcPath) is sTmpPath itself, so this entry covers the
                // whole staging folder including its arc subfolder.
                Uz.DirEntry dirEntry = new Uz.DirEntry(Path.GetDirectoryName(sTmpArcPath));
                dirEntry.Dissolve(new UzEntryFactory(), _msg);
                // The dissolved children are lifted directly into root next to topo.ust, so the
                // archive has no extra top-level folder named after the staging path.
                root.DirEntries.AddRange(dirEntry.DirEntries);
                root.FileEntries.AddRange(dirEntry.FileEntries);


                try
                {
                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    }
                    // FileMode.Create overwrites an existing target. The 5242880-byte buffer is 5
                    // MiB.
                    using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read, 5242880))
                    {
                        using (ProgressWindow progressWindow = new ProgressWindow(StringsUPT.TitleExortUTZ))
                        {
                            Uz deflator = new Uz(_msg);
                            Uz.DeflateHeader header = new Uz.DeflateHeader(root, null);
                            // BeginDeflate only starts the compression with the progress window
                            // attached. The outcome is decided by how that window closes.
                            deflator.BeginDeflate(fs, header, progressWindow);
                            // Success means the progress dialog returned DialogResult.OK. The
                            // return sits inside both using blocks, so the window and file stream
                            // are disposed after the dialog closes and before finally runs.
                            return progressWindow.ShowDialog() == DialogResult.OK;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Write failures are reported here and fall through to return false. Failures
                    // before this inner try reach the outer catch instead.
                    _msg.ExceptionExHandler(ex.Message, ex);
                }
                return false;
            }
            catch (Exception ex)
            {
                // The result of the export is whatever ExceptionExHandler returns.
                return _msg.ExceptionExHandler(ex.Message, ex);
            }
            finally
            {
                //deletes all files created
                if (Directory.Exists(sTmpPath))
                {
                    // A recursive delete removes the arc subfolder and every file staged from
                    // setBusListToArcDir.
                    Directory.Delete(sTmpPath, true);
                }
                if (ust.DataStream != null)
                {
                    ust.DataStream.Close();
                }
            }
        }
        /// <summary>
        /// export a well prepared topology for an NCU to a in a directory compactible way that is starts SpecialSysConfigByTopo
        /// </summary>
        /// <param name="acparts"></param>
        /// <returns>success</returns>
        public bool ExportToNC(Arc.ArcFile.EnumArcAreas acparts, string ip)
        {
            // "EXPORT" is appended with no separator. If DataPathAbs is "D:\p\data\", staging is
            // "D:\p\data\EXPORT" and s.Replace below maps "D:\p\data\arc\NC" to
            // "D:\p\data\EXPORT\arc\NC".
            string sTmpPath = DataPathAbs + @"EXPORT";
            string batchPath = Path.Combine(sTmpPath, "topo.uaz");
            // The config file is named after the batch file: topo.uaz gives topo.upcfg in the same
            // folder.
            string cfgPath = Path.Combine(sTmpPath, Path.GetFileNameWithoutExtension(batchPath) + ".upcfg");
            string ustPath = Path.Combine(sTmpPath, "topo.ust");
            string upsPath = Path.Combine(sTmpPath, "PS-Data.ups");
            try
            {
                // The wait cursor stays up for the whole staging and for the time Shield.exe runs.
                using (UpControlLib.UpCursor.WaitCursor)
                {
                    if (!Directory.Exists(DataPathAbs))
                    {
                        _msg.ExceptionHandler("Data Path missing");
                    }
                    if (this.Mode != TOPOMODE.NC)
                    {
                        this.Mode = TOPOMODE.NC;
                        SetModified();
                    }
                    // Writes topo.ust into staging. Its absolute path later becomes the UstFile
                    // setting of the config.
                    if (!exportToUST(ustPath))
                    {
                        return false;
                    }
                    // Each top-level folder of ArcPathAbs is copied unless it belongs to an area
                    // missing from acparts. Comparisons ignore case.
                    foreach (string s in Directory.GetDirectories(ArcPathAbs))
                    {
                        string sDir = Path.GetFileName(s);
                        // NC needs the NC flag, PLC and CP both need the PLC flag, DRV needs the
                        // DRV flag, and any other name passes. With acparts = NC|DRV: "NC" and
                        // "XYZ" are copied, "PLC" and "CP" are skipped, and "DRV" passes but is
                        // handled per slave.
                        if ((string.Compare(sDir, "NC", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.NC) == Arc.ArcFile.EnumArcAreas.NC)
                        && (string.Compare(sDir, "PLC", true) != 0 && string.Compare(sDir, "CP", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.PLC) == Arc.ArcFile.EnumArcAreas.PLC)
                        && (string.Compare(sDir, "DRV", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.DRV) == Arc.ArcFile.EnumArcAreas.DRV))
                        {
                            if (string.Compare(sDir, "DRV", true) != 0)//DRVParameters will be copied in next step
                            {
                                // The destination keeps the folder's relative layout by swapping
                                // the DataPathAbs prefix for the staging path.
                                UpControlLib.FileHandling.CopyDirectory(s, s.Replace(DataPathAbs, sTmpPath), true);
                            }
                        }
                    }
                    // This per-slave copy is not gated by acparts, so DO data files and
                    // PS000000/PS000099 are staged whatever DRV flag is set.
                    foreach (Bus b in Busses)
                    {
                        foreach (Slave sl in b.Slaves)
                        {
                            // One folder per bus and slave. Subsystem 2 and Address 5 give
                            // "...EXPORT\arc\DRV\BUS2.DIR\SLAVE5.DIR".
                            string tmpDrvDir = sTmpPath + string.Format(@"\arc\DRV\BUS{0}.DIR\SLAVE{1}.DIR", b.Subsystem, sl.Address);
                            // Each DO variable whose DataPathAbs file exists is copied under a
                            // name built from DONr. DONr must have a value; a null DONr throws and
                            // ends in the catch.
                            foreach (TopoDOVar dovar in sl.GetDOs().Keys)
                            {
                                if (dovar.DataPathAbs != null && File.Exists(dovar.DataPathAbs))
                                {
                                    // The format pads to two digits: DONr 3 gives "PS000003.TEA",
                                    // 12 gives "PS000012.TEA", and 100 gives "PS0000100.TEA".
                                    string fn = Path.Combine(tmpDrvDir, string.Format("PS0000{0:00}.TEA", dovar.DONr.Value));
                                    // The slave folder is created lazily, only when a DO file is
                                    // about to be copied.
                                    if (!Directory.Exists(Path.GetDirectoryName(fn)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(fn));
                                    }
                                    //Now copy the file
                                    File.Copy(dovar.DataPathAbs, Path.Combine(tmpDrvDir, fn), true);
                                }
                            }
                            // These two fixed-numbered files come from the project archive, not
                            // from a DO variable. They overwrite any DO file of the same name
                            // copied just before.
                            string sPS000000 = ArcPathAbs + string.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR\PS000000.TEA", b.Subsystem, sl.Address);
                            string sPS000099 = ArcPathAbs + string.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR\PS000099.TEA", b.Subsystem, sl.Address);
                            if (File.Exists(sPS000000))
                            {
                                File.Copy(sPS000000, Path.Combine(tmpDrvDir, "PS000000.TEA"), true);
                            }
                            if (File.Exists(sPS000099))
                            {
                                File.Copy(sPS000099, Path.Combine(tmpDrvDir, "PS000099.TEA"), true);
                            }
                        }
                    }
                    //copy the SpecialSysConfigByTopo.uaz or upz and with supporting packages
                    File.Copy(Path.Combine(Application.StartupPath, @"SSCBT\SpecialSysConfigByTopo.uaz"), batchPath, true);
                    //for config of ncu we have to have no any file in topo.arc.dir much lesser the SpecialSysConfigByTopo.uaz therefore we save the NCUData to a temp dir
                    string sTmpNCdir = Path.Combine(sTmpPath, "arc");
                    // NC data goes into the staging arc folder. A failure returns false, and
                    // finally still removes the staging folder.
                    if (!NCData.SaveNCDataToArcDir(sTmpNCdir))
                    {
                        return false;
                    }
                    //and put there the topo to data stored in PS-Data.ups because of easier use in PLC
                    using (System.IO.FileStream fileStream = System.IO.File.Create(upsPath))
                    {
                        // Encoding.Default is the system ANSI code page on .NET Framework.
                        // setBusListToArcDir writes into the arc folder and into this writer in
                        // one pass.
                        System.IO.StreamWriter xmlProjWriter = new System.IO.StreamWriter(fileStream, System.Text.Encoding.Default);
                        if (!setBusListToArcDir(sTmpNCdir, xmlProjWriter))
                        {
                            return false;
                        }
                        // Flush moves the buffered text into the file stream before Close. On the
                        // failure path the using block only disposes the underlying FileStream.
                        xmlProjWriter.Flush();
                        xmlProjWriter.Close();
                    }

                    // The .upcfg file holds one "key = value" line per setting, read by the
                    // SpecialSysConfigByTopo batch.
                    using (System.IO.FileStream fsCfg = System.IO.File.Create(cfgPath))
                    {
                        System.IO.StreamWriter w = new System.IO.StreamWriter(fsCfg, System.Text.Encoding.Default);
                        // The ip argument is written unchanged inside quotes as the NCU address.
                        w.WriteLine(String.Format("Up.$Dialog.NcuAccess.Address = \"{0}\"", ip));
                        w.WriteLine("Up.$Intern.SpecialSysConfigByTopo = true");
                        // Each area's source follows its flag in acparts. For acparts = PLC this
                        // gives NcSource ORIGIN, PlcSource ARCHIVE and DrvSource ORIGIN.
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.NcSource = Up.$Dialog.SystemConfig.NcSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.NC) ? "ARCHIVE" : "ORIGIN"));
                        w.WriteLine(String.Format(@"Up.$Dialog.SystemConfig.NcFile = ""{0}""", Path.Combine(sTmpNCdir, "NC")));
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.PlcSource = Up.$Dialog.SystemConfig.PlcSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.PLC) ? "ARCHIVE" : "ORIGIN"));
                        w.WriteLine(String.Format(@"Up.$Dialog.SystemConfig.PlcFile = ""{0}""", Path.Combine(sTmpNCdir, "PLC")));
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.DrvSource = Up.$Dialog.SystemConfig.DrvSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.DRV) ? "ARCHIVE" : "ORIGIN"));
                        w.WriteLine(String.Format(@"Up.$Dialog.SystemConfig.DrvFile = ""{0}""", Path.Combine(sTmpNCdir, "DRV")));
                        w.WriteLine(String.Format(@"Up.$Dialog.DriveTopology.UstFile = ""{0}""", ustPath));
                        // With no ParentProject.SourcePath the log goes to the relative "../..";
                        // otherwise it goes to the project file's folder, with the topology Name
                        // as log name.
                        w.WriteLine(String.Format(@"Up.$Dialog.PackageEnd.LogDir = ""{0}""", string.IsNullOrEmpty(ParentProject.SourcePath) ? @"../.." : Path.GetDirectoryName(ParentProject.SourcePath)));
                        w.WriteLine(String.Format(@"Up.$Dialog.PackageEnd.LogName = ""{0}""", Name));
                        w.Flush();
                        w.Close();
                    }

                    // Shield.exe is expected in a Shield subfolder of the application's startup
                    // folder.
                    string sShield = Application.StartupPath + @"\Shield\Shield.exe";
                    if (File.Exists(batchPath))
                    {
                        if (System.IO.File.Exists(sShield))
                        {
                            // Built from the UI culture's three-letter ISO and Windows names,
                            // lower-cased and joined by an underscore. German (Germany) gives
                            // "deu_deu" and English (United States) gives "eng_enu".
                            string language = Thread.CurrentThread.CurrentUICulture.ThreeLetterISOLanguageName.ToLower() + "_" + Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName.ToLower();
                            string args = String.Format("-l {0} -batch '{1}'", language, batchPath);
                            // WaitForExit blocks the calling thread until Shield finishes.
                            System.Diagnostics.Process exeProcess = System.Diagnostics.Process.Start(sShield, args);
                            exeProcess.WaitForExit();
                            // Exit code 0 or any negative code counts as success. Positive codes
                            // fall through to return false with no message.
                            if (exeProcess.ExitCode < 1)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // The missing tool is reported, then the method returns false below.
                            _msg.ErrorHandler("Shield.exe missing");
                        }
                    }
                }
                // Reached when the batch file is missing, Shield.exe is missing or Shield reported
                // a positive exit code.
                return false;
            }
            catch (Exception ex)
            {
                // The handler's return value becomes the result of the export.
                return _msg.ExceptionExHandler(ex.Message, ex);
            }
            finally
            {
                //deletes all files created
                if (Directory.Exists(sTmpPath))
                {
                    try
                    {
                        // Cleanup errors are swallowed so they neither throw out of finally nor
                        // replace the value already being returned.
                        Directory.Delete(sTmpPath, true);
                    }

                    catch { }
                }
            }
        }
        /// <summary>
        /// export a well prepared topology for an NCU in a npz ot upz file that is startable by NCUSIM or NCU
        /// </summary>
        /// <param name="acparts"></param>
        /// <returns>success</returns>
        public bool ExportToNCPack(Arc.ArcFile.EnumArcAreas acparts, string fileName)
        {
            // Uses the same staging folder as ExportToNC, and each export deletes it on exit.
            string sTmpPath = DataPathAbs + @"EXPORT";

            // Package inputs: the packed NC/PLC/DRV archive, an empty SDB.arc and the topo.upz
            // package. All are placed in staging beside the config file.
            string ncPlcDrvArc = Path.Combine(sTmpPath, "NCPLCDRV.arc");
            string sdbArc = Path.Combine(sTmpPath, "SDB.arc");
            string uptArc = Path.Combine(sTmpPath, "topo.upz");



            // topo.upz gives topo.upcfg, which is passed to Expert.exe with /config.
            string cfgPath = Path.Combine(sTmpPath, Path.GetFileNameWithoutExtension(uptArc) + ".upcfg");
            string ustPath = Path.Combine(sTmpPath, "topo.ust");
            string upsPath = Path.Combine(sTmpPath, "PS-Data.ups");
            try
            {
                using (UpControlLib.UpCursor.WaitCursor)
                {
                    if (!Directory.Exists(DataPathAbs))
                    {
                        _msg.ExceptionHandler("Data Path missing");
                    }
                    if (this.Mode != TOPOMODE.NC)
                    {
                        this.Mode = TOPOMODE.NC;
                        SetModified();
                    }
                    // Staging up to the per-slave TEA files matches ExportToNC step for step,
                    // including the acparts area filter and the unconditional DRV file copy.
                    if (!exportToUST(ustPath))
                    {
                        return false;
                    }
                    // Same folder filter as in ExportToNC: NC, PLC/CP and DRV depend on their
                    // acparts flags, other folders are always copied.
                    foreach (string s in Directory.GetDirectories(ArcPathAbs))
                    {
                        string sDir = Path.GetFileName(s);
                        if ((string.Compare(sDir, "NC", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.NC) == Arc.ArcFile.EnumArcAreas.NC)
                        && (string.Compare(sDir, "PLC", true) != 0 && string.Compare(sDir, "CP", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.PLC) == Arc.ArcFile.EnumArcAreas.PLC)
                        && (string.Compare(sDir, "DRV", true) != 0 || (acparts & Arc.ArcFile.EnumArcAreas.DRV) == Arc.ArcFile.EnumArcAreas.DRV))
                        {
                            if (string.Compare(sDir, "DRV", true) != 0)//DRVParameters will be copied in next step
                            {
                                UpControlLib.FileHandling.CopyDirectory(s, s.Replace(DataPathAbs, sTmpPath), true);
                            }
                        }
                    }
                    // For every slave, DO data files named PS0000xx.TEA plus PS000000 and PS000099
                    // go into staging\arc\DRV\BUS{Subsystem}.DIR\SLAVE{Address}.DIR.
                    foreach (Bus b in Busses)
                    {
                        foreach (Slave sl in b.Slaves)
                        {
                            string tmpDrvDir = sTmpPath + string.Format(@"\arc\DRV\BUS{0}.DIR\SLAVE{1}.DIR", b.Subsystem, sl.Address);
                            foreach (TopoDOVar dovar in sl.GetDOs().Keys)
                            {
                                if (dovar.DataPathAbs != null && File.Exists(dovar.DataPathAbs))
                                {
                                    string fn = Path.Combine(tmpDrvDir, string.Format("PS0000{0:00}.TEA", dovar.DONr.Value));
                                    if (!Directory.Exists(Path.GetDirectoryName(fn)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(fn));
                                    }
                                    //Now copy the file
                                    File.Copy(dovar.DataPathAbs, Path.Combine(tmpDrvDir, fn), true);
                                }
                            }
                            string sPS000000 = ArcPathAbs + string.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR\PS000000.TEA", b.Subsystem, sl.Address);
                            string sPS000099 = ArcPathAbs + string.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR\PS000099.TEA", b.Subsystem, sl.Address);
                            if (File.Exists(sPS000000))
                            {
                                File.Copy(sPS000000, Path.Combine(tmpDrvDir, "PS000000.TEA"), true);
                            }
                            if (File.Exists(sPS000099))
                            {
                                File.Copy(sPS000099, Path.Combine(tmpDrvDir, "PS000099.TEA"), true);
                            }
                        }
                    }
                    //copy the SpecialSysConfigByTopo.uaz or upz and with supporting packages
                    File.Copy(Path.Combine(Application.StartupPath, @"SSCBT\SpecialSysConfigByTopo.upz"), uptArc, true);
                    // The package's supporting folder is copied next to it under the package name
                    // without extension, for example "...EXPORT\topo".
                    FileHandling.CopyDirectory(Path.Combine(Application.StartupPath, @"SSCBT\SpecialSysConfigByTopo"), Path.Combine(Path.GetDirectoryName(uptArc), Path.GetFileNameWithoutExtension(uptArc)), true);
                    //for config of ncu we have to have no any file in topo.arc.dir much lesser the SpecialSysConfigByTopo.upz therefore we save the NCUData to a temp dir
                    string sTmpNCdir = Path.Combine(sTmpPath, "arc");
                    // NC data and, below, PS-Data.ups are written exactly as in ExportToNC, into
                    // staging\arc.
                    if (!NCData.SaveNCDataToArcDir(sTmpNCdir))
                    {
                        return false;
                    }
                    //and put there the topo to data stored in PS-Data.ups because of easier use in PLC
                    using (System.IO.FileStream fileStream = System.IO.File.Create(upsPath))
                    {
                        System.IO.StreamWriter xmlProjWriter = new System.IO.StreamWriter(fileStream, System.Text.Encoding.Default);
                        if (!setBusListToArcDir(sTmpNCdir, xmlProjWriter))
                        {
                            return false;
                        }
                        xmlProjWriter.Flush();
                        xmlProjWriter.Close();
                    }
                    //pack the temp arc dir to NCPLCDRV.ARC
                    if (Arc.SciArc.PackARC(ncPlcDrvArc, sTmpNCdir, Path.Combine(Application.StartupPath, @"IBNCOMP.SYF"), 1) != 0)
                    {
                        // PackARC packs staging\arc into NCPLCDRV.arc with IBNCOMP.SYF from the
                        // startup folder. Any nonzero return is treated as failure.
                        _msg.ExceptionHandler("packArc failed");
                        return false;
                    }
                    //and create an empty SDB.arc file for compatibility (must be in a separate file for upgrade)
                    File.Create(sdbArc).Close();
                    // Unlike ExportToNC, this config describes a silent deployment: target
                    // platform, deploy name and folder, and per-dialog process modes.
                    using (System.IO.FileStream fs = File.Create(cfgPath))
                    {
                        System.IO.StreamWriter w = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);
                        // The regex test on the extension picks Windows for ".exe" in any case and
                        // Linux otherwise, so "pack.upz" gives Linux.
                        w.WriteLine(String.Format("Up.$Pack.DeployTarget = Up.$Pack.DeployTargets.{0}", System.Text.RegularExpressions.Regex.IsMatch(Path.GetExtension(fileName), @"\.exe", System.Text.RegularExpressions.RegexOptions.IgnoreCase) ? "Windows" : "Linux"));
                        w.WriteLine(String.Format(@"Up.$Pack.DeployName = ""{0}""", Path.GetFileName(fileName)));
                        w.WriteLine(String.Format(@"Up.$Pack.DeployDir = ""{0}""", Path.GetDirectoryName(fileName)));
                        // The package config is referenced by a relative file name, not by a
                        // staging path.
                        w.WriteLine(@"Up.$Dialog.PackageConfig.CfgFile = ""SSCBT.upcfg""");
                        w.WriteLine(@"Up.$Dialog.PackageConfig.ProcessMode = Up.$Dialog.ProcessModes.AUTOMATIC");
                        // An .exe target leaves the NCU access step manual. Every other extension
                        // runs it automatically.
                        if (string.Equals(Path.GetExtension(fileName), ".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            w.WriteLine(@"Up.$Dialog.NcuAccess.ProcessMode = Up.$Dialog.ProcessModes.MANUAL");
                        }
                        else
                        {
                            w.WriteLine(@"Up.$Dialog.NcuAccess.ProcessMode = Up.$Dialog.ProcessModes.AUTOMATIC");
                        }
                        w.WriteLine(@"Up.$Dialog.SystemConfig.ProcessMode = Up.$Dialog.ProcessModes.AUTOMATIC");
                        w.WriteLine(@"Up.$Dialog.DriveTopology.ProcessMode = Up.$Dialog.ProcessModes.AUTOMATIC");
                        w.WriteLine(@"Up.$Dialog.StepSelection.ProcessMode = Up.$Dialog.ProcessModes.AUTOMATIC");
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.NcSource = Up.$Dialog.SystemConfig.NcSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.NC) ? "ARCHIVE" : "ORIGIN"));
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.PlcSource = Up.$Dialog.SystemConfig.PlcSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.PLC) ? "ARCHIVE" : "ORIGIN"));
                        w.WriteLine(String.Format("Up.$Dialog.SystemConfig.DrvSource = Up.$Dialog.SystemConfig.DrvSources.{0}", acparts.HasFlag(Arc.ArcFile.EnumArcAreas.DRV) ? "ARCHIVE" : "ORIGIN"));
                        // Only the file name of topo.ust is written here, whereas ExportToNC
                        // writes the full staging path.
                        w.WriteLine(String.Format(@"Up.$Dialog.DriveTopology.UstFile = ""{0}""", Path.GetFileName(ustPath)));
                        w.Flush();
                        w.Close();
                    }
                    if (File.Exists(uptArc))
                    {
                        // Expert.exe is expected directly in the startup folder. A missing package
                        // file skips it and returns false.
                        string sExpert = Application.StartupPath + @"\Expert.exe";
                        if (File.Exists(sExpert))
                        {
                            string sLog = string.Format("{0}\\topo.xml", Path.GetDirectoryName(uptArc));
                            // Arguments are /silent /deploy, then the config and log paths, then
                            // the package path, each in double quotes.
                            string args = String.Format("/silent /deploy /config \"{0}\" /log \"{1}\" \"{2}\"", cfgPath, sLog, uptArc);
                            System.Diagnostics.Process exeProcess = new System.Diagnostics.Process();
                            // UseShellExecute must be false for the standard streams to be
                            // redirected.
                            exeProcess.StartInfo.UseShellExecute = false;
                            exeProcess.StartInfo.RedirectStandardOutput = true;
                            exeProcess.StartInfo.RedirectStandardError = true;
                            exeProcess.StartInfo.FileName = sExpert;
                            exeProcess.StartInfo.Arguments = args;
                            exeProcess.Start();
                            // Both output streams are read to the end before WaitForExit, the
                            // error stream alongside the standard output. This keeps a full pipe
                            // buffer from blocking the child process.
                            System.IO.StreamReader exeOutput = exeProcess.StandardOutput;
                            System.IO.StreamReader exeErrorOutput = exeProcess.StandardError;
                            System.Threading.Tasks.Task<string> errorRead = exeErrorOutput.ReadToEndAsync();
                            string sOut = exeOutput.ReadToEnd();
                            string sError = errorRead.Result;
                            exeProcess.WaitForExit();
                            // Expert's XML log is loaded and passed to _msg.Log whenever the file
                            // exists, before the exit code is checked.
                            if (File.Exists(sLog))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(sLog);
                                _msg.Log(doc.DocumentElement);
                            }
                            // Exit codes up to 1 count as success here, whereas ExportToNC treats
                            // 1 from Shield as failure.
                            if (exeProcess.ExitCode <= 1)
                            {
                                return true;
                            }
                            else
                            {
                                // Higher exit codes are reported with the captured standard output
                                // as detail, and the handler's return value becomes the result.
                                return _msg.ExceptionDetailHandler(StringsUPT.ExpertReturnedErrorFormat(exeProcess.ExitCode), sOut);
                            }
                        }
                        else
                        {
                            // Reports the missing tool with the startup folder, then falls through
                            // to return false.
                            _msg.ErrorHandler(StringsUPT.ExpertExeMissingFormat(Application.StartupPath));
                        }

                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Unlike the other two exports, only the message is handed on, without the
                // exception object.
                return _msg.ExceptionHandler(ex.Message);
            }
            finally
            {
                //deletes all files created
                if (Directory.Exists(sTmpPath))
                {
                    try
                    {
                        // Errors while deleting staging are ignored so the export's own result
                        // stands.
                        Directory.Delete(sTmpPath, true);
                    }

                    catch { }
                }
            }
        }
        #endregion export topo

        /// <summary>
        /// Works in three passes over one component list: snapshot and clear old messages, attach
        /// messages from ERROR results, then compare and notify. ADMData receives the same results
        /// last.
        /// </summary>
        public void SetErrors(List<UPVerify.VerifyResult> vrs)
        {
            // The list is taken once and used by both the snapshot and the comparison, so both
            // passes cover the same components.
            ComponentList comps = GetComps();

            // Holds a copy of the messages of each component that had any. Components without
            // messages are absent, which the comparison relies on.
            Dictionary<Component, string[]> oldErrs = new Dictionary<Component, string[]>();

            StopClock sTime = new StopClock();
            sTime.ReStart();

            foreach (Component comp in comps)
            {
                if (comp.ErrorMsgs.Count > 0)
                {
                    // The messages are copied before Clear, so the comparison sees the previous
                    // state rather than an empty list.
                    string[] sa = new string[comp.ErrorMsgs.Count];
                    comp.ErrorMsgs.CopyTo(sa);
                    oldErrs.Add(comp, sa);
                    comp.ErrorMsgs.Clear();
                }
            }

            foreach (UPVerify.VerifyResult vr in vrs)
            {
                // Only ERROR-level results with at least one argument attach messages. Only
                // Args[0] is examined, so the list below holds at most one object.
                if (vr.Level == VERIFY_LEVEL.ERROR && vr.Args != null && vr.Args.Length > 0)
                {
                    List<UPTX.TopoObject> tos = new List<UPTX.TopoObject>();

                    if (vr.Args[0] is UPTX.TopoObject)
                        tos.Add(vr.Args[0] as UPTX.TopoObject);

                    foreach (UPTX.TopoObject to in tos)
                    {
                        // A component is resolved again by name through GetComp, so the message
                        // lands on the topology's component of that name. A name not found drops
                        // the message.
                        if (to is Component)
                        {
                            Component ec = GetComp(to.Name);
                            if (ec != null)
                            {
                                ec.ErrorMsgs.Add(vr.LongDesc);
                            }
                        }
                        else if (to is TopoDOVar)
                        {
                            // A DO variable's message goes to every component that GetDOComps
                            // returns for it.
                            foreach (Component ec in GetDOComps(to as TopoDOVar))
                            {
                                ec.ErrorMsgs.Add(vr.LongDesc);
                            }
                        }
                        else if (to is ADMBaseEntry)
                        {
                            // The ADM entry is first mapped through ADMData.GetAxEntry, and its
                            // components receive the message.
                            ADMBaseEntry ae = ADMData.GetAxEntry(to as ADMBaseEntry);
                            foreach (Component ec in GetADMComps(ae))
                            {
                                ec.ErrorMsgs.Add(vr.LongDesc);
                            }
                        }
                    }
                }
            }

            sTime.ReStart();

            foreach (Component comp in comps)
            {
                bool bChanged = false;
                // Changed means a different count or a different string at the same position. Old
                // ["A","B"] against new ["B","A"] counts as changed.
                if (oldErrs.ContainsKey(comp))
                {
                    if (oldErrs[comp].Length != comp.ErrorMsgs.Count)
                    {
                        bChanged = true;
                    }
                    else
                    {
                        // string.Compare here is case-sensitive and uses the current culture.
                        for (int i = 0; i < comp.ErrorMsgs.Count; i++)
                        {
                            if (string.Compare(oldErrs[comp][i], comp.ErrorMsgs[i]) != 0)
                            {
                                bChanged = true;
                                break;
                            }
                        }
                    }
                }
                else if (comp.ErrorMsgs.Count > 0)
                {
                    bChanged = true;
                }
                // A component that had no messages and still has none is not treated as changed,
                // so no event is raised for it.
                if (bChanged)
                {
                    OnNotifyUpdateUI(new UpdateUIEventArgs(comp));
                }
            }
            // ADMData applies the same result list to its own entries after the components are
            // done.
            ADMData.SetErrors(vrs);
        }
        /// <summary>
        /// gets a list of free Bus numbers
        /// </summary>
        /// <returns></returns>
        public List<uint> GetFreeBusses()
        {
            // Candidates are 1 to 4, and subsystems used by a bus are removed. Busses on 1 and 3
            // give [2, 4]; numbers above 4 and busses without a subsystem change nothing.
            List<uint> retVal = new List<uint>();
            for (uint i = 1; i <= 4; i++)
            {
                retVal.Add(i);
            };
            foreach (Bus b in Busses)
            {
                if (b.Subsystem.HasValue)
                {
                    retVal.Remove(b.Subsystem.Value);
                }
            }
            return retVal;
        }
        /// <summary>
        /// tests if this busnr is free
        /// </summary>
        /// <param name="bus"></param>
        /// <param name="nr"></param>
        /// <returns></returns>
        public bool ValidateBusNr(Bus bus, uint? nr)
        {
            // Valid numbers are 1 to 32, minus those used by other busses. For example, with
            // others on 2 and 5, nr 5, 0 and 33 are rejected while 7 passes.
            List<uint> retVal = new List<uint>();
            for (uint i = 1; i <= 32; i++)
            {
                retVal.Add(i);
            };
            foreach (Bus b in Busses)
            {
                // The bus being validated is skipped, so keeping its current number stays valid.
                if (!b.Equals(bus))
                {
                    if (b.Subsystem.HasValue)
                    {
                        retVal.Remove(b.Subsystem.Value);
                    }
                }
            }
            // A null nr is accepted. A rejected number is reported through ExceptionHandler before
            // returning false.
            if (nr.HasValue && !retVal.Contains(nr.Value))
            {
                _msg.ExceptionHandler(StringsUPT.BusNrInvalideFormat(nr));
                return false;
            }
            return true;
        }
        /// <summary>
        /// tests if this name is valid in a DO structure, and if not already in use
        /// </summary>
        /// <param name="si"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ValidateCompName(Component si, string name)
        {
            // Checks the name's form first. An invalid name returns false with no message from
            // this method.
            if (si.IsValideName(name))
            {
                // The uniqueness check runs only for components that have a ParentComp.
                if (si.ParentComp != null)
                {
                    // On a rename, any component already holding the new name is a conflict. With
                    // an unchanged name, ContainsComp is given the component itself with
                    // NOTINSTANCE | NAME.
                    if (si.Name != name ? ContainsComp(name) : ContainsComp(si, COMPEQUALKIND.NOTINSTANCE | COMPEQUALKIND.NAME))
                    {
                        _msg.WarningHandler(StringsUPT.CompExistsInTopoFormat(name));
                        return false;
                    }
                }
                // Components without a DO variable are valid at this point. Otherwise the DO
                // variable's own ValidateCompName decides.
                if (!(si is IDOVarComp) || (si as IDOVarComp).DOVar == null)
                {
                    return true;
                }
                return (si as IDOVarComp).DOVar.ValidateCompName(name);
            }
            return false;
        }
        /// <summary>
        /// Updates the Topo.
        /// brings the changed Data from TopoVars to the Topo
        /// </summary>
        public void UpdateVars()
        {
            sWatch.ReStart();
            // The list is captured before UpdateDODat and used for every pass, including the
            // LinkedComps pruning and UpdateADMEntRefs.
            ComponentList comps = GetComps();
            UpdateDODat();
            foreach (Component comp in comps)
            {
                if (comp is DOCompBase && (comp as DOCompBase).DOVar != null)
                {
                    // Looks up the library variable by the current name and falls back to
                    // LastNames[0] when that name is not found.
                    TopoDOVar dov = VarHandler.VarLib.Vars.GetVarByVarName((comp as DOCompBase).DOVar.Name) as TopoDOVar;
                    if (dov == null && (comp as DOCompBase).DOVar.LastNames.Count > 0)
                    {
                        dov = VarHandler.VarLib.Vars.GetVarByVarName((comp as DOCompBase).DOVar.LastNames[0]) as TopoDOVar;
                    }
                    if (dov != null)
                    {
                        // The component is rebound only when its DOVar differs from the library
                        // variable. A DOType of 0 then takes the component's PreferedDOType before
                        // NotifySubChange.
                        if (!(comp as DOCompBase).DOVar.Equals(dov))
                        {
                            (comp as DOCompBase).DOVar = dov;
                            if ((comp as DOCompBase).DOVar.DOType == 0)
                            {
                                (comp as DOCompBase).DOVar.DOType = (comp as DOCompBase).PreferedDOType;
                            }
                            comp.NotifySubChange(this, dov);
                        }
                        // Defaults are loaded only for a variable with an empty DataList in a
                        // non-reference handler, and only when no "<name>.*" file exists at the
                        // top of LibPath.
                        if (dov.DataList.Count == 0 && !VarHandler.IsRef)
                        {
                            string[] fs = new string[0];
                            if (Directory.Exists(VarHandler.VarLib.LibPath))
                            {
                                // For a variable "Drive_1", a file "Drive_1.xml" in LibPath counts
                                // as existing data, so no defaults are loaded.
                                fs = Directory.GetFiles(VarHandler.VarLib.LibPath, dov.Name + ".*", SearchOption.TopDirectoryOnly);
                            }
                            if (fs.Length == 0)
                            {
                                LoadDefaultDOData(dov, (comp as DOCompBase).ParentSlave);
                            }
                        }
                        // A CuLink's DONr is forced to GetDefaultDoNr. SetModified runs only when
                        // the value actually changes, and null equals null in the nullable Equals.
                        if (comp is CuLink)
                        {
                            CuLink culink = comp as CuLink;
                            ushort? defaultDoNr = culink.GetDefaultDoNr();
                            if (culink.DOVar != null)
                            {
                                if (!culink.DOVar.DONr.Equals(defaultDoNr))
                                {
                                    culink.DOVar.DONr = defaultDoNr;
                                    culink.SetModified();
                                }
                            }

                        }
                    }
                    else
                    {
                        // A variable missing from the library is flagged as having no base.
                        // NotifySubChange fires only on the transition, not on every update.
                        if (!(comp as DOCompBase).DOVar.IsVarWithoutBase)
                        {
                            (comp as DOCompBase).DOVar.IsVarWithoutBase = true;
                            comp.NotifySubChange(this, (comp as DOCompBase).DOVar);
                        }
                    }
                }

                if (comp is IDOVarComp)
                {
                    // The flag is reset for every IDOVarComp on each update and set again below
                    // only where it still applies.
                    comp.IsCompWithoutBase = false;
                    if ((comp as IDOVarComp).DOVar != null)
                    {
                        TopoDOVar dov = VarHandler.VarLib.Vars.GetVarByVarName((comp as IDOVarComp).DOVar.Name) as TopoDOVar;
                        // The projected copy must match both the Name and the exact runtime type.
                        // A null dov yields no match.
                        Component co = dov?.ProjectedComps.Find(delegate (Component c) { return c.Name.Equals(comp.Name) && c.GetType() == comp.GetType(); });
                        if (co != null)
                        {
                            (comp as IDOVarComp).DOVar.ProjectedComps.Remove(co);
                            // The library's projected copy is replaced by the live component after
                            // its properties are copied in, so ProjectedComps refers to the
                            // component in the topology.
                            comp.CopyProps(co);
                            (comp as IDOVarComp).DOVar.ProjectedComps.Add(comp);
                        }
                        else if (VarHandler.IsRef && VarHandler.IsUVDXRef)
                        {
                            // With no projected copy in a UVDX reference handler, the component is
                            // marked as having no base.
                            comp.IsCompWithoutBase = true;
                        }
                    }
                    else
                    {
                        // A component without a DO variable is marked as having no base only in a
                        // UVDX reference handler.
                        if (VarHandler.IsRef && VarHandler.IsUVDXRef)
                        {
                            comp.IsCompWithoutBase = true;
                        }
                        else
                        {
                            VarHandler.VarLib.Vars.Find(delegate (DOVar v) { return (v as TopoDOVar).ProjectedComps.Contains(comp); });
                        }
                    }
                }
            }
            // Removes linked components that are no longer in the topology from every library
            // variable.
            VarHandler.VarLib.Vars.ForEach(delegate (DOVar var)
            {
                for (int i = 0; i < (var as TopoDOVar).LinkedComps.Count; i++)
                {
                    // The RemoveAt with i-- keeps the index on the next element. In [A, X, B] with
                    // X gone, i goes 1, back to 0, then 1 again, so B is still checked.
                    if (!comps.Contains((var as TopoDOVar).LinkedComps[i]))
                    {
                        (var as TopoDOVar).LinkedComps.RemoveAt(i--);
                    }
                }
            });
            // ADM entry references are refreshed last, with the same component list.
            UpdateADMEntRefs(comps);
        }
        #endregion public methods
    }
}
