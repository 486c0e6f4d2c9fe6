/*
 * Keeps the online-learning marks of one document in a small key=value text file beside it,
 * mirrored in an OnlineLearningInfoDto. The file's name is the document name with its last three
 * characters replaced, using oll when the marks are active and olt when they are parked.
 * Activation and the marking methods rename between the two names, and they reload the DTO
 * whenever a parked file is brought back. Generic marks (classification, extraction, comment) and
 * the specific mark are set and cleared independently, and clearing one deletes the file only when
 * the other is not set. Each save rewrites the whole file from the DTO.
 */
using System;
using System.IO;
using System.Threading;

namespace Galtarix.Mailroom.ClientLogic.NewSamples
{
    public class OnlineLearningInfoFile
    {
        private const string EXT = "oll";
        private const string EXT_NOTUSED = "olt";
        private const int TRUE = 1;
        private const int FALSE = 0;

        private const string OL_NTUSERNAME = "NTUser";
        private const string OL_NTSTATION = "NTStation";
        private const string OL_CLASSIFICATION = "Classification";
        private const string OL_EXTRACTION = "Extraction";
        private const string OL_SPECIFIC = "Specific";
        private const string OL_SEPARATION = "Separation";
        private const string OL_COMMENT = "Comment";

        /// <summary>
        /// Active file path, e.g. C:\in\doc.xdc becomes C:\in\doc.oll.
        /// </summary>
        internal readonly string OnlineLearningFilename;
        /// <summary>
        /// Parked counterpart with the olt extension; the methods that set marks rename it to the
        /// active name before saving.
        /// </summary>
        internal readonly string OnlineLearningTmpFilename;
        public OnlineLearningInfoDto OnlineLearningInfoDto { get; }

        /// <summary>
        /// Starts the DTO with the current user and machine names, then, if an active file already
        /// exists, overwrites them and the flags with the stored values; a parked olt file is not
        /// read here.
        /// </summary>
        public OnlineLearningInfoFile(string xDocFilename)
        {
            OnlineLearningInfoDto = new OnlineLearningInfoDto()
            {
                NtUser = Environment.UserName,
                NtStation = Environment.MachineName
            };
            OnlineLearningFilename = GetOnlineLearnFilename(xDocFilename);
            OnlineLearningTmpFilename = GetOnlineLearnFilenameTmp(xDocFilename);

            if (File.Exists(OnlineLearningFilename))
            {
                ReadOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
            }
        }

        /// <summary>
        /// Replaces exactly the last three characters, so doc.xdc becomes doc.oll and a name
        /// shorter than three characters throws.
        /// </summary>
        public static string GetOnlineLearnFilename(string sFilename)
        {
            return sFilename.Substring(0, sFilename.Length - 3) + EXT;
        }

        private static string GetOnlineLearnFilenameTmp(string sFilename)
        {
            return sFilename.Substring(0, sFilename.Length - 3) + EXT_NOTUSED;
        }

        /// <summary>
        /// Keeps the new document's folder and base name but the info file's own extension, so the
        /// active or parked state carries over, e.g. D:\new\b.xdc with C:\old\a.olt gives
        /// D:\new\b.olt.
        /// </summary>
        public static string GetNewOllInfoFilenameFromXDocFilename(string newXDocFilename, string ollFilename)
        {
            var ollFilenameWithoutPath = Path.GetFileNameWithoutExtension(newXDocFilename)
                                         + Path.GetExtension(ollFilename);

            var dir = Path.GetDirectoryName(newXDocFilename);
            return Path.Combine(dir, ollFilenameWithoutPath);
        }

        public static string GetOllInfoFilenameFromXDocFilename(string xDocFilename)
        {
            var filename = GetOnlineLearnFilename(xDocFilename);
            if (!File.Exists(filename))
            {
                filename = GetOnlineLearnFilenameTmp(xDocFilename);
                if (!File.Exists(filename))
                {
                    filename = string.Empty;
                }
            }

            return filename;
        }

