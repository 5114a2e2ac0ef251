/*
 * Tests UserFoldersReader against alice's group settings in the test root, and the shared
 * DictationCacheManager, which loads dictations stored as an audio file beside an ".xml" file
 * carrying ID, STATE and ATTACHMENT attributes. The helpers create folders under the root, write
 * such file pairs and wait for each folder load to finish before anything is asserted. The tests
 * then check what lookups return: the subfolder as Hierarchy, which folder wins when a dictation
 * exists twice, dropping items whose xml is gone, rereading an xml whose write time moved, and
 * start-up filling skipping users without a licence.
 */
using System;
using System.IO;
using EMS.Impl.CacheManagement;
using EMS.Impl.RegionalService;
using Xunit;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// The user's folders read from the group settings, and the dictation cache over them.
    /// </summary>
    public class DictationCacheTests : StartedServiceTests
    {
        /// <summary>
        /// The same singleton instance is used by every test, so each test works on folders under
        /// its own fresh root.
        /// </summary>
        private static DictationCacheManager Cache => DictationCacheManager.I;

        /// <summary>
        /// CreateDirectory also succeeds if the folder already exists; the full path it returns is
        /// what the cache calls are given.
        /// </summary>
        private string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(SEERoot.Root, name)).FullName;
        }

        /// <summary>
        /// Writes placeholder audio plus the "&lt;audio&gt;.xml" file whose ID is the given Guid;
        /// returning the id lets a caller write a second copy of the same dictation in another
        /// folder.
        /// </summary>
        private static Guid WriteDictation(string audioFilePath, Guid dictationID, int state = 1)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(audioFilePath));
            File.WriteAllText(audioFilePath, "audio");
            File.WriteAllText(audioFilePath + ".xml", "<DICTATION ID=\"" + dictationID + "\" STATE=\"" + state + "\" ATTACHMENT=\"letter.pdf\" />");
            return dictationID;
        }

        /// <summary>
        /// Each folder load is waited on in turn, so the cache is complete before the assertions
        /// run.
        /// </summary>
        private static void Load(params string[] folders)
        {
            foreach (var folder in folders)
            {
                Cache.StartAddDictationsToCacheOnlyForThisUser(folder).Wait();
            }
        }

        [Fact]
        public void UserFoldersReader_ReadsTheFoldersOfTheUsersGroup()
        {
            // Initialize must come before ReadUserFolderPaths, which reads the user's group file
            // g1.xml.
            var reader = new UserFoldersReader();
            reader.Initialize("alice");
            reader.ReadUserFolderPaths();

            // The finished path comes back lowercased, while the archive and SR paths keep the
            // case they were written with.
            Assert.Equal(Path.Combine(SEERoot.Root, "Finished").ToLower(), reader.FinishedFolderPath);
            Assert.Equal(Path.Combine(SEERoot.Root, "archive"), reader.ArchiveFolderPath);
            Assert.Equal(Path.Combine(SEERoot.Root, "sr"), reader.GetSpeechKitBackgroundSROutputFolderPath());
            var variable = Assert.Single(reader.FolderVariables);
            // FOLDER_VARIABLE is the only variable setting in g1.xml, written with NAME n1 and
            // VALUE v1.
            Assert.Equal(("n1", "v1"), (variable.Name, variable.Value));
        }

        [Fact]
        public void FolderDictations_AreLoadedFromTheDictationFiles_UnderAMixedCasePath()
        {
            // "Finished" is mixed case on purpose; the cache is queried with this same path,
            // unlike the lowercased path the reader returns.
            string finished = Folder("Finished");
            var first = WriteDictation(Path.Combine(finished, "rec1.dss"), Guid.NewGuid(), state: 3);
            // A dictation one level down gets Hierarchy "2024", while the top-level one gets "",
            // and both count toward the folder's two items.
            var second = WriteDictation(Path.Combine(finished, "2024", "rec2.wav"), Guid.NewGuid());
            Load(finished);

            var item = Cache.GetCacheItem(first, finished);
            Assert.Equal(("rec1.dss", "", 3, "letter.pdf"), (item.AudioFileName, item.Hierarchy, item.State, item.AttachmentFileName));
            Assert.Equal("2024", Cache.GetCacheItem(second, finished).Hierarchy);
            Assert.Equal(2, Cache.GetAllCacheItemsForFolder(finished).Length);
        }

        [Fact]
        public void Lookup_SearchesArchive_ThenAnAccessibleSRFolder_ThenFinished()
        {
            // One dictation is written to both sr and finished, and another to both archive and
            // finished, to expose lookup precedence.
            string archive = Folder("archive"), sr = Folder("sr"), finished = Folder("finished");
            var inSRAndFinished = WriteDictation(Path.Combine(sr, "a.dss"), Guid.NewGuid());
            WriteDictation(Path.Combine(finished, "a.dss"), inSRAndFinished);
            var inArchiveAndFinished = WriteDictation(Path.Combine(archive, "b.dss"), Guid.NewGuid());
            WriteDictation(Path.Combine(finished, "b.dss"), inArchiveAndFinished);
            Load(archive, sr, finished);

            // With an existing SR folder, its copy wins over finished. The SR path "none" is never
            // created, so the lookup falls through to finished. A copy in archive wins over
            // finished.
            Assert.Equal(sr, Cache.GetCacheItemFromArchiveOrFinishedFolder(inSRAndFinished, archive, finished, sr).FolderPath);
            Assert.Equal(finished, Cache.GetCacheItemFromArchiveOrFinishedFolder(inSRAndFinished, archive, finished, Path.Combine(SEERoot.Root, "none")).FolderPath);
            Assert.Equal(archive, Cache.GetCacheItemFromArchiveOrFinishedFolder(inArchiveAndFinished, archive, finished, sr).FolderPath);
        }

        [Fact]
        public void CachedItem_WithItsXmlGone_IsNotReturned_AndAChangedXmlIsReread()
        {
            string finished = Folder("finished");
            var gone = WriteDictation(Path.Combine(finished, "gone.dss"), Guid.NewGuid());
            var changed = WriteDictation(Path.Combine(finished, "changed.dss"), Guid.NewGuid(), state: 1);
            Load(finished);

            // Deleting only the xml is enough for the cached item to stop being returned.
            File.Delete(Path.Combine(finished, "gone.dss.xml"));
            Assert.Null(Cache.GetCacheItem(gone, finished));

            string xml = Path.Combine(finished, "changed.dss.xml");
            // Rewriting the xml with state 7 at the same size needs a later write time; pushing it
            // 5 seconds ahead keeps the change visible even when both writes land in the same
            // timestamp tick.
            WriteDictation(Path.Combine(finished, "changed.dss"), changed, state: 7);
            File.SetLastWriteTimeUtc(xml, File.GetLastWriteTimeUtc(xml).AddSeconds(5));
            // The deleted dictation is left out and the changed one is reread; the archive folder
            // exists but is empty.
            Assert.Equal(7, Assert.Single(Cache.GetAllCacheItems(new[] { changed, gone }, Folder("archive"), finished)).DictationCacheItem.State);
        }

        [Fact]
        public void StartUpFilling_SkipsUsersWithoutALicence()
        {
            string archive = Folder("archive");
            WriteDictation(Path.Combine(archive, "rec1.dss"), Guid.NewGuid());

            // The archive dictation belongs to group g1, whose users do not pass the licence check
            // in this root, so the start-up fill caches nothing for that folder.
            Cache.StartAddDictationsToCache(true).Wait();

            Assert.False(Cache.IsCacheExistsForFolder(archive));
        }
    }
}
