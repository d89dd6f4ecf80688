/*
 * Runs when the component is reset in the editor. It asks for an .fsv file, parses it as a JSON
 * VisionProject and decodes each base64 entry of its Dependence string into name.png in the
 * working directory.
 */
using RestSharp;
using System.IO;
using UnityEngine;
using Vision.Manager;
using System;
using VisionManager.Assets.Image;
using System.Xml.Serialization;
using LitJson;
using Vision.Module;

public class Demo_LoadSomeImage : MonoBehaviour
{
    private void Reset()
    {
        var ofd = new System.Windows.Forms.OpenFileDialog();
        // An empty description followed by the pattern, so only *.fsv files are listed.
        ofd.Filter = "|*.fsv";
        if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return;
        var s = JsonMapper.ToObject<VisionProject>(File.ReadAllText(ofd.FileName));
        StringFile sf = null;
        if (!string.IsNullOrEmpty(s.Dependence))
        {
            sf = new StringFile(s.Dependence, true);
            var allNames = sf.FileNames;
            for (int i = 0; i < allNames.Count; i++)
            {
                string c = sf[allNames[i]];
                byte[] image = Convert.FromBase64String(c);
                File.WriteAllBytes(allNames[i] + ".png", image);
                Debug.Log(allNames[i] + ".png\n" + c);
            }
        }
        Debug.Log("finished");
    }
};
