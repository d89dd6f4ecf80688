/*
 * Runs four checks on project.fsv in the working directory and shows the results. The checks are
 * ZipCompressedFSVReader.Match, Ionic's IsZipFile, a password-protected extraction into "_test"
 * and a SharpZipLib archive test.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Demo_TestZipFile : MonoBehaviour
{
    private Text textField;

    private void Start()
    {
        textField = GetComponent<Text>();
        textField.text = string.Empty;
        StartCoroutine(AsyncTestZipFile());
    }
    IEnumerator AsyncTestZipFile()
    {
        string file = "project.fsv";
        // Waits one frame before starting, so Start returns with the text field already cleared.
        yield return null;
        string fileName = new System.IO.FileInfo(file).FullName;

        ZipCompressedFSVReader zipper = new ZipCompressedFSVReader();
        textField.text = "wait test result for " + fileName;
        bool res1 = false;
        bool testFinished = false;
        // Match calls back from a worker task, so the coroutine polls testFinished each frame.
        zipper.Match(fileName, (bool result) => { 
            res1 = result;
            testFinished = true;
        });
        textField.text = "wait test result for 1 " + fileName;
        while (!testFinished)
            yield return new WaitForEndOfFrame();
        textField.text = "wait test result for 2 " + fileName;
        bool res2 = Ionic.Zip.ZipFile.IsZipFile(fileName);
        textField.text = "wait test result for 3 " + fileName;

        bool res3;
        try
        {
            using (var zip = new Ionic.Zip.ZipFile(fileName))
            {
                zip.Password = "<zip-password>";
                // Deletes any earlier "_test" folder first, so each run extracts into an empty
                // one.
                if (System.IO.Directory.Exists("_test"))
                    System.IO.Directory.Delete("_test", true);
                zip.ExtractAll("_test");
            }
            res3 = true;
        }
        catch
        {
            // Any failure during open, delete or extract counts as a failed extraction test.
            res3 = false;
        }
        textField.text = "wait test result for 4 " + fileName;

        bool res4;
        using (var sharpZip = new ICSharpCode.SharpZipLib.Zip.ZipFile(fileName))
            res4 = sharpZip.TestArchive(false);
        textField.text = "wait test result for 5" + fileName;

        string c = @"File Name ： {0}
Zip Parse Test: {1}
Zip Test : {2}
Compress Test : {3}
ICSharpCode Test : {4}";
        textField.text = string.Format(c, fileName, res1, res2, res3, res4);
    }
}
