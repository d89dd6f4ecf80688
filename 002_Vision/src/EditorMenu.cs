using UnityEngine;

public class EditorMenu : MonoBehaviour
{
    public VisionMenuItem[] Items;
    // Start is called before the first frame update
    void Start()
    {

        // Throws if the Items array is empty or unset.
        Items[0].type = MenuItemType.Button;
    }

}
