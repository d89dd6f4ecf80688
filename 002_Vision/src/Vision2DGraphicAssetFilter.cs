using HinxCor.Win32;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在线素材的分类和翻页: 选择分类或翻页时发出要读取的那一页的地址
/// </summary>
public class Vision2DGraphicAssetFilter : MonoBehaviour
{
    /// <summary>
    /// The template of a category's button, with its name in a child Text.
    /// </summary>
    public Button CategoryPrefab;
    public Button PreviousPage, NextPage;
    public Text PageText;
    public int PageSize = 20;

    string pageUrlFormat;
    int category, page, pages;

    public UnityStringEvent OnDestinateChanged { get; } = new UnityStringEvent();

    void Start()
    {
        PreviousPage.onClick.AddListener(() => SetPage(page - 1));
        NextPage.onClick.AddListener(() => SetPage(page + 1));
    }

    /// <summary>
    /// Reads the categories (id, name and count of each) from the taxonomy address; each gets a
    /// button, and the first is chosen.
    /// </summary>
    public void SetCloudUrl(string taxonomyUrl, string pageUrl)
    {
        pageUrlFormat = pageUrl;
        CategoryPrefab.gameObject.SetActive(false);
        DownloadHelper.DownloadJsonAsync(taxonomyUrl, json =>
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            JsonData list = JsonMapper.ToObject(json)["data"];
            for (int i = 0; i < list.Count; i++)
            {
                int id = (int)list[i]["id"], count = (int)list[i]["count"];
                Button button = Instantiate(CategoryPrefab, CategoryPrefab.transform.parent);
                button.gameObject.SetActive(true);
                button.name = button.GetComponentInChildren<Text>().text = (string)list[i]["name"];
                button.onClick.AddListener(() => Choose(id, count));
            }
            if (list.Count > 0)
            {
                Choose((int)list[0]["id"], (int)list[0]["count"]);
            }
        });
    }

    void Choose(int id, int count)
    {
        category = id;
        pages = System.Math.Max(1, (count + PageSize - 1) / PageSize);
        page = 0;
        SetPage(1);
    }

    /// <summary>
    /// Raises the address of the page, when it is one of the category's.
    /// </summary>
    void SetPage(int index)
    {
        if (index < 1 || index > pages || index == page)
        {
            return;
        }
        page = index;
        PageText.text = page + "/" + pages;
        OnDestinateChanged.Invoke(string.Format(pageUrlFormat, category, page, PageSize));
    }
}
