/*
 * Copies built asset bundles for the current platform from the "AssetBundles/<platform>" folder,
 * relative to the working directory, into "BG" under the streaming assets path. The target folder
 * is deleted first so that stale bundles do not remain, and is then recreated. Only files at the
 * top level of the source folder are copied, and existing files are overwritten. IOExceptions are
 * swallowed, so a failure can leave a partial copy.
 */
using System.IO;
using UnityEngine;

public class StreamingAssetBundleFileMananger : MonoBehaviour
{
   public static void PreStreamingAssetCopy()
   {
      string platformName = AssetBundles.Utility.GetPlatformName();
      string AssetBundlePath = Path.Combine("AssetBundles", platformName);
      string StreamingAssetBundlesPath = Path.Combine(Application.streamingAssetsPath, "BG");

      // 복사 하기 전에 스트리밍 에셋 폴더 먼저 삭제 해준다.! 불필요한 리소스 이슈가 생길 수 있으니
      deleteStreamingAssetDir();

      DirectoryInfo bundleDirInfo = new DirectoryInfo(AssetBundlePath);
      if (bundleDirInfo.Exists)
      {
         try
         {
            // GetFiles without a search option does not descend into subfolders.
            string[] fileEntries = Directory.GetFiles(AssetBundlePath);
            var dirInfo = new DirectoryInfo(StreamingAssetBundlesPath);

            if (!dirInfo.Exists)
            {
               dirInfo.Create();
            }

            foreach (string filePath in fileEntries)
            {
               string destFile = System.IO.Path.GetFileName(filePath);
               string destPath = Path.Combine(StreamingAssetBundlesPath, destFile);
               File.Copy(filePath, destPath, true);
            }
         }
         catch (IOException)
         {

         }
      }
   }

   /// <summary>
   /// Recursive delete of the whole BG folder. An IOException is ignored, so the copy that follows
   /// may run over leftover files.
   /// </summary>
   private static void deleteStreamingAssetDir()
   {
      DirectoryInfo StreamingAssetInfo = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, "BG"));
      if (StreamingAssetInfo.Exists)
      {
         try
         {
            StreamingAssetInfo.Delete(true);

         }
         catch (IOException)
         {

         }
      }
   }
}
