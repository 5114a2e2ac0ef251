/*
 * Keeps an in-memory index of dictations, keyed first by folder path and then by dictation ID.
 * Background tasks fill it, either for every licensed user's folders or for one folder on request.
 * A single-folder fill first marks the folder BeingRefreshed and marks it ReadyForDisplay once the
 * scan ends. During a fill, entries whose XML write time still matches are kept, and the
 * dictations that DictationController returns are stored. Lookups check that the XML file still
 * exists, and batch lookups refresh entries whose XML changed on disk.
 */
using Zentevik.GALNENIA.SpeechExec.Enterprise.LicenseClient;
using EMS.Impl.Authentication;
using EMS.Impl.Controllers;
using EMS.Impl.Data;
using EMS.Impl.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.ExtensionMethods;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using EMS.Impl.RegionalService;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace EMS.Impl.CacheManagement
{
    public class DictationCacheManager
    {
        private static DictationCacheManager _Instance;

        /// <summary>
        /// Key: Folder path (archive or finished)
        /// Value (FolderCacheItem):
        ///     Key: DictationID
        ///     Value: DictationCacheItem
        /// </summary>
        private ConcurrentDictionary<string, FolderCacheItem> _cache;

        public DictationCacheManager()
        {
            Trace.LogEnter(GetType().Name, nameof(DictationCacheManager));
            _cache = new ConcurrentDictionary<string, FolderCacheItem>();
        }

        /// <summary>
        /// The shared instance is created by the static constructor. The public constructor can
        /// still make separate instances, each with its own empty cache.
        /// </summary>
        public static DictationCacheManager I { get { return _Instance; } }
        
        /// <summary>
        /// Optional override for a user's archive folder. When it is unset or returns null,
        /// AddAllDictationsToCache uses the path the UserFoldersReader found.
        /// </summary>
        public Func<UserFoldersReader, string> DetermineArchiveFolderPath { get; set; }
        
        /// <summary>
        /// Optional override for a user's finished folder, with the same fallback to the reader's
        /// own path when it is unset or returns null.
        /// </summary>
        public Func<UserFoldersReader, string> DetermineFinishFolderPath { get; set; }

        static DictationCacheManager()
        {
            if (_Instance == null)
            {
                _Instance = new DictationCacheManager();
            }
        }
        
        /// <summary>
        /// Returns false, if no information is available about 
        /// this folder, true otherwise.
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public bool IsCacheExistsForFolder(string folderPath)
        {
            Trace.LogEnter(GetType().Name, nameof(IsCacheExistsForFolder));
            // Only the presence of the key is checked, so a folder still BeingRefreshed, possibly
            // with no entries yet, counts as existing.
            var result = _cache.TryGetValue(folderPath, out _);
            if (!result)
            {
                Trace.Log("Cache does not exist for folder " + folderPath);
            }
            return result;
        }

        public DictationCacheItem GetCacheItem(Guid dictationID, string folderPath)
        {
            Trace.LogEnter(GetType().Name, nameof(GetCacheItem), "dictationID: {0}, folderPath: {1}", dictationID, folderPath);

            if (!IsCacheExistsForFolder(folderPath))
            {
                return null;
            }

            // This class removes no folder keys from _cache, so after the existence check above
            // folderCache is found here.
            _cache.TryGetValue(folderPath, out FolderCacheItem folderCache);

            // In case of changed approach, when we don't add all dictations to the cache at application start,
            // folder will be added to cache only with first StartAddDictationsToCache(false) call for all recorders,
            // this may lead to incorrect search results until we refresh the recorder manually (as 
            // there can be dictations for other recorders that have been added to cache).
            
            if (folderCache.DictationCacheItems.TryGetValue(dictationID, out DictationCacheItem dictationCache))
            {
                // Hierarchy is the subfolder path below folderPath. For example, folder D:\Arch,
                // hierarchy Sub\Inner and audio name rec1.wav give D:\Arch\Sub\Inner\rec1.wav.xml.
                // An empty hierarchy gives D:\Arch\rec1.wav.xml.
                string xmlFile = Path.Combine(folderPath, dictationCache.Hierarchy, dictationCache.AudioFileName + ".xml");
                if (!DirectoryHelper.CommonFastFileExists(xmlFile, FileExistsCheckMethod.BasedOnApplicationSettingsAndActCheck))
                {
                    Trace.Log(string.Format("Xml file {0} not found for cached dictation with ID {1}", xmlFile, dictationID));
                    // A missing XML makes the entry count as absent for this call, but the entry
                    // stays in the cache.
                    return null;
                }
                return dictationCache;
            }
            else
            {
                return null;
            }
        }

        public DictationCacheItemWithFolder[] GetAllCacheItems(Guid[] dictationIDs, string archiveFolderPath, string finishedFolderPath, string speechKitBackgroundSRFolderPath = "")
        {
            Trace.LogEnter(GetType().Name, nameof(GetAllCacheItems), "archiveFolderPath: {0}, finishedFolderPath: {1}, speechKitBackgroundSRFolderPath: {2}", archiveFolderPath, finishedFolderPath, speechKitBackgroundSRFolderPath);

            List<DictationCacheItemWithFolder> cacheItems = new List<DictationCacheItemWithFolder>();
            // Each ID is searched in the archive folder, then the SR folder, then the finished
            // folder. IDs found nowhere are dropped, so the result can be shorter than the input;
            // it keeps the input order.
            foreach (var dictID in dictationIDs)
            {
                var cacheItemInfoWithPath = GetCacheItemFromArchiveOrFinishedFolder(dictID, archiveFolderPath, finishedFolderPath, speechKitBackgroundSRFolderPath);
                var folderPath = cacheItemInfoWithPath.FolderPath;
                var cacheItem = cacheItemInfoWithPath.DictationCacheItem;
                if (cacheItem != null)
                {
                    string xmlFile = Path.Combine(folderPath, cacheItem.Hierarchy, cacheItem.AudioFileName + ".xml");
                    // Entries returned by GetCacheItem already have an existing XML, so this reads
                    // the write time of a real file.
                    DateTime xmlFileLastWriteTimeUtc = File.GetLastWriteTimeUtc(xmlFile);

                    // If the XML changed since the entry was cached, the dictation is read again
                    // and the entry is replaced before it is added to the result.
                    if(!DictationPropertyControl.compareCacheDateTimesForEquality(xmlFileLastWriteTimeUtc, cacheItem.LastChangedDateTimeUtc.Value))
                    {
                        var dictProp = DictationController.I.GetDictationProperty(xmlFile);
                        cacheItem = AddOrUpdateDictationCacheItem(dictID, folderPath, dictProp);
                    }

                    cacheItems.Add(new DictationCacheItemWithFolder { FolderPath = folderPath, DictationCacheItem = cacheItem });
                }
            }
            return cacheItems.ToArray();
        }

        public DictationCacheItemWithFolder GetCacheItemFromArchiveOrFinishedFolder(Guid dictationID, string archiveFolderPath, string finishedFolderPath, string speechKitBackgroundSRFolderPath = "")
        {
            Trace.LogEnter(GetType().Name, nameof(GetCacheItemFromArchiveOrFinishedFolder), "dictationID: {0}, archiveFolderPath: {1}, finishedFolderPath: {2}, speechKitBackgroundSRFolderPath: {3}", dictationID, archiveFolderPath, finishedFolderPath, speechKitBackgroundSRFolderPath);

            // The archive folder is searched first. The SpeechKit SR folder is searched only when
            // its path is accessible, and then the finished folder. The returned FolderPath is the
            // last folder tried, so when nothing is found it is the finished folder with a null
            // item.
            var folderPath = archiveFolderPath;
            var cacheItem = GetCacheItem(dictationID, folderPath);
            if (cacheItem == null)
            {
                if (DirectoryHelper.isPathAccessible(speechKitBackgroundSRFolderPath))
                {
                    folderPath = speechKitBackgroundSRFolderPath;
                    cacheItem = GetCacheItem(dictationID, folderPath);
                }
                if (cacheItem == null)
                {
                    folderPath = finishedFolderPath;
                    cacheItem = GetCacheItem(dictationID, folderPath);
                }
            }

            return new DictationCacheItemWithFolder { FolderPath = folderPath, DictationCacheItem = cacheItem };
        }

        public DictationCacheItem[] GetAllCacheItemsForFolder(string folderPath, Func<DictationCacheItem, bool> isMatching = null)
        {
            Trace.LogEnter(GetType().Name, nameof(GetAllCacheItemsForFolder), "folderPath: {0}", folderPath);

            // A background refresh of this folder is started but not awaited, so the items
            // returned are whatever is cached now, which may be none on a first call.
            StartAddDictationsToCacheOnlyForThisUser(folderPath);

            var allCacheItemsForFolder = GetDictationCacheItemsForFolder(folderPath).Values;
            if (isMatching != null)
            {
                // Values is a snapshot, so entries added by a running refresh after this point are
                // not included.
                return allCacheItemsForFolder.Where(ci => isMatching(ci)).ToArray();
            }
            else
            {
                return allCacheItemsForFolder.ToArray();
            }
        }

        private void AddOrUpdateFolderCacheItem(string folderPath, FolderAccessibleState newState)
        {
            Trace.LogEnter(GetType().Name, nameof(AddOrUpdateFolderCacheItem), "folderPath: {0}, newState: {1}", folderPath, newState);

            // On update, the folder gets a new item with the new state but the same inner
            // dictionary, so cached dictations survive a change of state.
            _cache.AddOrUpdate(folderPath,
            addValueFactory: fp => new FolderCacheItem { FolderAccessibleState = newState },
            updateValueFactory: (fp, existingCacheItem) => new FolderCacheItem { DictationCacheItems = existingCacheItem.DictationCacheItems, FolderAccessibleState = newState }
            );
        }

        public DictationCacheItem AddOrUpdateDictationCacheItem(Guid dictationID, string folderPath, IDictationProperty dictProp)
        {
            Trace.LogEnter(GetType().Name, nameof(AddOrUpdateDictationCacheItem), "dictationID: {0}, folderPath: {1}", dictationID, folderPath);

            var newCacheItem = CreateDictationCacheItem(dictationID, folderPath, dictProp);
            // The update ignores the existing entry, so the newly built item always replaces it.
            Func<Guid, DictationCacheItem, DictationCacheItem> updateFunc = (id, existingCacheItem) => newCacheItem;

            // A folder first seen here is created as ReadyForDisplay. An existing folder keeps its
            // state and gets the entry written into its dictionary in place.
            _cache.AddOrUpdate(key: folderPath,
            addValueFactory: fp =>
            {
                FolderCacheItem currentFolder = new FolderCacheItem { FolderAccessibleState = FolderAccessibleState.ReadyForDisplay };
                currentFolder.DictationCacheItems.TryAdd(dictationID, newCacheItem);
                return currentFolder;
            },
            updateValueFactory: (fp, currentFolder) =>
            {
                currentFolder.DictationCacheItems.AddOrUpdate(key: dictationID, addValue: newCacheItem, updateValueFactory: updateFunc);
                return currentFolder;
            }
            );

            return newCacheItem;
        }
        public Task StartAddDictationsToCacheOnlyForThisUser(string userFolderPath)
        {
            Trace.LogEnter(GetType().Name, nameof(StartAddDictationsToCacheOnlyForThisUser));

            return StartAddDictationsToCache(forAllUsers: false, userFolderPath);
        }

        public Task StartAddDictationsToCache(bool forAllUsers, string userFolderPath = null)
        {
            Trace.LogEnter(GetType().Name, nameof(StartAddDictationsToCache));

            // The task is created unstarted, and the branch below decides whether it is started.
            Task task = new Task(() =>
            {
                if (forAllUsers)
                {
                    AddAllDictationsToCache();
                }
                else
                {
                    AddDictationsToCacheForUser(userFolderPath);
                }
            }, TaskCreationOptions.LongRunning);

            // The continuation is attached before Start. Faults are logged and marked handled, so
            // they do not surface as unobserved task exceptions.
            task.ContinueWith(t =>
            {
                t.Exception.Handle(ex =>
                {
                    Trace.LogError(ex);
                    return true;
                });
            }, TaskContinuationOptions.OnlyOnFaulted);

            if (forAllUsers)
            {
                // The all-users fill sets no folder state up front. Each folder becomes
                // ReadyForDisplay when AddDictationsToCacheForUser finishes it.
                task.Start();
            }
            else
            {
                // Marking the folder BeingRefreshed before Start makes a later call for the same
                // folder skip starting another fill until this fill marks it ReadyForDisplay. A
                // skipped call returns the task without starting it.
                if (!_cache.TryGetValue(userFolderPath, out FolderCacheItem folderCacheItem) || folderCacheItem.FolderAccessibleState != FolderAccessibleState.BeingRefreshed)
                {
                    AddOrUpdateFolderCacheItem(userFolderPath, FolderAccessibleState.BeingRefreshed);

                    task.Start();
                }
            }

            return task;
        }

        private void AddAllDictationsToCache()
        {
            Trace.LogEnter(GetType().Name, nameof(AddAllDictationsToCache));

            ConfigurationHelper configurationHelper = ObjectFactory.GetInstance<ConfigurationHelper>();
            _ = configurationHelper.SEERoot;
            string[] users = configurationHelper.GetAllUsers();
            List<string> archiveAndFinishedFolderPaths = new List<string>();
            // Errors for one user, including license lookup failures, are logged and skip only
            // that user.
            foreach (string userName in users)
            {
                try
                {
                    // If license info is not available, do not add the user's dictations to the cache
                    if(!ObjectFactory.GetInstance<EMSLicenseInfoRetriever>().HasUserLicense(userName))
                    {
                        continue;
                    }
                    Trace.LogC("Initializing UserFoldersReader", nameof(AddAllDictationsToCache));
                    UserFoldersReader userFoldersReader = new UserFoldersReader();
                    // Initialize and ReadUserFolderPaths are called in this order before any
                    // folder path is read from the reader.
                    userFoldersReader.Initialize(userName);
                    userFoldersReader.ReadUserFolderPaths();

                    //Get AudioStorage path
                    var finishedFolder = DetermineFinishFolderPath?.Invoke(userFoldersReader)
                        ?? userFoldersReader.FinishedFolderPath;
                    Trace.LogC("Finish folder path after checking overrides in Web.config: " + finishedFolder, nameof(AddAllDictationsToCache));

                    var archiveFolder = DetermineArchiveFolderPath?.Invoke(userFoldersReader)
                        ?? userFoldersReader.ArchiveFolderPath;
                    Trace.LogC("Archive folder path after checking overrides in Web.config: " + archiveFolder, nameof(AddAllDictationsToCache));

                    // Paths are collected without duplicates, so a folder shared by several users
                    // is scanned once.
                    archiveAndFinishedFolderPaths.AddIfNotExists(finishedFolder);
                    archiveAndFinishedFolderPaths.AddIfNotExists(archiveFolder);

                    string speechKitBackgroundSRFolderPath = userFoldersReader.GetSpeechKitBackgroundSROutputFolderPath();
                    Trace.LogC("SpeechKit background SR folder path: " + speechKitBackgroundSRFolderPath, nameof(AddAllDictationsToCache));
                    // The SR folder is added only when its path is accessible. The archive and
                    // finished paths are added without that check.
                    if (DirectoryHelper.isPathAccessible(speechKitBackgroundSRFolderPath))
                    {
                        archiveAndFinishedFolderPaths.AddIfNotExists(speechKitBackgroundSRFolderPath);
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
            }

            // Folders are filled one after another on this background thread, after all users have
            // been read. A failure in one folder does not stop the others.
            foreach (string folderPath in archiveAndFinishedFolderPaths)
            {
                try
                {
                    AddDictationsToCacheForUser(folderPath);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
            }
        }

        private void AddDictationsToCacheForUser(string folderPath)
        {
            Trace.LogEnter(GetType().Name, nameof(AddDictationsToCacheForUser));

            // These stopwatches add up time across all callback calls, one for the entry lookup
            // and one for the date comparison, and their totals are traced after the loop.
            Stopwatch _swFindDictCacheItem = new Stopwatch();
            Stopwatch _swDateCompare = new Stopwatch();

            // Fill up the cache with dictations:
            // - For every audio file with mapped dictations in the database, get the corresponding XML file
            // - If XML for this audio file does not exists or the XML date in the cache is older, 
            //     then get the XML from the database and add/update the cache
            //     (if the audio is deleted, the dictation instance record from the database is NOT removed, hence required)
            // - Otherwise skip this dictation
            Func<SimpleFileInfo, FileInfoHashtable, bool> cacheMatchFunc =
                (audioFileInfo, allFileInfos) => TryToGetDictationFromCache(folderPath, audioFileInfo, allFileInfos, _swFindDictCacheItem, _swDateCompare);

            int cacheHitCounter = 0;
            IEnumerable<IDictationProperty> allDictationProps = DictationController.I
                        .GetDictationPropertiesOfAllFiles(folderPath, new FolderPathReversedComparer(), cacheMatchFunc);

            _swFindDictCacheItem.Reset();
            _swDateCompare.Reset();

            Stopwatch sw = new Stopwatch();
            sw.Start();
            foreach (var dictProp in allDictationProps)
            {
                try
                {
                    // Properties whose DictationId does not parse as a Guid are skipped without a
                    // trace and are not counted.
                    Guid dictationID = Guid.Empty;
                    if (Guid.TryParse(dictProp.DictationId, out dictationID))
                    {
                        AddOrUpdateDictationCacheItem(dictationID, folderPath, dictProp);
                        // The counter counts dictations stored in this pass and is used only in
                        // the debug trace below.
                        cacheHitCounter++;
                    }
                }
                catch (Exception ex)
                {
                    // A dictation that fails is logged and skipped, and the rest of the folder is
                    // still cached.
                    Trace.LogError("An error occured when adding the following dictation to the cache DB: " + dictProp.DictationFileName);
                    Trace.LogDebug(ex);
                }
            }
            sw.Stop();

            Trace.Log(string.Format("allCacheItemsForFolder.Values.FirstOrDefault() calls interval: {0} ms", _swFindDictCacheItem.ElapsedMilliseconds));
            Trace.Log(string.Format("TryToGetDictationFromCache DateTime compare interval: {0} ms", _swDateCompare.ElapsedMilliseconds));
            Trace.Log(string.Format("AddDictationsToCacheForUser interval: {0} ms", sw.ElapsedMilliseconds));

            Trace.LogDebug(string.Format("***** Dictation cache refresh: found {0} dictations in folder {1}", cacheHitCounter, folderPath));

            // The folder is marked ready only after the whole scan, which ends any BeingRefreshed
            // state set by StartAddDictationsToCache.
            AddOrUpdateFolderCacheItem(folderPath, FolderAccessibleState.ReadyForDisplay);
        }

        private bool TryToGetDictationFromCache(string folderPath, SimpleFileInfo audioFileInfo, FileInfoHashtable allFileInfos, Stopwatch swFindDictCacheItem, Stopwatch swDateCompare)
        {
            Trace.LogEnter(GetType().Name, nameof(TryToGetDictationFromCache), "folderPath: {0}, audioFilePath: {1}", folderPath, audioFileInfo?.FullFileName);

            try
            {
                var cacheItemsForFolder = GetDictationCacheItemsForFolder(folderPath);
                DictationCacheItem dictationCache = null;

                swFindDictCacheItem?.Start();
                // The entry is found by rebuilding each entry's full audio path and comparing it
                // with the file's full name, a linear search repeated for every audio file.
                dictationCache = cacheItemsForFolder.Values.FirstOrDefault(v => StringHelper.compare(Path.Combine(folderPath, v.Hierarchy, v.AudioFileName), audioFileInfo.FullFileName, true));
                swFindDictCacheItem?.Stop();

                if (dictationCache != null)
                {
                    swDateCompare?.Start();

                    // always perform this logic regardless of the active/standby state - performance must be the same
                    string expectedXMLFile = audioFileInfo.FullFileName + ".xml";

                    // The XML name is the full audio file name plus .xml, so rec1.wav gives
                    // rec1.wav.xml. It is looked up in the file listing passed in by the
                    // controller.
                    bool XMLFileInfoFound = allFileInfos.TryGetValue(expectedXMLFile, out SimpleFileInfo XMLFileInfo);

                    // The listing and the entry disagree if an XML exists for an entry cached
                    // without a date, or if the XML is gone for an entry cached with a date.
                    // Either case reports the entry as not current.
                    if ((XMLFileInfoFound && !dictationCache.LastChangedDateTimeUtc.HasValue) ||
                        (!XMLFileInfoFound && dictationCache.LastChangedDateTimeUtc.HasValue)
                       )
                    {
                        return false;
                    }
                    else if (!XMLFileInfoFound)
                    {
                        // the xml is deleted from the file system and it is expected
                        if (!dictationCache.LastChangedDateTimeUtc.HasValue)
                            return true;
                    }

                    // This is reached only when the XML exists and the entry has a date. It
                    // compares the cached UTC time with the file's write time converted to UTC.
                    bool result = DictationPropertyControl.compareCacheDateTimesForEquality(dictationCache.LastChangedDateTimeUtc.Value, XMLFileInfo.LastWriteTime.ToUniversalTime());

                    swDateCompare?.Stop();

                    return result;
                }

                // No cached entry matches this audio path, so it is reported as not current.
                return false;
            }
            catch (Exception ex)
            {
                // Any error counts as not current, and both timers are stopped so their totals
                // stay meaningful.
                Trace.LogError(ex);
                swFindDictCacheItem?.Stop();
                swDateCompare?.Stop();
                return false;
            }
        }

        private ConcurrentDictionary<Guid, DictationCacheItem> GetDictationCacheItemsForFolder(string folderPath)
        {
            Trace.LogEnter(GetType().Name, nameof(GetDictationCacheItemsForFolder), "folderPath: {0}", folderPath);

            if (!_cache.TryGetValue(folderPath, out FolderCacheItem folderCacheItem))
            {
                // An unknown folder gets a new empty dictionary that is not stored in _cache, so
                // writes into it are not kept.
                return new ConcurrentDictionary<Guid, DictationCacheItem>();
            }
            return folderCacheItem.DictationCacheItems;
        }

        private DictationCacheItem CreateDictationCacheItem(Guid dictationID, string folderPath, IDictationProperty dictProp)
        {
            Trace.LogEnter(GetType().Name, nameof(CreateDictationCacheItem), "dictationID: {0}, folderPath: {1}, filePath: {2}", dictationID, folderPath, dictProp.DictationFileName);

            var cacheItem = new DictationCacheItem();
            cacheItem.DictationID = dictationID;
            // The audio name is taken from the XML file name, because GetCacheItem later rebuilds
            // the XML path by appending .xml to it.
            cacheItem.AudioFileName = DirectoryHelper.getFileNameWithoutExtension(dictProp.XMLFileName);
            
            cacheItem.UpdateAttachmentInfo(dictProp);
            
            cacheItem.State = dictProp.State;

            // Without an XML name the date stays unset, which TryToGetDictationFromCache treats as
            // no XML expected for this entry.
            if (!string.IsNullOrEmpty(dictProp.XMLFileName))
            {
                cacheItem.LastChangedDateTimeUtc = File.GetLastWriteTimeUtc(dictProp.XMLFileName);
            }

            string xmldirPath = Path.GetDirectoryName(dictProp.XMLFileName);
            string hierarchyFolderPath = "";

            // Errors while stripping the folder prefix are swallowed and leave the hierarchy
            // empty.
            try
            {
                // The hierarchy is the XML directory minus the folder prefix, with separators
                // trimmed. For example, folder D:\Arch and XML directory D:\Arch\Sub\Inner give
                // Sub\Inner, and an XML directly in the folder gives an empty hierarchy.
                if (xmldirPath.Length > folderPath.Length)
                {
                    hierarchyFolderPath = xmldirPath.Remove(0, folderPath.Length).Trim('\\', Path.DirectorySeparatorChar);
                }
            }
            catch { }

            cacheItem.Hierarchy = hierarchyFolderPath;

            return cacheItem;
        }
    }
}
