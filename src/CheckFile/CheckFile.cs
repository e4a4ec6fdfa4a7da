/*
 * Reports whether a file whose path contains ExtraAdsFileName sits directly in /sdcard or in any
 * direct subfolder of /storage. It scans once, on the first read, and caches the answer in two
 * static flags. A folder that refuses listing with UnauthorizedAccessException is logged and
 * skipped; any other exception propagates to the caller.
 */
using System;
using System.IO;
using System.Linq;


namespace CheckFile
{
    public class CheckFile
    {
        public const string ADV_FILE_FOLDER = "/sdcard";
        public const string STORAGE_FOLDER = "/storage";

        /// <summary>
        /// Matched as a substring of the full path, so with the value test123 a file such as
        /// /sdcard/mytest123.log counts. Changing it after the first read has no effect, because
        /// the result is cached.
        /// </summary>
        public static string ExtraAdsFileName = "test123";

        static bool _tryToGetAdsFile;
        static bool _adsFileExist;

        public static bool AdsFileExist
        {
            get
            {
                if (!_tryToGetAdsFile)
                {
                    // Set before scanning, so the scan runs at most once; if an exception other
                    // than UnauthorizedAccessException escapes, later reads return false without
                    // scanning again.
                    _tryToGetAdsFile = true;

                    if (Directory.Exists(ADV_FILE_FOLDER))
                    {
                        string[] files;
                        try
                        {
                            files = Directory.GetFiles(ADV_FILE_FOLDER);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            Console.WriteLine(ex);
                            files = new string[0];
                        }

                        foreach (var file in files)
                        {
                            if (file.Contains(ExtraAdsFileName))
                            {
                                _adsFileExist = true;
                                return _adsFileExist;
                            }
                        }
                    }

                    if (Directory.Exists(STORAGE_FOLDER))
                    {
                        string[] folders;
                        try
                        {
                            folders = Directory.GetDirectories(STORAGE_FOLDER);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            Console.WriteLine(ex);
                            folders = new string[0];
                        }

                        // Only one level below /storage is searched, and a subfolder that refuses
                        // listing is logged before the loop moves on to the next.
                        foreach (var folder in folders)
                        {
                            try
                            {
                                var files = Directory.GetFiles(folder);

                                foreach (var file in files)
                                {
                                    if (file.Contains(ExtraAdsFileName))
                                    {
                                        _adsFileExist = true;
                                        return _adsFileExist;
                                    }
                                }
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                Console.WriteLine(ex);
                            }
                        }
                    }
                }

                return _adsFileExist;
            }
        }
    }
}