        /// <summary>
        /// Activating renames a parked file to the active name and reloads the DTO from it; when
        /// neither file exists nothing is created. Deactivating first removes any stale parked file
        /// so the rename does not meet an existing target, and it leaves the DTO unchanged.
        /// </summary>
        public void ActivateOnlineLearningFile(bool active)
        {
            if (active)
            {
                if (File.Exists(OnlineLearningFilename))
                {
                    return;
                }

                if (File.Exists(OnlineLearningTmpFilename))
                {
                    File.Move(OnlineLearningTmpFilename, OnlineLearningFilename);
                    ReadOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
                }
            }
            else
            {
                if (!File.Exists(OnlineLearningFilename))
                {
                    return;
                }

                if (File.Exists(OnlineLearningTmpFilename))
                {
                    File.Delete(OnlineLearningTmpFilename);
                }

                File.Move(OnlineLearningFilename, OnlineLearningTmpFilename);
            }
        }

        internal void CreateOnlineLearningInfo(bool markForExtraction, bool markForClassification, string sComment)
        {
            // Bringing back a parked file and reading it first keeps its specific and separation
            // values, which the following lines do not touch.
            if (File.Exists(OnlineLearningTmpFilename))
            {
                File.Move(OnlineLearningTmpFilename, OnlineLearningFilename);
                ReadOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
            }

            OnlineLearningInfoDto.OlClassification = markForClassification;
            OnlineLearningInfoDto.OlExtraction = markForExtraction;
            OnlineLearningInfoDto.OlComment = sComment;

            SaveOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
        }

        public void MarkForOnlineLearning(bool bFlag, bool bForExtraction, bool bForClassification, string sComment)
        {
            if (bFlag)
            {
                CreateOnlineLearningInfo(bForExtraction, bForClassification, sComment);
            }
            else
            {
                // Clearing the generic marks deletes the file unless it still carries the specific
                // mark, in which case the file is rewritten with only that mark kept.
                if (!IsFileMarkedForOnlineLearningSpecific())
                {
                    if (File.Exists(OnlineLearningFilename))
                    {
                        File.Delete(OnlineLearningFilename);
                    }

                    OnlineLearningInfoDto.OlComment = string.Empty;
                    OnlineLearningInfoDto.OlClassification = false;
                    OnlineLearningInfoDto.OlExtraction = false;
                }
                else
                {
                    OnlineLearningInfoDto.OlComment = string.Empty;
                    OnlineLearningInfoDto.OlClassification = false;
                    OnlineLearningInfoDto.OlExtraction = false;

                    SaveOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
                }
            }
        }

        public void MarkForSpecificOnlineLearning(bool createOnlineLearningInfo)
        {
            if (createOnlineLearningInfo)
            {
                if (File.Exists(OnlineLearningTmpFilename))
                {
                    File.Move(OnlineLearningTmpFilename, OnlineLearningFilename);
                    ReadOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
                }

                OnlineLearningInfoDto.OlSpecific = true;

                SaveOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
            }
            else
            {
                // Mirror of the generic case: the file is removed only when no classification,
                // extraction or non-empty comment is left, judged from the DTO.
                if (!IsFileMarkedForOnlineLearningGeneric())
                {
                    if (File.Exists(OnlineLearningFilename))
                    {
                        File.Delete(OnlineLearningFilename);
                    }

                    OnlineLearningInfoDto.OlSpecific = false;
                }
                else
                {
                    OnlineLearningInfoDto.OlSpecific = false;
                    SaveOnlineLearningFile(OnlineLearningInfoDto, OnlineLearningFilename);
                }
            }
        }

        internal static void SaveOnlineLearningFile(OnlineLearningInfoDto dto, string onlineLearningFilename)
        {
            // The old file is deleted and polled every 10 ms until it no longer exists, and only
            // then is a new one created under the same name.
            if (File.Exists(onlineLearningFilename))
            {
                File.Delete(onlineLearningFilename);
                while (File.Exists(onlineLearningFilename))
                {
                    Thread.Sleep(10);
                }
            }

            // Writes seven Key=Value lines, booleans as 1 or 0, with Comment last because the
            // reader takes everything after the Comment line as part of the comment.
            using (var streamWriter = File.CreateText(onlineLearningFilename))
            {
                streamWriter.WriteLine($"NTUser={dto.NtUser}");
                streamWriter.WriteLine($"NTStation={dto.NtStation}");
                streamWriter.WriteLine($"Classification={Convert.ToString(dto.OlClassification ? TRUE.ToString() : FALSE.ToString())}");
                streamWriter.WriteLine($"Extraction={Convert.ToString(dto.OlExtraction ? TRUE.ToString() : FALSE.ToString())}");
                streamWriter.WriteLine($"Specific={Convert.ToString(dto.OlSpecific ? TRUE.ToString() : FALSE.ToString())}");
                streamWriter.WriteLine($"Separation={Convert.ToString(dto.OlSeparation ? TRUE.ToString() : FALSE.ToString())}");
                streamWriter.WriteLine($"Comment={dto.OlComment}");
            }
        }

