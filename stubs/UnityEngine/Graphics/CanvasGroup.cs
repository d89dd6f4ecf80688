// Stands in for the Unity engine: CanvasGroup, the alpha and input switches of a UI subtree.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool blocksRaycasts { get; set; } = true;

        public bool interactable { get; set; } = true;
    }
}
