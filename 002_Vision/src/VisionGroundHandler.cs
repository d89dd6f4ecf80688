/*
 * Applies a ground material from a project module. Handle starts a coroutine that either reuses a
 * loaded asset bundle with the same name, or decodes the Base64 data off the main thread and loads
 * it from memory. SetGroundWithBundle puts the bundle's first material on a ground plane, creating
 * the plane only when none is stored, then unloads the bundle.
 */
using HinxCor.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Rendering;

public class VisionGroundHandler : IProjModuleHandle<VisionGround>
{
    public void Handle(VisionGround module)
    {
        // With no module or empty data, the ground is left as it is.
        if (module == null || string.IsNullOrEmpty(module.GroundMaterialData))
        {
            Debug.LogWarning("Ground Data is null. do not instantiate Ground Setting.");
            return;
        }
        CoroutineHelper.PushCoroutine(AsyncLoadGround(module));
    }

    private IEnumerator AsyncLoadGround(VisionGround module)
    {
        var b = new List<AssetBundle>(AssetBundle.GetAllLoadedAssetBundles()).Find(loaded =>
        {
            return loaded.name.Equals(module.GroundMaterialBundleName);
        });

        if(!b)
        {
            Task<byte[]> decodeTask = Task.Run(() =>
            {
                return Convert.FromBase64String(module.GroundMaterialData);
            });
            while (!decodeTask.IsCompleted) yield return new WaitForEndOfFrame();
            var bytes = decodeTask.Result;

            // Writes the raw bytes to a file under .fsv~ before loading; that folder must exist,
            // or this throws.
            File.WriteAllBytes(".fsv~/____ground", bytes);

            var request = AssetBundle.LoadFromMemoryAsync(bytes);
            yield return request;
            b = request.assetBundle;
        }
        else
        {
            Debug.LogWarning("unload ground material (AB) may cause some error");
        }

        SetGroundWithBundle(b);
    }

    public static void SetGroundWithBundle(AssetBundle bundle)
    {
        var mats = bundle.LoadAllAssets<Material>();

        if (mats.Length>0)
        {
            var gmat = mats[0];
            var mrl = VisionApp.Editor.Data.GroundMeshRenderer;
            if (!mrl)
            {
                GameObject ground = GameObject.CreatePrimitive(PrimitiveType.Plane); //纯粹创建
                ground.transform.SetParent(VisionApp.Editor.Data.D3Root);
                ground.name = "[_ground]";
                // A Unity plane is 10 units across, so this scale makes it 1000 by 1000.
                ground.transform.localScale = new Vector3(100,1,100);
                mrl = ground.GetComponent<MeshRenderer>();
                mrl.reflectionProbeUsage = ReflectionProbeUsage.Off;
                mrl.lightProbeUsage = LightProbeUsage.Off;
                VisionApp.Editor.Data.GroundMeshRenderer = mrl;
            }
            mrl.material = gmat;
            ApplicationLauncherV2.FreeCount += 6;//加强地面的截图成功率
        }

        // Unload(false) frees the bundle but keeps the material already taken from it. This also
        // runs when no material was found.
        bundle.Unload(false);
        LoadingBlock.SetOff("vision ground handler. AsyncLoadGround");
    }
}