        public bool IsFileMarkedForOnlineLearning()
        {
            // OnlineLearningFilename already ends in oll, so GetOnlineLearnFilename returns it
            // unchanged (doc.oll stays doc.oll); the result is whether the active file exists.
            return File.Exists(GetOnlineLearnFilename(OnlineLearningFilename));
        }

        public bool IsFileMarkedForOnlineLearningGeneric()
        {
            // The flags come from the DTO, not from a fresh read of the file, so they reflect the
            // last load or change made through this instance.
            return IsFileMarkedForOnlineLearning() && (OnlineLearningInfoDto.OlClassification ||
                                                       OnlineLearningInfoDto.OlExtraction ||
                                                       !string.IsNullOrEmpty(OnlineLearningInfoDto.OlComment));
        }

        public bool IsFileMarkedForOnlineLearningSpecific()
        {
            return IsFileMarkedForOnlineLearning() && OnlineLearningInfoDto.OlSpecific;
        }

        internal static void ReadOnlineLearningFile(OnlineLearningInfoDto dto, string onlineLearningFilename)
        {
            // Lines are matched by key prefix; lines with no known key are skipped, and keys that
            // are absent leave the DTO values as they were.
            using (var sr = File.OpenText(onlineLearningFilename))
            {
                var s = sr.ReadLine();
                while (s != null)
                {
                    string uncommentedLine;
                    if (s.StartsWith(OL_NTUSERNAME))
                    {
                        uncommentedLine = s.Replace($"{OL_NTUSERNAME}=", "");
                        dto.NtUser = uncommentedLine;
                    }

                    if (s.StartsWith(OL_NTSTATION))
                    {
                        uncommentedLine = s.Replace($"{OL_NTSTATION}=", "");
                        dto.NtStation = uncommentedLine;
                    }

                    if (s.StartsWith(OL_CLASSIFICATION))
                    {
                        uncommentedLine = s.Replace($"{OL_CLASSIFICATION}=", "");
                        // Only the exact text 1 counts as true; any other value, including the
                        // word true, gives false.
                        dto.OlClassification = uncommentedLine.Equals(TRUE.ToString());
                    }

                    if (s.StartsWith(OL_EXTRACTION))
                    {
                        uncommentedLine = s.Replace($"{OL_EXTRACTION}=", "");
                        dto.OlExtraction = uncommentedLine.Equals(TRUE.ToString());
                    }

                    if (s.StartsWith(OL_SPECIFIC))
                    {
                        uncommentedLine = s.Replace($"{OL_SPECIFIC}=", "");
                        dto.OlSpecific = uncommentedLine.Equals(TRUE.ToString());
                    }

                    if (s.StartsWith(OL_SEPARATION))
                    {
                        uncommentedLine = s.Replace($"{OL_SEPARATION}=", "");
                        dto.OlSeparation = uncommentedLine.Equals(TRUE.ToString());
                    }

                    if (s.StartsWith(OL_COMMENT))
                    {
                        // The comment value is trimmed, and the rest of the file is read in one go
                        // and appended on a new line, so a multi-line comment round-trips. After
                        // that ReadLine returns null and the loop ends, so any key written after
                        // Comment would become part of the comment text.
                        dto.OlComment = s.Replace($"{OL_COMMENT}=", "").Trim();
                        var additionalText = sr.ReadToEnd().Trim();
                        if (!string.IsNullOrEmpty(additionalText))
                        {
                            dto.OlComment = dto.OlComment + Environment.NewLine + additionalText;
                        }
                    }

                    s = sr.ReadLine();
                }
            }
        }
    }
}
