using UnityEngine;

public class Demo_NameAsChildIndex : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Includes this object's own transform; every name is rewritten on every frame.
        foreach (var item in GetComponentsInChildren<Transform>())
        {
            item.name = item.GetSiblingIndex() + " #";
        }
    }
}
