/*
 * Lists skyboxes fetched from a web endpoint. The filter is given a category URL and a paged list
 * URL. Each time it reports a new destination URL, the JSON there is downloaded, parsed and drawn
 * as one item per entry. Items come from a pool of two stacks: RedrawItems first hides every shown
 * item and moves it to FreeUse, then reuses or clones one item per entry.
 */
using HinxCor.Win32;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkyboxPreviewPanel : EditorPanel<SkyboxPreviewPanel>, ISpecialCmdHandler
{
    [SerializeField] SkyboxInfoItem prefab;
    [SerializeField] Vision2DGraphicAssetFilter filter;
    Stack<SkyboxInfoItem> InUse;
    Stack<SkyboxInfoItem> FreeUse;

    void Start()
    {
        InUse = new Stack<SkyboxInfoItem>();
        FreeUse = new Stack<SkyboxInfoItem>();
        prefab.gameObject.SetActive(false);
        filter.SetCloudUrl("http://www.skyboxes.example/client/resource/vision-skybox/taxonomy",
            "http://www.skyboxes.example/client/resource/vision-skybox?catid={0}&page={1}&pagesize={2}");

        filter.OnDestinateChanged.AddListener(OnURLChanged);
    }

    void OnURLChanged(string arg0)
    {
        DownloadHelper.DownloadJsonAsync(arg0, json =>
        {
            // A failed or empty download only logs an error and leaves the current items on
            // screen.
            if (string.IsNullOrEmpty(json))
            {
                Debug.LogError("Error Get Json From :" + arg0);
                return;
            }
            try
            {
                EvravelRespone response = JsonMapper.ToObject<EvravelRespone>(json);
                if (response != null)
                    RedrawItems(response.data);
            }
            catch (Exception e)
            {

                // Parse failures end here, and so does a response whose data array is null,
                // because reading its Length throws. Either case is shown as a top-most message
                // box instead of propagating.
                HinxCor.Win32.MessageBox.ShowTopMost("无法刷新天空盒子列表，" + e);
            }

        });

    }

    void OnDestroy()
    {
        // This only empties the stacks; the pooled GameObjects themselves are not destroyed here.
        InUse.Clear();
        FreeUse.Clear();
    }

    public void ClearSkybox()
    {
        VisionApp.Editor.ClearSkybox();
    }

    private void RedrawItems(GraphicAssetsRequest[] data)
    {
        RecycleItems();
        for (int i = 0; i < data.Length; i++)
        {
            SkyboxInfoItem item = GetAvailablePrefab();
            RegisterAlreadyInUse(item);
            item.SetRequest(data[i]);
        }
    }


    void RegisterAlreadyInUse(SkyboxInfoItem item)
    {
        InUse.Push(item);
    }
    SkyboxInfoItem GetAvailablePrefab()
    {
        SkyboxInfoItem item;
        if (FreeUse.Count > 0)
            item = FreeUse.Pop();
        else item = Instantiate(prefab, prefab.transform.parent);

        item.gameObject.SetActive(true);
        return item;
    }

    private void RecycleItems()
    {
        while (InUse.Count > 0)
        {
            var p = InUse.Pop();
            p.gameObject.SetActive(false);
            FreeUse.Push(p);
        }
    }

    public void HandleStringCmd(string cmd)
    {
    }
}
