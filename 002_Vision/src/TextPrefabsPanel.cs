/*
 * An empty editor panel type; all its behavior comes from EditorPanel.
 */
using HinxCor;
using HinxCor.Unity;
using UnityEngine;
using UnityEngine.UI;
using Vision.Module;

public class TextPrefabsPanel : EditorPanel<TextPrefabsPanel>
{
}
