/*
 * Runs the image library panel: an Animator integer switches between the local and remote
 * thumbnail views, the image container redraws each time the panel becomes visible, Upload hands a
 * file import to the editor, and Download fetches a texture from the address field's URL in a
 * coroutine and places it as a new image on the selected canvas.
 */
using HinxCor;
using HinxCor.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Vision.Module;
using VisionManager.Assets.Image;

[RequireComponent(typeof(Animator))]
public class LocalImageCollectionsPanel : EditorPanel<LocalImageCollectionsPanel>
{
    public Button LocalData, RemoteData;
    public Button Upload, Download;
    public InputField AddressInputField;
    public ImageCollectionList LocalList;
    [SerializeField]
    ImageItemsContainer ImagesContainer;
    Animator animator;
    const string ParmName = "panelIndex";
    void Start()
    {
        animator = GetComponent<Animator>();
        // Starts on view 1, the same one the RemoteData button selects.
        animator.SetInteger(ParmName, 1);
        LocalData.onClick.AddListener(ShowLocalDatasThumbnail);
        RemoteData.onClick.AddListener(ShowRemoteDatasThumbnail);

        Upload.onClick.AddListener(InsertImage);
        Download.onClick.AddListener(DownloadAndInsertImage);
        OnVisibleChanged.AddListener(OnVisibleChange);
    }

    void OnVisibleChange(bool arg0)
    {
        if (arg0)
        {
            ImagesContainer.ReDraw();
        }
    }

    internal void Refresh()
    {
        ImagesContainer.ReDraw();
    }

    private void DownloadAndInsertImage()
    {
        string url = AddressInputField.text;
        CoroutineHelper.PushCoroutine(DownloadImageAndCreateImageObject(url));
    }

    IEnumerator DownloadImageAndCreateImageObject(string url)
    {
        // The using block disposes the request after every outcome; network and HTTP failures are
        // only logged with the URL.
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            yield return www.SendWebRequest();
            if (www.isNetworkError)
            {
                Debug.LogError(string.Format("Network ERROR:{0}\n{1}", www.error, url));

            }
            else if (www.isHttpError)
            {
                Debug.LogError(string.Format("HTTP ERROR:{0}\n{1}", www.error, url));
            }
            else
            {
                // When the bytes cannot be read as an image, nothing is created.
                if (ImageAsset.TryFromData(www.downloadHandler.data, out var asset))
                {
                    // The asset is registered first because the new VisionImage refers to it by
                    // its CRC.
                    VisionApp.assets.AddImage(asset);
                    VisionImage vi = new VisionImage();
                    vi.ImageCRC = asset.CRC;
                    // Needs a selected canvas; the image joins that canvas item's group and takes
                    // the asset's default size.
                    vi.GroupIndex = VisionApp.Editor.Data.CurrentSelectedCanvas.GetCanvasItem().GroupIndex;
                    vi.SizeDelta = asset.GetDefaultSize();
                    var monoimg = VisionApp.Builder.BuildImage();
                    monoimg.transform.SetParent(VisionApp.Editor.Data.CurrentSelectedCanvas.transform);
                    monoimg.SetVisionImage(vi, false);
                    // Set after parenting, so the image sits unrotated at the canvas origin.
                    monoimg.transform.localPosition = Vector3.zero;
                    monoimg.transform.localEulerAngles = Vector3.zero;
                    // Registering with the undo system lets the creation be undone.
                    VisionApp.Editor.UndoSystem.RegisterCreatedObjects(new TimeLineObject[] { monoimg });

                    // Flush is delayed one second instead of running in this frame.
                    CoroutineHelper.DoInLater(() =>
                    {
                        monoimg.Flush();
                    }, 1f);
                }
                else
                {
                    Debug.LogError("Not an image:" + url);
                }
            }
        }
        yield return null;
    }

    private void InsertImage()
    {
        VisionApp.Editor.ImportAndBuildNewImage(true);

    }

    private void ShowRemoteDatasThumbnail()
    {
        animator.SetInteger(ParmName, 1);
    }

    private void ShowLocalDatasThumbnail()
    {
        animator.SetInteger(ParmName, 0);
    }
}
