using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 天空盒列表的一行: 名称和从服务器读取的缩略图
/// </summary>
public class SkyboxInfoItem : MonoBehaviour
{
    public Text Title;
    public RawImage Thumbnail;

    /// <summary>
    /// The row shows the request's name at once, and its thumbnail when it has come; a recycled
    /// row drops the thumbnail of its last request.
    /// </summary>
    public void SetRequest(GraphicAssetsRequest request)
    {
        name = Title.text = request.title;
        Thumbnail.texture = null;
        StopAllCoroutines();
        StartCoroutine(LoadThumbnail(request.thumbnail));
    }

    IEnumerator LoadThumbnail(string url)
    {
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            yield return www.SendWebRequest();
            var texture = new Texture2D(2, 2);
            if (www.isNetworkError || www.isHttpError || !texture.LoadImage(www.downloadHandler.data))
            {
                Debug.LogWarning("No thumbnail at " + url);
                yield break;
            }
            Thumbnail.texture = texture;
        }
    }
}
